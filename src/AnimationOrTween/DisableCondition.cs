namespace AnimationOrTween
{
	/// <summary>
	/// Whether the target game object will be disabled when playback finishes.
	/// Sometimes it's a good idea to disable the object after it's done playing its course, such as after a fading sprite animation.
	/// This is used by Tween Active State and animations made through the Animation Tool.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Do not disable the game object after the animation finishes playing.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the game object only if the animation played in reverse (animation was going backwards).
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Disable the game object only if the animation played in its forward direction.
		/// </summary>

		DisableAfterForward = 1,
	}
}
