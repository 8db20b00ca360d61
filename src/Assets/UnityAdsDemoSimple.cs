/*
 * Initializes Unity Ads, shows an ad offer at most once per calendar day and plays an ad when its
 * button is pressed. The date of the last ad shown is kept in PlayerPrefs under Yesterday. Start
 * compares that date with today to decide whether the offer is due, and Update opens the slider
 * once when it is. ShowAdsButton stores today before showing the ad, so the offer stays hidden
 * until the date changes.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class UnityAdsDemoSimple : MonoBehaviour {
    public AdsSliderControl sliderControl; 


    public string gameId;
    public bool testMode;
    private float BuyukReklam;

    private string today;
    private string yesterday;

    private bool ShowAdsToday=false;

    public GameObject AdsGameObject;
    IEnumerator Start()
    {
        if (PlayerPrefs.HasKey("Yesterday"))
        {

        }
        else { 
            // On first run this placeholder is stored, and it never equals a date string, so the
            // offer is shown.
            PlayerPrefs.SetString("Yesterday", "NotToday");
        }

        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(this); 
        Advertisement.Initialize(gameId, testMode);
        // The comparison is a plain string match against the stored value, so it depends on
        // DateTime.ToString producing the same format on every run.
        today = System.DateTime.Today.ToString();

        //Reklam her gün 1 kere gösterilir
        if (PlayerPrefs.GetString("Yesterday")==null)
        {
            AdsGameObject.SetActive(true);
            ShowAdsToday = true;
        }
        else if (PlayerPrefs.GetString("Yesterday") != today)
        {
            AdsGameObject.SetActive(true);
            ShowAdsToday = true;
        }
        else
        {
            AdsGameObject.SetActive(false);
            ShowAdsToday = false;
        }
        
      
        
        Debug.Log(today); 
        // These loops only wait and log; Start ends without showing an ad itself.
        do
        {
           yield return null;
        } while (!Advertisement.isInitialized);

        Debug.Log("Unity Ads has finished initializing. Waiting for ads to be ready...");

        do
        {
           yield return null;
        } while (!Advertisement.isReady());

        Debug.Log("Ads are available and ready. Showing ad now...");
        
    }
    void Update()
    {
        if (ShowAdsToday)
        {
            // ShowAdsToday is cleared right after the call, so the slider opens at most once per
            // run.
            sliderControl.OpenStop();
            ShowAdsToday = false;
            Debug.Log("Slider Open");
        }
        else
        {

        }
        
       
    }
    void CloseAds() {
        PlayerPrefs.SetFloat("BuyukReklam", 0);
    }
    public void ShowAdsButton() {
       
        if (Advertisement.isReady())
        {
            PlayerPrefs.SetString("Yesterday", today);
            Advertisement.Show();
            CloseAds();
            Advertisement.Initialize(gameId, testMode);
            ShowAdsToday = false;
            AdsGameObject.SetActive(false);
        }
    }
    
}
