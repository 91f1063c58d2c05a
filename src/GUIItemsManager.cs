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

	#region private Fields

	private int miEntryAnimsRunning;

	#endregion //private Fields

	#region public Methods

	/// <summary>
	/// Starts the entry animations of the screen's items.
	/// </summary>
	public void Init()
	{
		meState = eGUI_ITEMS_MANAGER_STATE.Entry;
		MenuItemEntryAnim[] entryAnims = GetComponentsInChildren<MenuItemEntryAnim>();

		// One more than the animations, ended at once below, so a screen without any settles too.
		miEntryAnimsRunning = entryAnims.Length + 1;
		foreach (MenuItemEntryAnim entryAnim in entryAnims)
		{
			entryAnim.Play(OnEntryAnimationEnded);
		}
		OnEntryAnimationEnded();
	}

	public virtual void OnSelectedEvent(GUIItem item)
	{
	}

	public virtual void OnEntryAnimationCompleted()
	{
	}

	#endregion //public Methods

	/// <summary>
	/// The last one to end settles the screen, unless it has begun closing.
	/// </summary>
	private void OnEntryAnimationEnded()
	{
		miEntryAnimsRunning--;
		if (miEntryAnimsRunning == 0 && meState == eGUI_ITEMS_MANAGER_STATE.Entry)
		{
			meState = eGUI_ITEMS_MANAGER_STATE.Settled;
			OnEntryAnimationCompleted();
		}
	}
}
