/*
 * Declares the enums that describe a triggered UI animation:
 * what happens to it when the triggering object is hidden, which way it plays, what an enabling
 * state change does, and which widget event starts it. DisableCondition and Direction each use -1,
 * 0 and 1, with 0 as the neutral choice (do not disable, toggle) and the sign picking reverse or
 * forward. Nothing here runs; the types only give other code shared names.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Controls how animations are treated when NGUI object that triggers animation is hidden.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// When NGUI object that triggers animation gets hidden, the animation is disabled, reverting the state to what it was before the animation played.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Animation will not be disabled when the NGUI triggering object is hidden.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// When NGUI object that triggers animation gets hidden, the animation is disabled, setting the state to what it is at the end of the animation.
		/// </summary>

		DisableAfterForward = 1,
	}

	/// <summary>
	/// Controls which direction the animation will take when it gets activated.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Animation will play in reverse always.
		/// </summary>

		Reverse = -1,

		/// <summary>
		/// When triggered, the animation's course will be reversed.
		/// </summary>

		Toggle = 0,

		/// <summary>
		/// Animation will play forward always.
		/// </summary>

		Forward = 1,
	}

	/// <summary>
	/// Controls what happens when an animation is enabled due to a state change.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Nothing will happen -- the animation will not be triggered.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Disabled animations triggered as a result of state change will be enabled when this state change happens.
		/// </summary>

		EnableThenPlay = 1,

		/// <summary>
		/// Triggered animation will play when the state changes, even if the animation component is disabled.
		/// </summary>

		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Tween can be triggered in a number of ways based upon state changes of the NGUI widget it is attached to.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Members keep the default numbering, so OnClick is 0 and OnSelectFalse is 13; inserting a
		/// member shifts every stored value after it.
		/// </summary>
		OnClick,          // UIButton, UIImageButton
		OnHover,          // All controls
		OnPress,          // UIButton, UIImageButton
		OnHoverTrue,      // All controls
		OnHoverFalse,     // All controls
		OnPressTrue,      // UIButton, UIImageButton
		OnPressFalse,     // UIButton, UIImageButton
		OnActivate,       // UIButton, UIToggle
		OnActivateTrue,   // UIButton, UIToggle
		OnActivateFalse,  // UIButton, UIToggle
		OnDoubleClick,    // UIButton, UIImageButton
		OnSelect,         // All controls
		OnSelectTrue,     // All controls
		OnSelectFalse,    // All controls
	}
}
