/*
 * Handles a thrown ball's scoring, its removal once it settles, and its edit-mode physics. Each
 * collision is matched by the other object's name, and a matched name adds a per-item value to
 * GameManager.Score, shows floating text and a hit effect, and plays a sound scaled by impact
 * speed. A goal counts only when three edge triggers are crossed in order, and static counters
 * across all balls fire achievements at set thresholds. When the ball slows to a stop after a
 * throw it destroys itself, and OnDestroy asks GameManager to judge the throw and spawn the next
 * ball. SwitchToEditMode and SwitchToPlayMode swap the physics settings that Start cached.
 */
using UnityEngine;


/// <summary>
/// This file is attached to ball prefab. All collision logic goes here.
/// Also when ball contacts with any collider score is calculated.
/// </summary>
public class Ball : MonoBehaviour, IObject
{
    #region Variables
    /// <summary>
    /// Physics settings cached in Start so that SwitchToPlayMode can restore them after
    /// SwitchToEditMode has overwritten them on the components.
    /// </summary>
    private PhysicsMaterial2D mpMaterial;
    private float mfDrag;
    private float mfAngularDrag;
    private bool mbIsEditMode;
    private bool mbIsKinematic;
    public GameObject _oEffect;
    private GameManager mGameManager;

    public GameObject _oHitEffect;
    public GameObject _oIndicator;
    private GameObject moIndicator;

    /// <summary>
    /// Goal sequence flags, set in order 1, 2, 3 by OnTriggerEnter2D; once all three are true this
    /// ball can score no further goal.
    /// </summary>
    private bool mbCollider1;
    private bool mbCollider2;
    private bool mbCollider3;
    private bool mbOnApplicationQuit;
    /// <summary>
    /// Set just before the ball destroys itself in OnCollisionStay2D; OnDestroy reads it to tell a
    /// settled ball from other teardown.
    /// </summary>
    private bool mbDestroy;
    private bool mbGoalDone;

    /// <summary>
    /// Static hit counters shared by every Ball instance, so hits add up across balls for the
    /// running session; each resets to 0 when its achievement fires.
    /// </summary>
    private static int miMoon;
    private static int miAeroplane;
    private static int miBirds;
    private static int miPost;
    private static int miBalloon;

    //Ball collider with the items hit and score calculation
    public int _iGoal;

    public int _iBasketBallPost;

    public int _iLand;
    public int _iMoon;
    public int _iCraneWire;

    public int _iCrane;
    public int _iIronRod;
    public int _iBush;

    public int _iTree;
    public int _iHouse;

    public int _iFence;
    public int _iLightPost;

    public int _iBalloon;
    public int _iTrashBin;
    public int _iIronGate;
    public int _iShedPost;
    public int _iPumpkin;
    public int _iCar;

    public int _iBird;
    public int _iPlane;

    public int _iHangingWire;
    public int _iWoodenBox;

    /// <summary>
    /// World Y at or above which NormalBehaviour shows the off-screen indicator; _fIndicator is the
    /// fixed Y the indicator is drawn at.
    /// </summary>
    public float _fBallHeight;
    public float _fIndicator;

    #endregion

    #region Properties
    public PhysicsMaterial2D PhysicsMaterial
    {
        get { return mpMaterial; }
        set { mpMaterial = value; }
    }

    public float Drag
    {
        get { return mfDrag; }
        set { mfDrag = value; }
    }

    public float AngularDrag
    {
        get { return mfAngularDrag; }
        set { mfAngularDrag = value; }
    }

    public bool IsEditMode
    {
        get { return mbIsEditMode; }
        set { mbIsEditMode = value; }
    }

    /// <summary>
    /// Holds the kinematic state read in Start, which SwitchToPlayMode and OnUnSelect write back to
    /// the Rigidbody2D.
    /// </summary>
    public bool IsKinematic
    {
        get { return mbIsKinematic; }
        set { mbIsKinematic = value; }
    }
    #endregion

    #region UnityFunctions
    void Start()
    {
        // Needs a scene object named exactly "GameManager" that carries a GameManager component,
        // since every scoring call goes through it.
        mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        IsKinematic = GetComponent<Rigidbody2D>().isKinematic;  //get if ball has kinematic 
        mpMaterial = GetComponent<Collider2D>().sharedMaterial; //get physics material and store it

        // Drag values are cached before any edit-mode switch, because SwitchToEditMode overwrites
        // both with 10.
        mfDrag = GetComponent<Rigidbody2D>().drag;
        mfAngularDrag = GetComponent<Rigidbody2D>().angularDrag;

        mbOnApplicationQuit = false;
        mbDestroy = false;
    }

    void Update()
    {
        if (!IsEditMode)
        {
            NormalBehaviour();
        }
    }


    /// <summary>
    /// Collision logic of the ball with colliders
    /// </summary>
    /// <param name="obj"></param>
    void OnCollisionEnter2D(Collision2D obj)
    {
        //Example: If the ball collides with "Land" collider play some land hitting sound
        //Example: Check name of the collider using string and if collider name matches the name of the base collider,
        //         check velocity of the ball so that it doesn't give score if ball is rolled over ground
        //Example: If the name of the collider matches with base collider, calculate the score and instantiate that score
        //         with text
        float velocity = transform.GetComponent<Rigidbody2D>().velocity.magnitude;
        // Impact volume rises with speed and saturates at 40: a speed of 20 gives 0.5, and 50 is
        // clamped to 1.
        float soundVol = Mathf.Clamp01(velocity / 40.0f);

        // Ground pieces score only on a hard landing, so a ball rolling along the ground earns
        // nothing.
        if (obj.transform.name == "Base1" || obj.transform.name == "Base2" || obj.transform.name == "Base3" || obj.transform.name == "Base4")
        {
            // A speed of 5 gives no score, effect or sound here, while 12 adds _iLand and plays
            // the ground sound at 0.3.
            if (velocity > 8.8f)
            {
                mGameManager.Score += _iLand;
                mGameManager.InstantiateText(obj.contacts[0].point, _iLand);
                mGameManager.UpdateScoreText();
                Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                mGameManager.PlayGroundHitSound(soundVol);
            }
        }
        else
        {
            // Any name not listed reaches the default case and has no effect; the first contact
            // point places the text and the effect.
            switch (obj.gameObject.name)
            {
                // Boundaries give no points, only an effect and a sound.
                case "LeftBoundry":
                case "RightBoundry":
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.PlayGroundHitSound(soundVol);
                    mGameManager.UpdateScoreText();
                    break;

                case "BackCollider":
                case "FrontCollider":
                case "PostStand":
                    mGameManager.Score += _iBasketBallPost;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iBasketBallPost);
                    mGameManager.PlayPostStandHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();

                    // Post pieces all add _iBasketBallPost; the back and front colliders also play
                    // a second sound on top of the stand sound.
                    if (obj.gameObject.name == "BackCollider" || obj.gameObject.name == "FrontCollider")
                    {
                        mGameManager.PlayPostStandFrontSound(soundVol);
                    }

                    break;

                case "AeroPlane":
                    {
                        mGameManager.Score += _iPlane;
                        mGameManager.InstantiateText(obj.contacts[0].point, _iPlane);
                        mGameManager.PlayAeroplaneHitSound(soundVol);
                        Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                        mGameManager.UpdateScoreText();
                        print("Name: " + obj.gameObject.name);
                        // Counted across all balls, the 20th plane hit sends the achievement
                        // request, stores a PlayerPrefs flag and starts the count again.
                        miAeroplane++;
                        if (miAeroplane == 20)
                        {
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "" + (int)ACHIEVEMENTS.ACHIEVE4, null);
                            PlayerPrefs.SetInt("Terrorist", 1);
                            miAeroplane = 0;
                        }
                        print(" Aero value: " + miAeroplane);
                        break;
                    }
                case "Bird":
                    {
                        mGameManager.Score += _iBird;
                        mGameManager.InstantiateText(obj.contacts[0].point, _iBird);
                        mGameManager.PlayBirdHitSound(soundVol);
                        Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                        mGameManager.UpdateScoreText();
                        print("Name: " + obj.gameObject.name);
                        // The 20th bird hit across all balls sends the achievement and sets its
                        // PlayerPrefs flag, then the count returns to 0.
                        miBirds++;
                        if (miBirds == 20)
                        {
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "" + (int)ACHIEVEMENTS.ACHIEVE5, null);
                            PlayerPrefs.SetInt("Blue cross", 1);
                            miBirds = 0;
                        }
                        break;
                    }

                case "Car":
                    mGameManager.Score += _iCar;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iCar);
                    mGameManager.PlayCarHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;
                case "Pumpkin":
                    mGameManager.Score += _iPumpkin;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iPumpkin);
                    // Pumpkin hits always play at full volume rather than at soundVol.
                    mGameManager.PlayPumpkinHitSound(1f);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;
                // Trash bin hits score and play a sound but spawn no hit effect.
                case "TrashBin":
                    mGameManager.Score += _iTrashBin;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iTrashBin);
                    mGameManager.PlayBinHitSound(soundVol);
                    mGameManager.UpdateScoreText();
                    break;

                case "WoodBox":
                    mGameManager.Score += _iWoodenBox;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iWoodenBox);
                    mGameManager.PlayWoodBoxHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;

                case "Balloon1":
                case "Balloon2":
                    {
                        mGameManager.Score += _iBalloon;
                        mGameManager.InstantiateText(obj.contacts[0].point, _iBalloon);
                        mGameManager.PlayRoofHitSound(soundVol);
                        Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                        mGameManager.UpdateScoreText();
                        print("Name: " + obj.gameObject.name);
                        // Both balloon names share one counter, so 50 hits on either balloon in
                        // any mix unlock the achievement.
                        miBalloon++;
                        if (miBalloon == 50)
                        {
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "" + (int)ACHIEVEMENTS.ACHEIVE7, null);
                            PlayerPrefs.SetInt("Balloon Blaster", 1);
                            miBalloon = 0;
                        }
                        break;
                    }

                case "Rope1":
                case "Rope2":
                case "Hook":
                    mGameManager.Score += _iIronRod;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iIronRod);
                    mGameManager.PlayBalloonCraneRopeHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;

                // Bushes score without a hit effect and reuse the tree sound.
                case "Bush":
                    mGameManager.Score += _iBush;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iBush);
                    mGameManager.UpdateScoreText();
                    mGameManager.PlayTreeHitSound(soundVol);
                    break;

                case "Crane":
                    mGameManager.Score += _iCrane;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iCrane);
                    mGameManager.PlayCraneHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;

                // The box and every listed wire segment all score _iCraneWire; a segment with any
                // other name falls through to default.
                case "Box":
                case "WirePiece11":
                case "WirePiece12":
                case "WirePiece13":
                case "WirePiece14":
                case "WirePiece15":
                case "WirePiece16":
                case "WirePiece17":
                case "WirePiece18":
                case "WirePiece19":
                case "WirePiece21":
                case "WirePiece22":
                case "WirePiece23":
                case "WirePiece24":
                case "WirePiece25":
                case "WirePiece31":
                case "WirePiece32":
                case "WirePiece33":
                case "WirePiece34":
                case "WirePiece35":
                case "WirePiece36":
                case "WirePiece37":
                case "WirePiece38":
                case "WirePiece110":
                    mGameManager.Score += _iCraneWire;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iCraneWire);
                    mGameManager.PlayBalloonCraneRopeHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;

                case "Fence":
                    mGameManager.Score += _iFence;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iFence);
                    mGameManager.PlayFenceHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;

                case "HangingWire":
                case "HangingBase":
                    mGameManager.Score += _iHangingWire;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iHangingWire);
                    mGameManager.PlayHangingWeightHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;

                case "House":
                    mGameManager.Score += _iHouse;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iHouse);
                    mGameManager.PlayGroundHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;

                case "IronGate":
                    mGameManager.Score += _iIronGate;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iIronGate);
                    mGameManager.PlayIronGateHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;

                case "LightPost":
                    {
                        mGameManager.Score += _iLightPost;
                        mGameManager.InstantiateText(obj.contacts[0].point, _iLightPost);
                        mGameManager.PlayLightStandHitSound(soundVol);
                        Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                        mGameManager.UpdateScoreText();
                        // The post counter needs 100 hits across all balls before its achievement
                        // is sent.
                        miPost++;
                        if (miPost == 100)
                        {
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "" + (int)ACHIEVEMENTS.ACHIEVE6, null);
                            PlayerPrefs.SetInt("Total Damage", 1);
                            miPost = 0;
                        }
                        break;
                    }

                case "Moon":
                    {
                        mGameManager.Score += _iMoon;
                        mGameManager.InstantiateText(obj.contacts[0].point, _iMoon);
                        mGameManager.PlayMoonHitSound(soundVol);
                        Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                        mGameManager.UpdateScoreText();
                        // The 50th moon hit sends the achievement and sets its PlayerPrefs flag,
                        // then the count returns to 0.
                        miMoon++;
                        if (miMoon == 50)
                        {
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "" + (int)ACHIEVEMENTS.ACHIEVE8, null);
                            PlayerPrefs.SetInt("Moon Hitter", 1);
                            miMoon = 0;
                        }
                        break;
                    }

                // The shed post, its arms and its top all score _iShedPost with the ground sound.
                case "ShedPost":
                case "Arm1":
                case "Arm2":
                case "ShedPostTop":
                    mGameManager.Score += _iShedPost;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iShedPost);
                    mGameManager.PlayGroundHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    print("Name: " + obj.gameObject.name);
                    break;

                case "Tree1":
                case "Tree2":
                    mGameManager.Score += _iTree;
                    mGameManager.InstantiateText(obj.contacts[0].point, _iTree);
                    mGameManager.PlayTreeHitSound(soundVol);
                    Instantiate(_oHitEffect, obj.contacts[0].point, Quaternion.identity);
                    mGameManager.UpdateScoreText();
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Runs every physics step while the ball touches something, and only after GameManager reports
    /// that force was applied, so a ball resting before its throw is left alone.
    /// </summary>
    void OnCollisionStay2D(Collision2D obj)
    {
        if (mGameManager.IsForceApplied)
        {
            //Ignore the post and edge colliders
            //Otherwise destroy the ball once it has stopped
            var name = obj.transform.name;
            // Contact with the post's front and back colliders or with the edges never ends the
            // throw, so a ball rolling on the rim stays in play.
            if (name == "FrontCollider" || name == "BackCollider" || name == "LeftEdge" || name == "RightEdge")
            {
                return;
            }
            float speed = GetComponent<Rigidbody2D>().velocity.magnitude;

            if (mGameManager.IsForceApplied && !mbDestroy)
            {
                // At a speed of 3 or less the ball counts as stopped; 2.5 destroys it and 4 keeps
                // it.
                if (speed <= 3.0f)
                {
                    // The flag is set before Destroy so that later stay callbacks skip a second
                    // Destroy and OnDestroy knows the ball settled.
                    mbDestroy = true;
                    Destroy(gameObject);
                }
            }
        }
    }

    void OnCollisionExit2D(Collision2D obj)
    {

    }

    /// <summary>
    /// While any goal flag is still false, the edge triggers are checked in order; a later flag is
    /// set only if the earlier ones are set, so crossing 2 before 1 does not count.
    /// </summary>
    void OnTriggerEnter2D(Collider2D obj)
    {
        if (!mbCollider1 || !mbCollider2 || !mbCollider3)
        {
            if (obj.name == "EdgeCollider1")      //check whether the ball has struck first collider
            {
                mbCollider1 = true;
            }

            else if (obj.name == "EdgeCollider2")       //check whether the ball has struck second collider
            {
                if (mbCollider1)
                {
                    mbCollider2 = true;
                }
            }

            else if (obj.name == "EdgeCollider3")   // check whether the ball has struck third collider
            {
                if (mbCollider1 && mbCollider2)
                {
                    mbCollider3 = true;
                }

            }

            //instantiate effect and add some score if ball goes throuh the post
            if (mbCollider1 && mbCollider2 && mbCollider3)
            {
                // The effect and text appear at the trigger's position rather than at the ball's.
                Instantiate(_oEffect, obj.transform.position, Quaternion.identity);
                mbGoalDone = true;
                mGameManager.Score += _iGoal;
                mGameManager.InstantiateText(obj.transform.position, _iGoal);
                mGameManager.UpdateScoreText();
                mGameManager.GoalDone++;
                mGameManager.PlayBallThroughPostStandSound(1f);
            }
        }

        //Collect golden balls
        if (obj.name == "GoldenBall")
        {
            mGameManager.GoldenBallCollected = true;
            mGameManager.PlayGoldenBallSound();
            mGameManager.GoldenBall++;

            //count the golden balls and store it in an int
            int collected = DataHandler.GetGoldenBallCollected();
            DataHandler.SetGoldenBallCollected(collected + 1);
        }
    }

    #endregion

    #region UserDefinedFunctions
    /// <summary>
    /// normal behaviour of ball, when it is in play mode
    /// </summary>
    void NormalBehaviour()
    {
        //instead of using layer mask, check ball height
        if (transform.position.y >= _fBallHeight)
        {
            // Unity's object test is false once the indicator is destroyed, so a ball that drops
            // and rises again gets a new indicator.
            if (moIndicator)
            {
                Vector3 ballPos = transform.position;
                moIndicator.transform.position = new Vector3(ballPos.x, _fIndicator, ballPos.z);
            }
            else
            {
                Vector3 ballPos = transform.position;
                // Created lazily the first frame the ball crosses the height, then moved on each
                // frame after.
                moIndicator = (GameObject)Instantiate(_oIndicator, new Vector3(ballPos.x,
                  _fIndicator, ballPos.z), Quaternion.identity);
            }
        }

        else
        {
            if (moIndicator)
            {
                // Drops the indicator as soon as the ball falls below the threshold.
                Destroy(moIndicator);
            }

        }
    }

    /// <summary>
    /// Called when ball from current level is destroyed
    /// </summary>
    void OnDestroy()
    {
        //when a new ball is to be instantiated
        if (mbDestroy && !mbOnApplicationQuit)
        {
            // With NumberOfBalls 5 and BallThrown 3, the throw is judged and a new ball spawns;
            // with BallThrown 5 it is judged but no ball follows; a completed level also stops
            // spawning.
            if (mGameManager.BallThrown <= mGameManager.NumberOfBalls)
            {
                mGameManager.DeclareDecision();

                if (!mGameManager.IsLevelCompleted)
                {
                    if (mGameManager.BallThrown < mGameManager.NumberOfBalls)
                    {
                        mGameManager.InstantiateBallNew();
                    }
                }
            }
        }
    }

    /// <summary>
    /// called when application quits
    /// </summary>
    void OnApplicationQuit()
    {
        // Lets OnDestroy skip spawning during shutdown, when objects are destroyed in any order.
        mbOnApplicationQuit = true;
    }

    /// <summary>
    /// called to switch to edit mode in level editor
    /// </summary>
    public void SwitchToEditMode()
    {
        mbIsEditMode = true;
        GetComponent<Collider2D>().sharedMaterial = null;
        GetComponent<Rigidbody2D>().drag = 10f;
        GetComponent<Rigidbody2D>().angularDrag = 10f;
        GetComponent<Rigidbody2D>().isKinematic = true;
    }

    /// <summary>
    /// called to switch to play mode in level editor
    /// </summary>
    public void SwitchToPlayMode()
    {
        mbIsEditMode = false;
        GetComponent<Collider2D>().sharedMaterial = mpMaterial;
        GetComponent<Rigidbody2D>().drag = mfDrag;
        GetComponent<Rigidbody2D>().angularDrag = mfAngularDrag;
        GetComponent<Rigidbody2D>().isKinematic = IsKinematic;
    }

    /// <summary>
    /// called to flip ball horizontally
    /// </summary>
    public void FlipObject()
    {
        Vector3 theScale = transform.localScale;
        if (theScale.x >= 0)
        {
            transform.localScale = new Vector3(-theScale.x, theScale.y, theScale.z);
        }
        else
        {
            transform.localScale = new Vector3(theScale.x * -1, theScale.y, theScale.z);
        }
    }

    /// <summary>
    /// called when ball is clicked in level editor
    /// </summary>
    public void OnSelect()
    {

    }

    /// <summary>
    /// called when ball is unclicked in level editor
    /// restores the ball's kinematic state
    /// </summary>
    public void OnUnSelect()
    {
        GetComponent<Rigidbody2D>().isKinematic = IsKinematic;
    }

    /// <summary>
    /// called when pause button is clicked in play mode
    /// </summary>
    public void OnPause()
    {

    }

    /// <summary>
    /// called when resume button is clicked in play mode
    /// </summary>
    public void OnResume()
    {

    }
    #endregion
}
