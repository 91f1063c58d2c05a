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

	#region private Fields

	private int miExitAnimsRunning;

	#endregion //private Fields

	#region public Methods

	/// <summary>
	/// Drops the screen's clicks, plays the exit animations of its items, then destroys it.
	/// </summary>
	public void closeScreenManager()
	{
		GetComponent<GUIItemsManager>().meState = eGUI_ITEMS_MANAGER_STATE.Exit;
		MenuItemExitAnim[] exitAnims = GetComponentsInChildren<MenuItemExitAnim>();

		// One more than the animations, ended at once below, so a screen without any closes too.
		miExitAnimsRunning = exitAnims.Length + 1;
		foreach (MenuItemExitAnim exitAnim in exitAnims)
		{
			exitAnim.Play(OnExitAnimationEnded);
		}
		OnExitAnimationEnded();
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

	private void OnExitAnimationEnded()
	{
		miExitAnimsRunning--;
		if (miExitAnimsRunning == 0)
		{
			Destroy(gameObject);
		}
	}
}
