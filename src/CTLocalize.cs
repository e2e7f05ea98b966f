/*
 * Sets a UILabel's text to the string that TextResources.Change returns for a configured key, once
 * in Start and again on each ChangeText call.
 */
using UnityEngine;
using DataBase;

public class CTLocalize : MonoBehaviour
{
    [SerializeField]
	private UILabel label;
    [SerializeField]
    private string key;


    public UILabel Label { get { return label; } }
    public string Key { get { return key; }  }


	// Use this for initialization
	void Start()
	{
        ChangeText();
	}

    /// <summary>
    /// テキスト変更
    /// </summary>
    public void ChangeText()
    {
        // The label is left unchanged when no label is assigned or the key is null or empty.
        if (null != label && null != key && key != string.Empty)
        {
            label.text = TextResources.Change(key);
        }
    }

}
