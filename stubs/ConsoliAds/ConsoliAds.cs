// Stand-in for the ConsoliAds ad SDK: shows no ad, logs each request and keeps the list for the host; written from the callers.
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    static ConsoliAds instance;

    public static ConsoliAds Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ConsoliAds();
            }
            return instance;
        }
    }

    // Entries like "Interstitial 0", "Banner 1", "HideBanner", "RewardedVideo 6".
    public List<string> Requests = new List<string>();

    void Request(string request)
    {
        Debug.Log("ConsoliAds: " + request);
        Requests.Add(request);
    }

    public void ShowInterstitial(int slot)
    {
        Request("Interstitial " + slot);
    }

    public void ShowBanner(int slot)
    {
        Request("Banner " + slot);
    }

    public void HideBanner()
    {
        Request("HideBanner");
    }

    public void ShowRewardedVideo(int slot)
    {
        Request("RewardedVideo " + slot);
    }

    internal static void ResetStatics()
    {
        instance = null;
    }
}
