using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
public class banner : MonoBehaviour
{
    public GameObject load;


    private BannerView bannerView;
    void Start()
    {
        // The loading overlay stays hidden until a level is chosen.
        load.SetActive(false);
        RequestBanner();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void aqleveli()
    {
        // LoadScene switches scenes only after this frame, so the overlay shows until the new
        // scene replaces it.
        SceneManager.LoadScene("Main");
        load.SetActive(true);
    }
    public void RequestBanner()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        // MobileAds is initialised here as well as in Ads, since this banner runs on its own.
        MobileAds.Initialize(appId);

        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }
}
