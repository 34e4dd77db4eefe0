namespace AnimationOrTween
{
	/// <summary>
	/// Reverse and Forward are signed opposites, and DisableCondition uses the same -1/1 pairing.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// In which state should the panel's game object be in when the animation is playing?
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		/// <summary>
		/// Takes the implicit value 2.
		/// </summary>
		IgnoreDisabledState,
	}

	/// <summary>
	/// The state the panel's game object should be set to once the animation completes.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Event trigger condition -- when to fire the event.
	/// </summary>

	public enum Trigger
	{
		OnClick,			// Mouse down & up while the mouse is hovering over the collider
		OnHover,			// Mouse hover changes state (true or false)
		OnPress,			// Mouse/touch is pressed or released while over the widget
		OnHoverTrue,		// Mouse hovers over the widget's trigger
		OnHoverFalse,		// Mouse leaves the widget's trigger
		OnPressTrue,		// Mouse/touch is pressed while the cursor is hovering over the widget's trigger
		OnPressFalse,		// Mouse/touch is released while over the widget's trigger
		OnActivate,			// The same as OnClick
		OnActivateTrue,		// Activate when the value becomes 'true'
		OnActivateFalse,	// Activate when the value becomes 'false'
		OnDoubleClick,		// OnClick within the maximum allowed interval (Default = 0.35 sec) for a double-click
			
		/// <summary>
		/// Unity serializes enums by number, so new triggers go at the end to keep saved values
		/// meaning the same thing.
		/// </summary>
		OnSelect,
		OnSelectTrue,	
		OnSelectFalse,
	}
}
