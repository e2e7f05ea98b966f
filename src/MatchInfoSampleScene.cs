using UnityEngine;

/// <summary>
/// Fills the sample match-info panel with fixed text and starts its animation.
/// </summary>
public class MatchInfoSampleScene : MonoBehaviour 
{
	public SampleMatchInfo m_Info;

	// Use this for initialization
	void Start () 
	{
		m_Info.m_Title.text = "Sample Sample";

		m_Info.m_UserTeamName.text = "Pepsi";
		m_Info.m_UserName.text = "Nex";
		m_Info.m_UserLevel.text = "99";
		
		m_Info.m_OpponentTeamName.text = "CocaCola";
		m_Info.m_OpponentName.text = "Zero";
		m_Info.m_OpponentLevel.text = "99";
		
		// Labels are set before MoveStart so the panel animates in with its text already filled.
		m_Info.MoveStart();
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
