using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (!adsRemoved())
        {
            Advertisement.Banner.Show();
        }
    }

    bool adsRemoved()
    {
        return PlayerPrefs.GetInt("ADSREMOVED", 0) == 1;
    }

    public void showInterstitialWithoutDelay()
    {
        if (!adsRemoved())
        {
            Advertisement.Show();
        }
    }

    public void HideBanner()
    {
        Advertisement.Banner.Hide();
    }
}
