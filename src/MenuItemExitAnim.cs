using UnityEngine;

/// <summary>
/// Moves a menu item out when its screen closes, scaling it from _StartScale to _EndScale.
/// </summary>
public class MenuItemExitAnim : MenuItemAnim
{
	#region public Fields

	public Vector3 _StartScale;
	public Vector3 _EndScale;

	#endregion //public Fields

	protected override void Animate(float pfProgress)
	{
		transform.localScale = Vector3.Lerp(_StartScale, _EndScale, pfProgress);
	}
}
