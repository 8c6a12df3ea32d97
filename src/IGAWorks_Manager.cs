/*
 * Drives the IgaworksUnityPluginAOS plugin for sessions, LiveOps popups and tracked events. Start
 * waits a frame and initializes the plugin with Native_Brige.GetUUID as the user id. It then sets
 * up LiveOps and requests popup resources, and waits another frame before ShowPopup. Last, it
 * starts a session and logs "App_Start". OnApplicationPause ends the session on pause and, on
 * return, starts it again and resumes LiveOps.
 */
using System.Collections;
using UnityEngine;
using IgaworksUnityAOS;

public class IGAWorks_Manager : MonoBehaviour {
    public static IGAWorks_Manager instance;

    // Use this for initialization
    private void Awake()
    {
        instance = this;
    }

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			IgaworksUnityPluginAOS.Common.endSession ();
		}
		else
		{
			IgaworksUnityPluginAOS.Common.startSession ();
			IgaworksUnityPluginAOS.LiveOps.resume ();
		}
	}

    IEnumerator Start () {
        yield return null;
        IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityPluginAOS.Common.setUserId(Native_Brige.GetUUID());

        IgaworksUnityPluginAOS.LiveOps.initialize();
        IgaworksUnityPluginAOS.LiveOps.setNotificationIconStyle("noti_icon", string.Empty, "0xFFFFFFFF");

        IgaworksUnityPluginAOS.LiveOps.requestPopupResource();

        yield return null;

        ShowPopup();

        IgaworksUnityPluginAOS.Common.startSession();


        IGAWorks_Adbrix_FirstTime("App_Start");
		IGAWorks_Adbrix_Retention ("App_Start");
    }

    public void IGAWorks_Adbrix_FirstTime(string name)
    {
        IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
    }

	public void IGAWorks_Adbrix_Retention(string name)
	{
		IgaworksUnityPluginAOS.Adbrix.retention(name);
	}

	public void IGAWorks_Adbrix_Purchase(string orderID, string productID, string productName, double price)
    {
		// Logs quantity 1 in KRW with the tag "PurchaseLog"; InAppPurchaser calls this for every
		// processed purchase.
		IgaworksUnityPluginAOS.Adbrix.purchase    (orderID, productID, productName, price, 1, IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW, "PurchaseLog");
    }
	//push버튼요청
	public void SetNotificationIcon(bool val)
	{
		IgaworksUnityPluginAOS.LiveOps.enableService(val);
	}

	public void ShowPopup()
	{
        IgaworksUnityPluginAOS.LiveOps.showPopUp("jewelkey");
	}

    public void HandleLiveOpsPopupGetPopupsResponded()
    {
        LiveOpsPluginIOS._LiveOpsPopupShowPopups("witchkey");
    }
}
