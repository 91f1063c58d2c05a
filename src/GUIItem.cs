using UnityEngine;

/// <summary>
/// A clickable item of a screen; the screen is its parent.
/// </summary>
public class GUIItem : MonoBehaviour
{
	/// <summary>
	/// Called by the engine when the item is clicked: the click goes to the screen.
	/// </summary>
	protected virtual void OnMouseUpAsButton()
	{
		transform.parent.GetComponent<GUIItemsManager>().OnSelectedEvent(this);
	}
}
