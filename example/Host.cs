// The host program: builds in code the scene that the Unity scene and its prefabs would hold
// (named objects, inspector values, blank art), opens the main menu, then runs the typed commands
// of the README against it and prints what a player would see and hear.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the built scene and the command loop; Run relies on the object names that the constructor
/// gave, so a Host must be fully constructed before any command runs.
/// </summary>
public class Host
{
	#region private Fields

	/// <summary>
	/// Each frame advances by this fixed step of one thirtieth of a second, and the wait command
	/// turns seconds into a count of these frames.
	/// </summary>
	private const float FRAME_TIME = 1f / 30f;

	/// <summary>
	/// The colliders, triggers and decor of each level.
	/// </summary>
	private const string LEVEL_OBJECTS = "Base1 Base2 Base3 Base4 LeftBoundry RightBoundry BackCollider FrontCollider PostStand " +
		"LeftEdge RightEdge EdgeCollider1 EdgeCollider2 EdgeCollider3 GoldenBall AeroPlane Bird Car Pumpkin TrashBin WoodBox " +
		"Balloon1 Balloon2 Rope1 Rope2 Hook Bush Crane Box WirePiece11 WirePiece25 WirePiece110 Fence HangingWire HangingBase " +
		"House IronGate LightPost Moon ShedPost Arm1 Arm2 ShedPostTop Tree1 Tree2 Background";

	/// <summary>
	/// Parent of every prefab; being inactive and a parent, it is never tracked in mRoots, so
	/// prefabs never print as + lines.
	/// </summary>
	private GameObject moAssets;
	/// <summary>
	/// Kept so that each pause command clones a fresh popup from it.
	/// </summary>
	private GameObject moPausedScreen;
	/// <summary>
	/// Last printed position of each active top-level object, which RunFrames compares against to
	/// print +, - and ~ lines.
	/// </summary>
	private Dictionary<GameObject, Vector3> mRoots = new Dictionary<GameObject, Vector3>();

	#endregion //private Fields

	public GameManager GameManager { get; private set; }

	public Host()
	{
		Engine.Reset();
		// Prefabs live under this inactive root: they neither run nor show, as assets.
		moAssets = new GameObject("Assets");
		moAssets.SetActive(false);

		GameObject oCamera = new GameObject("Main Camera");
		oCamera.tag = "MainCamera";
		oCamera.AddComponent<Camera>();
		oCamera.transform.position = new Vector3(0f, 0f, -10f);

		GameObject oGameManager = new GameObject("GameManager");
		// GameManager plays its music and sounds through the AudioSource on its own object.
		oGameManager.AddComponent<AudioSource>();
		GameManager = oGameManager.AddComponent<GameManager>();
		// Index 0 is level 1: LoadLevel reads these three arrays at piLevel - 1, so they must keep
		// the same length. Level 1 needs 100 points in 5 balls, and level 2 needs 200 points in 3
		// balls.
		GameManager._oLevels = new GameObject[] { Level("Level1"), Level("Level2") };
		GameManager._iScoreNeeded = new int[] { 100, 200 };
		GameManager._iNumberOfBalls = new int[] { 5, 3 };
		GameManager._oBall = BallPrefab();
		GameManager._v3BallStartPos = new Vector3(-6f, 1f, 0f);
		// GameManager multiplies the mouse drag by this factor, so with 1 the ball's velocity
		// equals the drag: a drag of (3, 4) gives velocity (3, 4).
		GameManager._fThrowForce = 1f;
		GameManager._oScoreText = Prefab("ScorePopup");
		// InstantiateText sets this GUIText on each clone, so the component must be on the prefab.
		GameManager._oScoreText.AddComponent<GUIText>();
		// Gives each public AudioClip field a clip named after the field without its first three
		// characters, so _acClick plays as Click in the printed sounds.
		foreach (FieldInfo field in typeof(GameManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip))
			{
				field.SetValue(GameManager, new AudioClip { name = field.Name.Substring(3) });
			}
		}

		GameObject oMainMenu = MainMenuPrefab();
		// The main menu prefab is the one screen that the pause popup's ScreenManager can open by
		// name.
		moPausedScreen = PausedScreenPrefab(oMainMenu);
		// Recorded before the menu is cloned, so the camera and GameManager are never announced as
		// new.
		foreach (GameObject oObject in Engine.Objects)
		{
			if (oObject.transform.parent == null && oObject.activeSelf) mRoots[oObject] = oObject.transform.position;
		}
		// Cloning leaves the prefab under Assets for later screens; the single frame lets the
		// clone update once and prints its appearance before any command.
		Object.Instantiate(oMainMenu);
		RunFrames(1);
	}

	#region Commands

	/// <summary>
	/// Runs one typed command, then the frames it takes.
	/// </summary>
	public void Run(string pStrLine)
	{
		// Removing empty entries lets commands carry extra spaces, and a blank line yields no
		// words and does nothing. A missing second word throws IndexOutOfRangeException, which
		// Main reports.
		string[] words = pStrLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "click":
				GameObject oItem = GameObject.Find(words[1]);
				// Only objects carrying a GUIItem get the click, so a missing name or a non-button
				// is ignored without a message.
				if (oItem && oItem.GetComponent<GUIItem>()) oItem.SendMessage("OnMouseUpAsButton");
				break;
			case "key":
				if (words[1] == "escape") Input.PressKey(KeyCode.Escape);
				break;
			case "wait":
				// Seconds become frames minus the one frame that every command runs at its end:
				// wait 1 gives round(1 / (1/30)) - 1 = 29 frames, plus 1 gives 30. For wait 0 the
				// count is -1, and RunFrames runs none.
				RunFrames((int)Math.Round(Number(words[1]) / FRAME_TIME) - 1);
				break;
			case "level":
				GameObject oLevelSelection = GameObject.Find("LevelSelectionScreen");
				if (oLevelSelection) Object.Destroy(oLevelSelection);
				// int.Parse throws FormatException on a non-number. Level 0 or 3 indexes outside
				// the two-entry arrays and throws IndexOutOfRangeException, after LoadLevel has
				// already cleared the current level.
				GameManager.LoadLevel(int.Parse(words[1]));
				break;
			case "pause":
				Object.Instantiate(moPausedScreen);
				break;
			case "show":
				Show();
				break;
			default:
				// Every other word is a ball command. With no Ball present, Run returns before its
				// trailing frame, so time does not advance.
				Ball oBall = Object.FindObjectOfType<Ball>();
				if (!oBall)
				{
					Console.WriteLine("no ball in play");
					return;
				}
				RunBallCommand(oBall, words);
				break;
		}
		// Even an unknown ball command advances one frame here.
		RunFrames(1);
	}

	private void RunBallCommand(Ball pBall, string[] pWords)
	{
		// The ball's position before the command is both the press point of a throw and the
		// contact point of a hit or stay.
		Vector3 v3Pos = pBall.transform.position;
		switch (pWords[0])
		{
			case "throw":
				// The frame between press and release lets GameManager's Update see the press and
				// record the drag start; the release is read in Run's trailing frame. Without that
				// frame, Update could not see the press separately from the release.
				Input.SetMouseButton(true, v3Pos);
				RunFrames(1);
				Input.SetMouseButton(false, v3Pos + new Vector3(Number(pWords[1]), Number(pWords[2]), 0f));
				break;
			case "move":
				// Sets x and y directly; z is always 0.
				pBall.transform.position = new Vector3(Number(pWords[1]), Number(pWords[2]), 0f);
				break;
			case "hit":
			case "stay":
			case "enter":
				GameObject oTarget = GameObject.Find(pWords[1]);
				if (!oTarget)
				{
					Console.WriteLine("no object " + pWords[1]);
				}
				else if (pWords[0] == "enter")
				{
					// The enter command passes the target's Collider2D as the trigger that was
					// entered.
					pBall.gameObject.SendMessage("OnTriggerEnter2D", oTarget.GetComponent<Collider2D>());
				}
				else
				{
					// Only hit and stay read the third word, as the ball's downward speed at
					// contact: hit Base1 4 sets velocity (0, -4).
					pBall.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -Number(pWords[2]));
					// The Vector3 position converts to a Vector2, dropping z, and becomes the
					// single contact point.
					pBall.gameObject.SendMessage(pWords[0] == "hit" ? "OnCollisionEnter2D" : "OnCollisionStay2D", new Collision2D(oTarget, v3Pos));
				}
				break;
			default:
				Console.WriteLine("unknown command " + pWords[0]);
				break;
		}
	}

	private void Show()
	{
		Console.WriteLine("score {0} of {1}, balls thrown {2} of {3}, goals {4}, golden balls {5}, level {6} {7}",
			GameManager.Score, GameManager.ScoreNeededToCompleteTheLevel, GameManager.BallThrown, GameManager.NumberOfBalls,
			GameManager.GoalDone, GameManager.GoldenBall, GameManager.LevelNumber, GameManager.IsLevelCompleted ? "completed" : "not completed");
		// Then lists every stored key and value, so DataHandler writes such as LevelCompleted show
		// up.
		foreach (KeyValuePair<string, int> oStored in PlayerPrefs.Stored)
		{
			Console.WriteLine("stored {0} = {1}", oStored.Key, oStored.Value);
		}
	}

	private static float Number(string pStrWord)
	{
		// The invariant culture makes 0.5 parse the same on every machine; a comma decimal or a
		// word throws FormatException, which Main reports.
		return float.Parse(pStrWord, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Runs the frames, printing each object that appears (+), goes (-) or moves (~) in the scene.
	/// </summary>
	private void RunFrames(int piCount)
	{
		// Stops early once the application has quit, so a quit during a wait ends the output.
		for (int i = 0; i < piCount && !Application.HasQuit; i++)
		{
			Engine.RunFrame(FRAME_TIME);
			// Loops over a copy of the keys, because removing from a dictionary while enumerating
			// it throws.
			foreach (GameObject oObject in new List<GameObject>(mRoots.Keys))
			{
				if (!oObject.activeInHierarchy)
				{
					Console.WriteLine("- " + oObject.name);
					mRoots.Remove(oObject);
				}
			}
			foreach (GameObject oObject in Engine.Objects)
			{
				Vector3 v3Pos = oObject.transform.position;
				Vector3 v3Was;
				// Only active top-level objects are tracked. Positions are compared exactly, so an
				// object that stays still prints once and any movement prints a ~ line with its
				// new position.
				if (oObject.transform.parent != null || !oObject.activeSelf || (mRoots.TryGetValue(oObject, out v3Was) && v3Was.Equals(v3Pos))) continue;
				Console.WriteLine((mRoots.ContainsKey(oObject) ? "~ " : "+ ") + oObject.name + " " + v3Pos);
				mRoots[oObject] = v3Pos;
			}
		}
	}

	#endregion //Commands

	#region Scene

	private GameObject Prefab(string pStrName)
	{
		return Child(moAssets, pStrName);
	}

	/// <summary>
	/// The child sits under pParent, so GetComponentsInChildren on a screen reaches its items and
	/// GUIItem reaches the screen through transform.parent.
	/// </summary>
	private static GameObject Child(GameObject pParent, string pStrName)
	{
		GameObject oChild = new GameObject(pStrName);
		oChild.transform.parent = pParent.transform;
		return oChild;
	}

	private GameObject Level(string pStrName)
	{
		GameObject oLevel = Prefab(pStrName);
		// LoadLevel looks up ScoreText by this name on each level clone to show the score, so
		// every level needs it.
		Child(oLevel, "ScoreText").AddComponent<GUIText>();
		foreach (string strName in LEVEL_OBJECTS.Split(' '))
		{
			Child(oLevel, strName).AddComponent<Collider2D>();
		}
		return oLevel;
	}

	private GameObject BallPrefab()
	{
		// GameManager clones this prefab at _v3BallStartPos for each new ball.
		GameObject oBall = Prefab("Ball");
		Rigidbody2D oBody = oBall.AddComponent<Rigidbody2D>();
		oBody.drag = 0.2f;
		oBody.angularDrag = 0.05f;
		oBall.AddComponent<Collider2D>().sharedMaterial = new PhysicsMaterial2D { name = "Bouncy" };
		Ball oScript = oBall.AddComponent<Ball>();
		oScript._oEffect = Prefab("GoalEffect");
		oScript._oHitEffect = Prefab("HitEffect");
		oScript._oIndicator = Prefab("Indicator");
		oScript._fBallHeight = 10f;
		oScript._fIndicator = 9f;
		oScript._iGoal = 100; oScript._iBasketBallPost = 5; oScript._iLand = 2; oScript._iMoon = 50;
		oScript._iCraneWire = 10; oScript._iCrane = 15; oScript._iIronRod = 10; oScript._iBush = 3;
		oScript._iTree = 5; oScript._iHouse = 10; oScript._iFence = 5; oScript._iLightPost = 10;
		oScript._iBalloon = 20; oScript._iTrashBin = 5; oScript._iIronGate = 10; oScript._iShedPost = 5;
		oScript._iPumpkin = 15; oScript._iCar = 10; oScript._iBird = 25; oScript._iPlane = 30;
		oScript._iHangingWire = 10; oScript._iWoodenBox = 5;
		return oBall;
	}

	/// <summary>
	/// A screen item that slides from below to the middle after pfEntryDelay (none if negative)
	/// and, when the screen closes, back down after pfExitDelay, shrinking.
	/// </summary>
	private static GameObject Item(GameObject pScreen, string pStrName, float pfEntryDelay, float pfExitDelay)
	{
		GameObject oItem = Child(pScreen, pStrName);
		// Items start at (0.5, -0.5), below the (0.5, 0.5) that the entry animation ends at, and
		// the exit animation returns them there.
		oItem.transform.position = new Vector3(0.5f, -0.5f, 0f);
		// An item with a negative delay gets no entry animation, so GUIItemsManager.Init does not
		// wait for it, and the item stays where it starts until it exits.
		if (pfEntryDelay >= 0f)
		{
			MenuItemEntryAnim oEntry = oItem.AddComponent<MenuItemEntryAnim>();
			oEntry._InitialStartDelay = pfEntryDelay;
			oEntry._EndPos = new Vector3(0.5f, 0.5f, 0f);
		}
		MenuItemExitAnim oExit = oItem.AddComponent<MenuItemExitAnim>();
		oExit._InitialStartDelay = pfExitDelay;
		// _EndScale is left at zero, so the exit shrinks the item to nothing: halfway through, its
		// scale is (0.5, 0.5, 0.5).
		oExit._EndPos = new Vector3(0.5f, -0.5f, 0f);
		oExit._StartScale = new Vector3(1f, 1f, 1f);
		return oItem;
	}

	private static GameObject Button(GameObject pScreen, string pStrName, float pfEntryDelay, float pfExitDelay)
	{
		GameObject oButton = Item(pScreen, pStrName, pfEntryDelay, pfExitDelay);
		// The GUIItem makes the click command accept this item and passes the click to its parent
		// screen's GUIItemsManager.
		oButton.AddComponent<GUIItem>();
		return oButton;
	}

	/// <summary>
	/// A GUIToggleButton with the textures pStrState + "On" and pStrState + "Off".
	/// </summary>
	private static void Toggle(GameObject pScreen, string pStrName, string pStrState, float pfExitDelay)
	{
		GameObject oToggle = Item(pScreen, pStrName, -1f, pfExitDelay);
		oToggle.AddComponent<GUITexture>();
		// Index 0 holds the On texture and index 1 the Off texture, matching how GUIToggleButton
		// picks a texture.
		oToggle.AddComponent<GUIToggleButton>()._TextureForState = new Texture[] { new Texture { name = pStrState + "On" }, new Texture { name = pStrState + "Off" } };
	}

	/// <summary>
	/// The screen and its ScreenManager, which opens the screens given.
	/// </summary>
	private T Screen<T>(string pStrName, params GameObject[] pScreens) where T : GUIItemsManager, new()
	{
		GameObject oScreen = Prefab(pStrName);
		// ScreenManager and the handler share one object, because closeScreenManager finds the
		// GUIItemsManager with GetComponent on its own object.
		ScreenManager oScreenManager = oScreen.AddComponent<ScreenManager>();
		oScreenManager._oScreens = pScreens;
		T oHandler = oScreen.AddComponent<T>();
		oHandler._screenManager = oScreenManager;
		return oHandler;
	}

	private GameObject MainMenuPrefab()
	{
		// The only screen this menu's ScreenManager can open by name is the tutorial; level
		// selection is held separately.
		MainMenuHandler oMenu = Screen<MainMenuHandler>("MainMenuScreen", Prefab("TutorialScreen"));
		GameObject oScreen = oMenu.gameObject;
		oMenu._oLevelSelectionmanager = Prefab("LevelSelectionScreen");
		oMenu._fFadeInTime = 0.5f;
		oMenu._fFadeOutTime = 0.5f;
		oMenu._oBeam = Prefab("Beam");
		oMenu._oBeam.AddComponent<SpriteRenderer>();
		oMenu._oBeam.AddComponent<Beam>();
		GameObject oBeamCamera = Prefab("BeamCamera");
		oMenu._cBeamCamera = oBeamCamera.AddComponent<Camera>();
		oBeamCamera.AddComponent<StarEffectCamera>()._fDelay = 0.5f;

		// The increasing entry delays stagger the items in one after another.
		Item(oScreen, "PlayImage", 0.2f, 0.1f);
		Item(oScreen, "PlayerImage", 0.4f, 0.2f);
		Button(oScreen, "PlayButton", 0.3f, 0.3f);
		Button(oScreen, "HelpButton", 0.5f, 0.4f);
		Button(oScreen, "AchievementButton", 0.5f, 0.4f);
		Button(oScreen, "ShopButton", 0.5f, 0.5f);
		// Overrides the shared end position so that this button settles elsewhere than the middle.
		Button(oScreen, "SettingButton", 0.6f, 0.5f).GetComponent<MenuItemEntryAnim>()._EndPos = new Vector3(0.07f, 0.1f, 0.9f);
		// This item has no entry animation, and its exit squashes it to (0.1, 0, 1) instead of to
		// zero.
		Item(oScreen, "ButtonHolderBG", -1f, 0.6f).GetComponent<MenuItemExitAnim>()._EndScale = new Vector3(0.1f, 0f, 1f);
		Toggle(oScreen, "MusicButton", "Music", 0.6f);
		Toggle(oScreen, "SoundButton", "Sound", 0.6f);
		return oScreen;
	}

	private GameObject PausedScreenPrefab(GameObject pMainMenu)
	{
		PausedSceneHandler oPopup = Screen<PausedSceneHandler>("PausedScreen", pMainMenu);
		GameObject oScreen = oPopup.gameObject;
		oPopup._fTextDScale = 0.2f;
		oPopup._fTextSmooth = 3f;
		oPopup._fTextDumping = 5f;
		Child(oScreen, "TargetText").AddComponent<GUIText>();
		Item(oScreen, "PausedTextImage", 0.1f, 0.1f);
		Item(oScreen, "SoundTextImage", 0.2f, 0.2f);
		Item(oScreen, "MusicTextImage", 0.3f, 0.3f);
		Item(oScreen, "TargetTextImage", 0.4f, 0.4f);
		Button(oScreen, "MenuButton", 0.5f, 0.5f);
		Button(oScreen, "PlayButton", 0.5f, 0.5f);
		Button(oScreen, "RetryButton", 0.5f, 0.5f);
		Toggle(oScreen, "SoundButton", "Sound", 0.5f);
		Toggle(oScreen, "MusicButton", "Music", 0.5f);
		return oScreen;
	}

	#endregion //Scene

	/// <summary>
	/// Reads lines until input ends or the application quits. Only format and index errors from bad
	/// numbers or missing words are reported and skipped; any other exception ends the program.
	/// </summary>
	public static void Main()
	{
		Host host = new Host();
		string strLine;
		while (!Application.HasQuit && (strLine = Console.ReadLine()) != null)
		{
			try
			{
				host.Run(strLine);
			}
			catch (Exception oError) when (oError is FormatException || oError is IndexOutOfRangeException)
			{
				Console.WriteLine("cannot read: " + strLine);
			}
		}
	}
}
