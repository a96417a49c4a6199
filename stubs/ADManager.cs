// Stand-in for the game's ad services (banner, interstitial and gameplay ads): each call prints the
// ad it stands for. No ad network is reached and no reward is given.
using System;

public static class ADManager
{
    public static void ShowStartappBanner() => Console.WriteLine("[ad] banner shown");
    public static void RemoveStartappBanner() => Console.WriteLine("[ad] banner removed");
    public static void GameplayAd() => Console.WriteLine("[ad] gameplay ad");
    public static void ShowInterstitial() => Console.WriteLine("[ad] interstitial");
    public static void ShowCBInterstitial() => Console.WriteLine("[ad] CB interstitial");
}
