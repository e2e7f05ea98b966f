/// <summary>
/// チュートリアル試合のクォーター毎のデータ（TutorialManager.Setup が各クォーター分を作る）
/// </summary>
public class TutorialMatchData
{
}
