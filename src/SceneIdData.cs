/// <summary>
/// Pairs an id with a scene id; both default to zero.
/// </summary>
public struct SceneIdData
{
	public int id;
	public int sceneId;
}
