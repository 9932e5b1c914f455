// Stand-in for the Google Mobile Ads plug-in: there is no ad network here. An ad is loaded once LoadAd
// is called; showing an interstitial, or loading a banner, writes on the console what it shows.
using System;

namespace GoogleMobileAds.Api;

public static class MobileAds
{
    public static void Initialize(string appId) { }
}

public class AdRequest
{
    public class Builder
    {
        public AdRequest Build() => new AdRequest();
    }
}

public class InterstitialAd
{
    string adUnitId;
    bool loaded;

    public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
    public void LoadAd(AdRequest request) => loaded = true;
    public bool IsLoaded() => loaded;
    public void Show() => Console.WriteLine("interstitial shown: " + adUnitId);
    public void Destroy() => loaded = false;
}

public record AdSize(int width, int height)
{
    public static readonly AdSize Banner = new AdSize(320, 50);
    public override string ToString() => width + "x" + height;
}

public enum AdPosition { Bottom }

public record BannerView(string adUnitId, AdSize size, AdPosition position)
{
    public void LoadAd(AdRequest request) => Console.WriteLine($"banner shown: {adUnitId}, {size}, {position}");
}
