using UnityEngine;

/// <summary>
/// Opens and closes screens. It sits on the screen it closes, beside that screen's GUIItemsManager.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	#region public Fields

	/// <summary>
	/// The screen prefabs that LoadScreen opens by name.
	/// </summary>
	public GameObject[] _oScreens;

	#endregion //public Fields

	#region public Methods

	/// <summary>
	/// Drops the screen's clicks, plays the exit animations of its items, then destroys it.
	/// </summary>
	public void closeScreenManager()
	{
		GetComponent<GUIItemsManager>().meState = eGUI_ITEMS_MANAGER_STATE.Exit;
		MenuItemAnim.PlayAll(GetComponentsInChildren<MenuItemExitAnim>(), OnExitAnimationsEnded);
	}

	/// <summary>
	/// Closes this screen and opens the screen prefab of that name.
	/// </summary>
	public void LoadScreen(string pStrName)
	{
		closeScreenManager();
		foreach (GameObject oScreen in _oScreens)
		{
			if (oScreen.name == pStrName)
			{
				Instantiate(oScreen);
			}
		}
	}

	#endregion //public Methods

	private void OnExitAnimationsEnded()
	{
		Destroy(gameObject);
	}
}
