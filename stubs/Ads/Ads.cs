// Stand-in for the ad network: records what the game asks for; an interstitial shows only when one was asked for since the last shown.
using System;

public class Ads
{
    public static Ads Instance = new Ads();
    public int interstitialsAsked, bannersAsked, interstitialsShown;
    public bool bannerShown, interstitialReady;

    public void RequestAd()
    {
        interstitialsAsked++;
        interstitialReady = true;
    }

    public void RequestBanner()
    {
        bannersAsked++;
    }

    public void ShowBanner()
    {
        bannerShown = true;
    }

    public void ShowInterstitialAd()
    {
        if (!interstitialReady)
        {
            return;
        }
        interstitialReady = false;
        interstitialsShown++;
        Console.WriteLine("ad interstitial shown");
    }
}
