// Stand-in for Unity's Standard Assets camera and image-effect scripts (UnityStandardAssets) and
// MobileColorGrading: they hold their settings; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public float m_MoveSpeed = 3f;
        [SerializeField] private Transform m_Target;

        /// <summary>While enabled, moves toward the target at m_MoveSpeed.</summary>
        void Update()
        {
            if (m_Target != null) transform.position = Vector3.LerpUnclamped(transform.position, m_Target.position, System.Math.Min(1f, m_MoveSpeed * Time.deltaTime));
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour { public float saturation = 1f; }
    public class Blur : MonoBehaviour { }
}

public class MobileColorGrading : MonoBehaviour { }
