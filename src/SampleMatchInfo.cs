using UnityEngine;

/// <summary>
/// Sample panel that adds two icon sprites to the base match info.
/// </summary>
public class SampleMatchInfo : MatchInfoBase
{
	[Header("--- 追加したアイコン ---")]
	public UISprite m_UserLight;
	public UISprite m_OppLight;

	// Use this for initialization
	public override void Start () 
	{
		// The base Start and Update are kept by calling through.
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		base.Update();
	}
}
