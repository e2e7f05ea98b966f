/*
 * Holds one production entry with an id, a play time, and lists of cut scene sequence data keyed
 * by int. The constructor stores the given dictionary reference as it is.
 */
using System.Collections.Generic;

/// <summary>CSVから読み込んだ演出用の中身単体</summary>
public class ProductionSceneData
{
    public int Id;
    public float PlayTime;
    public Dictionary<int, List<CutSceneSequenceData>> ProductionSequenceDatas;

    public ProductionSceneData(int id, float playTime, Dictionary<int, List<CutSceneSequenceData>> productionSequenceDatas)
    {
        Id = id;
        PlayTime = playTime;
        ProductionSequenceDatas = productionSequenceDatas;
    }
}
