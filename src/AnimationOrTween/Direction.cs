namespace AnimationOrTween
{
	/// <summary>
	/// Animation playback direction -- forward, reverse, or toggle.
	/// </summary>

	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
}
