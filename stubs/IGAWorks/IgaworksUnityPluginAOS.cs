// Stand-in for the IGAWorks plugin (Common, LiveOps, Adbrix): each call prints what it reports.
using UnityEngine;

namespace IgaworksUnityAOS
{
    /// <summary>
    /// Every method here only writes a Debug.Log line and returns. Unlike the IGAWorks plugin,
    /// which forwards these calls to its native SDK, nothing is sent, no session is tracked and no
    /// popup is shown.
    /// </summary>
    public static class IgaworksUnityPluginAOS
    {
        public static void InitPlugin()
        {
            Debug.Log("IGAWorks InitPlugin");
        }

        public static class Common
        {
            public static void setUserId(string userId)
            {
                Debug.Log("IGAWorks setUserId " + userId);
            }

            public static void startSession()
            {
                Debug.Log("IGAWorks startSession");
            }

            public static void endSession()
            {
                Debug.Log("IGAWorks endSession");
            }
        }

        public static class LiveOps
        {
            public static void initialize()
            {
                Debug.Log("IGAWorks LiveOps initialize");
            }

            public static void resume()
            {
                Debug.Log("IGAWorks LiveOps resume");
            }

            public static void setNotificationIconStyle(string smallIcon, string largeIcon, string color)
            {
                Debug.Log("IGAWorks LiveOps notification icon " + smallIcon + " " + largeIcon + " " + color);
            }

            public static void requestPopupResource()
            {
                Debug.Log("IGAWorks LiveOps requestPopupResource");
            }

            public static void enableService(bool enable)
            {
                Debug.Log("IGAWorks LiveOps enableService " + enable);
            }

            public static void showPopUp(string spaceKey)
            {
                Debug.Log("IGAWorks LiveOps showPopUp " + spaceKey);
            }
        }

        public static class Adbrix
        {
            public enum Currency
            {
                KR_KRW
            }

            public static void firstTimeExperience(string name)
            {
                Debug.Log("IGAWorks Adbrix firstTimeExperience " + name);
            }

            public static void retention(string name)
            {
                Debug.Log("IGAWorks Adbrix retention " + name);
            }

            public static void purchase(string orderID, string productID, string productName, double price, int quantity, Currency currency, string category)
            {
                Debug.Log("IGAWorks Adbrix purchase " + orderID + " " + productID + " " + productName + " " + price + " x" + quantity + " " + currency + " " + category);
            }
        }
    }

    public static class LiveOpsPluginIOS
    {
        public static void _LiveOpsPopupShowPopups(string spaceKey)
        {
            Debug.Log("IGAWorks LiveOps iOS showPopups " + spaceKey);
        }
    }
}
