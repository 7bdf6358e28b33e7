// Stand-in for the ConsoliAds ad service: it shows no ad, only prints and keeps each placement asked for.
using System;
using System.Collections.Generic;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public readonly List<int> interstitials = new List<int>();

    public void ShowInterstitial(int placement)
    {
        interstitials.Add(placement);
        Console.WriteLine("interstitial " + placement);
    }
}
