/*
 * Wraps a UIInput and keeps the last accepted value both as an int and as a string.
 */
using UnityEngine;

public class ParamInput : MonoBehaviour 
{
	public UIInput m_Input;

	//========================================
	// プロパティ
	//========================================
	public int m_ParamValue
	{
		get;
		private set;
	}
	public string m_ParamStringValue
	{
		get;
		private set;
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	/// <summary>
	/// The int overload updates only m_ParamValue, and the string overload only m_ParamStringValue.
	/// </summary>
	public void SetInputValue(int _value)
	{
		m_Input.value = _value.ToString();
		m_ParamValue = _value;
	}

	public void SetInputValue(string _value)
	{
		m_Input.value = _value;
		m_ParamStringValue = _value;
	}

	public void SubmitInputBox(GameObject _input)
	{
		// Integer fields update m_ParamValue only when the text parses, so "abc" keeps the old
		// number; other fields store the raw text.
		if(_input.GetComponent<UIInput>().validation == UIInput.Validation.Integer)
		{
			int cnvValue;
			if(int.TryParse(_input.GetComponent<UIInput>().value, out cnvValue))
			{
				m_ParamValue = cnvValue;
			}
		}
		else
		{
			m_ParamStringValue = _input.GetComponent<UIInput>().value;
		}
	}

	public void OnChangeInputBox(GameObject _input)
	{
		// Empty text is ignored while typing, so clearing the box keeps the previous value;
		// SubmitInputBox has no such check.
		if(_input.GetComponent<UIInput>().value == string.Empty)
		{
			return;
		}

		if(_input.GetComponent<UIInput>().validation == UIInput.Validation.Integer)
		{
			int cnvValue;
			if(int.TryParse(_input.GetComponent<UIInput>().value, out cnvValue))
			{
				m_ParamValue = cnvValue;
			}
		}
		else
		{
			m_ParamStringValue = _input.GetComponent<UIInput>().value;
		}
	}
}
