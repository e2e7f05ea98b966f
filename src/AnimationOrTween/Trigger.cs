namespace AnimationOrTween
{
	/// <summary>
	/// Animation trigger as used by the animation tool.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Trigger the animation when the object gets clicked on.
		/// </summary>

		OnClick = 0,

		/// <summary>
		/// Trigger animatino when the object starts or stops being hovered on.
		/// </summary>

		OnHover = 1,

		/// <summary>
		/// Trigger the tween animation when the object gets pressed or gets released.
		/// </summary>

		OnPress = 2,

		/// <summary>
		/// Trigger the tween animation when the object gets hovered on.
		/// </summary>

		OnHoverTrue = 3,

		/// <summary>
		/// Trigger the tween animation when the object stops being hovered on.
		/// </summary>

		OnHoverFalse = 4,

		/// <summary>
		/// Trigger the tween animation when the object gets pressed.
		/// </summary>

		OnPressTrue = 5,

		/// <summary>
		/// Trigger the tween animation when the object gets released.
		/// </summary>

		OnPressFalse = 6,

		/// <summary>
		/// Trigger the tween animation when the object becomes enabled or disabled.
		/// </summary>

		OnActivate = 7,

		/// <summary>
		/// Trigger the tween animation when the object becomes enabled and active.
		/// </summary>

		OnActivateTrue = 8,

		/// <summary>
		/// Trigger the tween animation when the object becomes disabled.
		/// </summary>

		OnActivateFalse = 9,

		/// <summary>
		/// Trigger the tween animation when the object gets double clicked on.
		/// </summary>

		OnDoubleClick = 10,

		/// <summary>
		/// Trigger the tween animation when the object gets selected or deselected.
		/// </summary>

		OnSelect = 11,

		/// <summary>
		/// Trigger the tween animation when the object gets selected.
		/// </summary>

		OnSelectTrue = 12,

		/// <summary>
		/// Trigger the tween animation when the object gets deselected.
		/// </summary>

		OnSelectFalse = 13
	}
}
