/*
 * Builds sample row data and hands it once to a CListPoolCreator. sampleClassData fills parallel
 * arrays from a length. CPoolListTest boxes its struct array into an ArrayList and passes it to
 * initTableView on the first Update, after Start has built the data.
 */
using UnityEngine;

using DataBase;

/*
 * サンプルデータ受け渡し用の構造体
 * */
public struct sampleStructData {
    public int testData;
    public string objName;

    public void setData(int in_testData, string in_strObjName) {
        testData = in_testData;
        objName = in_strObjName;
    }
}
/*
 * サンプルデータ受け渡し用の格納クラス
 * */
public class sampleClassData {
    public int[] m_intArray;
    public float[] m_floatArray;
    public sampleStructData[] m_structArray;

    public sampleClassData(int in_arrayLength){
        m_intArray = new int[in_arrayLength];
        m_floatArray = new float[in_arrayLength];
        m_structArray = new sampleStructData[in_arrayLength];
        for(int i=0;i<in_arrayLength;i++){
            m_intArray[i] = i;
            // Each float is the index scaled by 0.01, e.g. i = 3 gives 0.03. Each struct gets a
            // random testData from 10 to 19, since the int overload of Random.Range excludes the
            // upper bound.
            m_floatArray[i] = (float)i*0.01f;
            m_structArray[i].setData(UnityEngine.Random.Range(10, 20), "value = int : "+m_intArray[i]+" , float : "+m_floatArray[i]);
        }
    }
}

/*
 * 上の古いプールスクロールのサンプルソース
 * 
 * */
public class CPoolListTest : MonoBehaviour {
    public CListPoolCreator m_listCreator;
    /// <summary>
    /// Row count for the sample data; with the default of 0 every array is empty.
    /// </summary>
    public int arrayLength = 0;

    public sampleClassData m_sampleClass;

    private bool m_isRun = false;
	
	// Use this for initialization
	void Start () {
        m_sampleClass = new sampleClassData(arrayLength);
	}

    public void onListObj(){
        Debug.Log("<color=lime>"+UIButton.current.name+"</color>");
    }
    // Update is called once per frame
    void Update() {
        if (!m_isRun) {
            var data = new System.Collections.ArrayList();
            for (var i = 0; i < 20; i++) {
                var val = "row" + i;
                data.Add(val);
            }
            m_listCreator.initTableView(new System.Collections.ArrayList(m_sampleClass.m_structArray), null, 0);
            m_isRun = true;
        }
    }
}
