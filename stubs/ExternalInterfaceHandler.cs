// Stand-in for the platform side of the game (ads, purchases, achievements, rating and quit),
// not the platform: it prints each request, answers every purchase "false" (unpaid; only a test's
// own call may make it answer "true"), keeps the background-ads state, and is a free build.
// ApplicationQuit ends the host program through Application.Quit.
using UnityEngine;

public enum eEXTERNAL_REQ_TYPE
{
    Initialize,
    Show_Banner_Bottom_Ads,
    Show_Banner_Top_Ads,
    Show_FullScreen_Ads,
    RateApplication,
    ApplicationQuit,
    Show_Achievement,
    Send_Achievement,
    InAppConsumable,
    InAppNonConsumable
}

public enum eEXTERNAL_BackGround_FullAds
{
    Activate,
    Deactivate
}

public enum eEXTERNAL_Build_Type
{
    Free,
    Premium,
    Custom
}

public enum ACHIEVEMENTS
{
    ACHIEVE4 = 4,
    ACHIEVE5 = 5,
    ACHIEVE6 = 6,
    ACHEIVE7 = 7,
    ACHIEVE8 = 8
}

/// <summary>The platform's answer to a request: its type, the requested id and "true" or "false".</summary>
public delegate void ExternalRequestCallback(eEXTERNAL_REQ_TYPE pReqType, string pStrRequestedId, string pStrReceivedStatus);

public class ExternalInterfaceHandler
{
    #region private Fields

    private static ExternalInterfaceHandler mInstance;
    private eEXTERNAL_BackGround_FullAds meBackGroundAds;

    /// <summary>Set by a test's own call only: purchases are then answered "true".</summary>
    internal bool mbPurchasePaid;

    #endregion //private Fields

    #region Properties

    public static ExternalInterfaceHandler Instance
    {
        get { return mInstance ?? (mInstance = new ExternalInterfaceHandler()); }
    }

    public eEXTERNAL_Build_Type BuildType
    {
        get { return eEXTERNAL_Build_Type.Free; }
    }

    public eEXTERNAL_BackGround_FullAds ExternalBackGroundAds
    {
        get { return meBackGroundAds; }
        set { meBackGroundAds = value; Debug.Log("platform background ads " + value); }
    }

    #endregion //Properties

    public void SendRequest(eEXTERNAL_REQ_TYPE pReqType, string pStrId, ExternalRequestCallback pCallback)
    {
        Debug.Log("platform " + pReqType + (pStrId == "" ? "" : " " + pStrId));
        if (pReqType == eEXTERNAL_REQ_TYPE.ApplicationQuit)
        {
            Application.Quit();
        }
        if (pCallback != null)
        {
            pCallback(pReqType, pStrId, mbPurchasePaid ? "true" : "false");
        }
    }
}
