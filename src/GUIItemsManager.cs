using UnityEngine;

/// <summary>
/// Entry: the items are still sliding in. Settled: clicks count. Exit: the screen is closing.
/// </summary>
public enum eGUI_ITEMS_MANAGER_STATE
{
	Entry,
	Settled,
	Exit
}

/// <summary>
/// Base of every screen: its GUIItems hand their clicks to OnSelectedEvent, and the screen
/// settles once the entry animations of its items have ended.
/// </summary>
public class GUIItemsManager : MonoBehaviour
{
	#region public Fields

	public ScreenManager _screenManager;

	[HideInInspector]
	public eGUI_ITEMS_MANAGER_STATE meState;

	#endregion //public Fields

	#region public Methods

	/// <summary>
	/// Starts the entry animations of the screen's items.
	/// </summary>
	public void Init()
	{
		meState = eGUI_ITEMS_MANAGER_STATE.Entry;
		MenuItemAnim.PlayAll(GetComponentsInChildren<MenuItemEntryAnim>(), OnEntryAnimationsEnded);
	}

	public virtual void OnSelectedEvent(GUIItem item)
	{
	}

	public virtual void OnEntryAnimationCompleted()
	{
	}

	#endregion //public Methods

	/// <summary>
	/// Settles the screen, unless it has begun closing.
	/// </summary>
	private void OnEntryAnimationsEnded()
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Entry)
		{
			meState = eGUI_ITEMS_MANAGER_STATE.Settled;
			OnEntryAnimationCompleted();
		}
	}
}
