// Stand-ins for the billing plug-in (OnePF: every purchase answers unpaid unless a test's own call sets pays) and
// the rate dialog (PaperPlaneTools: Rate opens the store address and marks the dialog rated).
using System;
using UnityEngine;

namespace OnePF
{
    public static class OpenIAB
    {
        public static bool pays;

        public static void purchaseProduct(string sku, Action<string> succeeded, Action<string> failed)
        {
            if (pays) succeeded(sku);
            else failed("purchase of " + sku + " was not paid");
        }
    }
}

namespace PaperPlaneTools
{
    public class RateBoxStatistics
    {
        public bool DialogIsRated => PlayerPrefs.GetInt("RateBoxRated", 0) == 1;
    }

    public class RateBox
    {
        public static RateBox Instance { get; } = new RateBox();
        public RateBoxStatistics Statistics { get; } = new RateBoxStatistics();
        public string storeUrl = "https://play.google.com/store/apps/details?id=com.example.game";

        public void Rate()
        {
            Application.OpenURL(storeUrl);
            PlayerPrefs.SetInt("RateBoxRated", 1);
        }
    }

    public class RateBoxPrefabScript : MonoBehaviour
    {
        public Behaviour callBack;
    }
}
