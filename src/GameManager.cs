using UnityEngine;

/// <summary>
/// Sits on the scene's "GameManager" object and lives across every screen: plays the music and
/// the sounds, loads the levels, gives the balls, takes the throw, keeps the score and declares
/// whether the level is completed.
/// </summary>
public class GameManager : MonoBehaviour
{
	#region public Fields

	/// <summary>
	/// The level data: level N is at index N - 1 of each.
	/// </summary>
	public GameObject[] _oLevels;
	public int[] _iScoreNeeded;
	public int[] _iNumberOfBalls;

	public GameObject _oBall;
	public Vector3 _v3BallStartPos;

	/// <summary>
	/// The ball's speed for each unit of drag.
	/// </summary>
	public float _fThrowForce;

	/// <summary>
	/// The floating score shown where the ball hits.
	/// </summary>
	public GameObject _oScoreText;

	#endregion //public Fields

	#region Sounds

	public AudioClip _acMenuMusic;
	public AudioClip _acSceneMusic;
	public AudioClip _acClick;
	public AudioClip _acPopup;
	public AudioClip _acPlayText;
	public AudioClip _acCharacter;
	public AudioClip _acTitle;
	public AudioClip _acGoldenBall;
	public AudioClip _acBallThroughPostStand;
	public AudioClip _acGroundHit;
	public AudioClip _acPostStandHit;
	public AudioClip _acPostStandFront;
	public AudioClip _acAeroplaneHit;
	public AudioClip _acBirdHit;
	public AudioClip _acCarHit;
	public AudioClip _acPumpkinHit;
	public AudioClip _acBinHit;
	public AudioClip _acWoodBoxHit;
	public AudioClip _acRoofHit;
	public AudioClip _acBalloonCraneRopeHit;
	public AudioClip _acTreeHit;
	public AudioClip _acCraneHit;
	public AudioClip _acFenceHit;
	public AudioClip _acHangingWeightHit;
	public AudioClip _acIronGateHit;
	public AudioClip _acLightStandHit;
	public AudioClip _acMoonHit;

	#endregion //Sounds

	#region private Fields

	private GameObject moLevel;
	private GameObject moBall;
	private GUIText mgtScoreText;
	private Vector3 mv3DragStart;

	#endregion //private Fields

	#region Properties

	public int Score { get; set; }
	public int LevelNumber { get; private set; }
	public int ScoreNeededToCompleteTheLevel { get; private set; }
	public int NumberOfBalls { get; private set; }
	public int MainMenuCounter { get; set; }
	public int BallThrown { get; private set; }
	public int GoalDone { get; set; }
	public int GoldenBall { get; set; }
	public bool GoldenBallCollected { get; set; }
	public bool IsForceApplied { get; private set; }
	public bool IsLevelCompleted { get; private set; }

	public int NumberOfLevels
	{
		get { return _oLevels.Length; }
	}

	#endregion //Properties

	#region Unity Functions

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			mv3DragStart = Input.mousePosition;
		}

		// Letting go throws the ball in play, once: the drag from the press sets its velocity.
		if (Input.GetMouseButtonUp(0) && moBall && !IsForceApplied)
		{
			Vector3 v3Drag = Input.mousePosition - mv3DragStart;
			moBall.GetComponent<Rigidbody2D>().velocity = new Vector2(v3Drag.x, v3Drag.y) * _fThrowForce;
			IsForceApplied = true;
			BallThrown++;
		}
	}

	#endregion //Unity Functions

	#region Gameplay

	/// <summary>
	/// Clears the previous gameplay, then starts level piLevel from its level data with the first ball.
	/// </summary>
	public void LoadLevel(int piLevel)
	{
		DestroyGamePlayScreen();

		LevelNumber = piLevel;
		ScoreNeededToCompleteTheLevel = _iScoreNeeded[piLevel - 1];
		NumberOfBalls = _iNumberOfBalls[piLevel - 1];
		Score = 0;
		BallThrown = 0;
		GoalDone = 0;
		GoldenBall = 0;
		GoldenBallCollected = false;
		IsLevelCompleted = false;

		moLevel = (GameObject)Instantiate(_oLevels[piLevel - 1]);
		mgtScoreText = moLevel.transform.Find("ScoreText").GetComponent<GUIText>();
		UpdateScoreText();
		PlaySceneMusic();
		InstantiateBallNew();
	}

	public void InstantiateBallNew()
	{
		moBall = (GameObject)Instantiate(_oBall, _v3BallStartPos, Quaternion.identity);
		IsForceApplied = false;
	}

	/// <summary>
	/// Called each time a ball has come to rest: the level is completed, and stored, once the score reaches the target.
	/// </summary>
	public void DeclareDecision()
	{
		if (Score >= ScoreNeededToCompleteTheLevel)
		{
			IsLevelCompleted = true;
			DataHandler.SetLevelCompleted(LevelNumber);
			Debug.Log("level " + LevelNumber + " completed");
		}
		else if (BallThrown >= NumberOfBalls)
		{
			Debug.Log("level " + LevelNumber + " failed");
		}
	}

	/// <summary>
	/// Removes the level and the ball in play.
	/// </summary>
	public void DestroyGamePlayScreen()
	{
		if (moLevel)
		{
			Destroy(moLevel);
		}
		if (moBall)
		{
			Destroy(moBall);
		}
	}

	/// <summary>
	/// Resumes play after the pause popup.
	/// </summary>
	public void Play()
	{
		if (moBall)
		{
			moBall.GetComponent<Ball>().OnResume();
		}
	}

	public void UpdateScoreText()
	{
		mgtScoreText.text = string.Empty + Score;
	}

	/// <summary>
	/// Shows the score piScore floating at pv3Pos for a second.
	/// </summary>
	public void InstantiateText(Vector3 pv3Pos, int piScore)
	{
		GameObject oText = (GameObject)Instantiate(_oScoreText, pv3Pos, Quaternion.identity);
		oText.GetComponent<GUIText>().text = "+" + piScore;
		Destroy(oText, 1f);
	}

	#endregion //Gameplay

	#region Ads

	public void ShowTopBannerAds()
	{
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Top_Ads, "", null);
	}

	public void ShowBottomBannerAds()
	{
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Bottom_Ads, "", null);
	}

	#endregion //Ads

	#region Music

	public void PlayMusic()
	{
		PlayMusic(_acMenuMusic);
	}

	public void PlaySceneMusic()
	{
		PlayMusic(_acSceneMusic);
	}

	public void PauseMusic()
	{
		audio.Pause();
	}

	private void PlayMusic(AudioClip pClip)
	{
		if (DataHandler.GetMusicStatus())
		{
			audio.clip = pClip;
			audio.Play();
		}
	}

	#endregion //Music

	#region Sound

	public void PlayClickSound() { PlaySound(_acClick, 1f); }
	public void PlayPopupSound() { PlaySound(_acPopup, 1f); }
	public void PlayPlayTextSound() { PlaySound(_acPlayText, 1f); }
	public void PlayCharacterSound() { PlaySound(_acCharacter, 1f); }
	public void PlayTitleSound() { PlaySound(_acTitle, 1f); }
	public void PlayGoldenBallSound() { PlaySound(_acGoldenBall, 1f); }
	public void PlayBallThroughPostStandSound(float pfVolume) { PlaySound(_acBallThroughPostStand, pfVolume); }
	public void PlayGroundHitSound(float pfVolume) { PlaySound(_acGroundHit, pfVolume); }
	public void PlayPostStandHitSound(float pfVolume) { PlaySound(_acPostStandHit, pfVolume); }
	public void PlayPostStandFrontSound(float pfVolume) { PlaySound(_acPostStandFront, pfVolume); }
	public void PlayAeroplaneHitSound(float pfVolume) { PlaySound(_acAeroplaneHit, pfVolume); }
	public void PlayBirdHitSound(float pfVolume) { PlaySound(_acBirdHit, pfVolume); }
	public void PlayCarHitSound(float pfVolume) { PlaySound(_acCarHit, pfVolume); }
	public void PlayPumpkinHitSound(float pfVolume) { PlaySound(_acPumpkinHit, pfVolume); }
	public void PlayBinHitSound(float pfVolume) { PlaySound(_acBinHit, pfVolume); }
	public void PlayWoodBoxHitSound(float pfVolume) { PlaySound(_acWoodBoxHit, pfVolume); }
	public void PlayRoofHitSound(float pfVolume) { PlaySound(_acRoofHit, pfVolume); }
	public void PlayBalloonCraneRopeHitSound(float pfVolume) { PlaySound(_acBalloonCraneRopeHit, pfVolume); }
	public void PlayTreeHitSound(float pfVolume) { PlaySound(_acTreeHit, pfVolume); }
	public void PlayCraneHitSound(float pfVolume) { PlaySound(_acCraneHit, pfVolume); }
	public void PlayFenceHitSound(float pfVolume) { PlaySound(_acFenceHit, pfVolume); }
	public void PlayHangingWeightHitSound(float pfVolume) { PlaySound(_acHangingWeightHit, pfVolume); }
	public void PlayIronGateHitSound(float pfVolume) { PlaySound(_acIronGateHit, pfVolume); }
	public void PlayLightStandHitSound(float pfVolume) { PlaySound(_acLightStandHit, pfVolume); }
	public void PlayMoonHitSound(float pfVolume) { PlaySound(_acMoonHit, pfVolume); }

	/// <summary>
	/// Plays the clip at that volume, when sound is on.
	/// </summary>
	private void PlaySound(AudioClip pClip, float pfVolume)
	{
		if (DataHandler.GetSoundStatus())
		{
			audio.PlayOneShot(pClip, pfVolume);
		}
	}

	#endregion //Sound
}
