// Stand-in for the ad SDK (TJSDKBase, TJAds, TJ.DevKit) and the Reyun analytics SDK
// (BelviNia.EvviTec.Analyze): no ad network or analytics server here, so calls are logged and a
// rewarded ad answers that there is no ad.
using System;
using System.Collections.Generic;
using UnityEngine;
using BelviNia.EvviTec.Ads;

public class TJSDKBase : MonoBehaviour
{
    static TJSDKBase instance;
    bool m_IsSetup;

    /// <summary>Made on first use, on an object of its own kept across loads.</summary>
    public static TJSDKBase Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("TJSDK");
                instance = go.AddComponent<TJSDKBase>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    /// <summary>Once a run: loads the ad adapter.</summary>
    public void Setup()
    {
        if (m_IsSetup) return;
        m_IsSetup = true;
        new WuganAds().Init(new string[0]);
    }

    public void QuitGame() => Application.Quit();
}

public static class TJAds
{
    public class Param
    {
        public Dictionary<TJ.DevKit.EventType, Action> cbi = new Dictionary<TJ.DevKit.EventType, Action>();
    }

    /// <summary>What every rewarded ad answers; no ad network here, so only a test sets another.</summary>
    public static TJ.DevKit.EventType RewardAnswer = TJ.DevKit.EventType.没有广告;

    public static void ShowReward(Param param)
    {
        Debug.Log("TJAds.ShowReward: " + RewardAnswer);
        param.cbi[RewardAnswer]();
    }

    public static void ShowNormal(Param param) => Debug.Log("TJAds.ShowNormal");
    public static void ShowBanner(Param param) => Debug.Log("TJAds.ShowBanner");
    public static void RemoveBanner(Param param) => Debug.Log("TJAds.RemoveBanner");
}

namespace TJ.DevKit
{
    public enum EventType { 发放奖励, 不发奖励, 没有广告 }

    public static class TJDK
    {
        public static GameObject GO => TJSDKBase.Instance.gameObject;
    }
}

namespace BelviNia.EvviTec.Analyze
{
    public class AnalyzeReyun
    {
        string appKey;

        public void Init(string[] key) { appKey = key[0]; Log("Init " + string.Join(", ", key)); }
        public void Register() => Log("Register");
        public void Login() => Log("Login");
        public void Event(string name, Dictionary<string, string> data) => Log("Event " + name);
        void Log(string what) => Debug.Log("Reyun[" + appKey + "] " + what);
    }
}
