namespace AnimationOrTween
{
	/// <summary>
	/// Whether the target game object will be enabled when playback starts.
	/// Use it to have the trigger automatically enable the target object before starting playback, or to do nothing.
	/// This is used by Tween Active State and animations made through the Animation Tool.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing when the animation plays.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// The game object will be enabled before the animation starts playing.
		/// </summary>

		EnableThenPlay = 1,
	}
}
