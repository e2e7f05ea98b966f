/*
 * Draws the m_log text, set through Log, inside a boxed vertical IMGUI layout with the serialized
 * style on every OnGUI pass.
 */
using UnityEngine;

public class DisplayLog : MonoBehaviour {

	[SerializeField]
	private string m_log;
	public string Log
	{	set { m_log = value; }
		get { return m_log; }
	}

	[SerializeField]
	private GUIStyle m_style;

	void OnGUI()
	{			
		GUILayout.BeginVertical("Box");
		GUILayout.Label( m_log , m_style);				
		GUILayout.EndVertical();
	}
}
