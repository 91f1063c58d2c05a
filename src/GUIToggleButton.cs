using UnityEngine;

/// <summary>
/// A two-state item named ...On or ...Off. A click flips it to the other state, texture and name,
/// before the screen gets it: a click on SoundOn reaches the screen as SoundOff.
/// </summary>
public class GUIToggleButton : GUIItem
{
	#region public Fields

	/// <summary>
	/// [0] the texture of the On state, [1] of the Off state.
	/// </summary>
	public Texture[] _TextureForState;

	#endregion //public Fields

	#region Properties

	/// <summary>
	/// While true, clicks are ignored.
	/// </summary>
	public bool TouchDisabled { get; set; }

	#endregion //Properties

	protected override void OnMouseUpAsButton()
	{
		if (TouchDisabled)
		{
			return;
		}
		bool bWasOn = name.EndsWith("On");
		name = bWasOn ? name.Substring(0, name.Length - 2) + "Off" : name.Substring(0, name.Length - 3) + "On";
		GetComponent<GUITexture>().texture = _TextureForState[bWasOn ? 1 : 0];
		base.OnMouseUpAsButton();
	}
}
