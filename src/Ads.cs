/*
 * Shows a full-screen interstitial ad when GameManager sets the "block" preference to 1, as long
 * as the "adblock" preference that IAPManager sets on purchase is still 0. Start initializes the
 * ads SDK and loads the first ad. Update shows it once it is ready and loads a replacement, and
 * OnDestroy releases both ads.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class Ads : MonoBehaviour
{
    InterstitialAd interstitial;
    InterstitialAd shown;

    void Start()
    {
        if (PlayerPrefs.GetInt("adblock") == 0)
        {
            string appId = "YOUR_ADMOB_APP_ID";
            MobileAds.Initialize(appId);


            string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

            interstitial = new InterstitialAd(adUnitId);
            AdRequest request = new AdRequest.Builder().Build();
            if (PlayerPrefs.GetInt("adblock") == 0)
            {

                interstitial.LoadAd(request);
            }
            else
            {
                Destroy(this);
            }
        }




    }

    private void Update()
    {
        if (PlayerPrefs.GetInt("adblock") == 0 && PlayerPrefs.GetInt("block") == 1)
        {

            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                // Keeps the displayed ad so OnDestroy can release it after the field is reused for
                // the next load.
                shown = interstitial;
                interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");

                AdRequest request = new AdRequest.Builder().Build();
                interstitial.LoadAd(request);
                // If the ad is not loaded yet, "block" stays 1 and this check repeats each frame
                // until it is.
                PlayerPrefs.SetInt("block", 0);
            }
        }
    }



    public void showads()
    {
    }

    void OnDestroy()
    {
        shown?.Destroy();
        interstitial?.Destroy();
    }


}
