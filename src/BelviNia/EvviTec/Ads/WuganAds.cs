/*
 * Drives an Android Java ad object and a Reyun analytics instance: initializes the object once,
 * reinitializes it after thirty minutes via a coroutine, and logs both steps as events.
 */
using UnityEngine;
using System.Collections;

using Newtonsoft.Json;
using System.Collections.Generic;
using BelviNia.EvviTec.Analyze;

namespace BelviNia.EvviTec.Ads
{
    public class WuganAds : AdsBase
    {
        private AnalyzeReyun reyun;

        public WuganAds()
        {
        }

        public override void Init(string[] key)
        {
            // Once jo exists, later Init calls do nothing.
            if (jo == null)
            {
                jo = new AndroidJavaObject("com.wugan.Main");

                jo.Call("init");
                // The coroutine pauses at its first yield, so reyun is assigned below before it
                // resumes.
                TJSDKBase.Instance.StartCoroutine(WaitForCheck());

                reyun = new AnalyzeReyun();
                string appKey = string.Empty;
                try
                {
                    appKey = jo.Call<string>("getReyunKey");
                }
                catch
                {
                    // If the Java call throws, a fixed key is used so analytics still initialize.
                    appKey = "YOUR_REYUN_APP_KEY";
                }
                finally
                {
                    reyun.Init(new string[] { appKey, "oppo" });
                }

                reyun.Register();
                reyun.Login();
                reyun.Event("Wugan Init", null);
            }
        }

        private IEnumerator WaitForCheck()
        {
            // 30 * 60 = 1800 seconds.
            yield return new WaitForSeconds(30 * 60);
            jo.Call("init");
            reyun.Event("Wugan Reinit", null);
        }
    }
}
