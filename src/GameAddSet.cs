using System.Collections;
using UnityEngine;

public enum GameSDKState
{
    None,
    Pay,
    Ads,
    PayAndAds,
    Test
}

/// <summary>
/// The build's channel: which SDK parts run. Lives on the GlobalManager object, kept across loads.
/// </summary>
public class GameAddSet : MonoBehaviour
{
    public static GameAddSet Instance;

    public static GameSDKState sdkState;

    [SerializeField]
    private GameSDKState m_SDKState;

    void Awake()
    {
        // The first one stays; a reloaded scene's copy is destroyed with its GlobalManager.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void SetUp()
    {
        sdkState = m_SDKState;
        StartCoroutine(ShowBannerIE());
    }

    public IEnumerator ShowBannerIE()
    {
        yield return new WaitForSeconds(1f);
        if (sdkState == GameSDKState.Ads || sdkState == GameSDKState.PayAndAds)
        {
            TJAds.ShowBanner(new TJAds.Param());
        }
    }

    public void ToastText(string _text)
    {
        AnnounceBox.Instance.Show(_text);
    }

    public static bool IsGame()
    {
        return sdkState != GameSDKState.Test;
    }
}
