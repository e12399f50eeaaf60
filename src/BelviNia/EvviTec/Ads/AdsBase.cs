using UnityEngine;

namespace BelviNia.EvviTec.Ads
{
    /// <summary>
    /// Base of the ad adapters that the SDK loads; jo is the adapter's Java side.
    /// </summary>
    public abstract class AdsBase
    {
        protected AndroidJavaObject jo;

        public abstract void Init(string[] key);
    }
}
