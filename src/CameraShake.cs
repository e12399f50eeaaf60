using UnityEngine;

public class CameraShake : MonoBehaviour
{
	[SerializeField]
    private Transform camTransform;

	public float shakeAmount = 0.7f;

    private Vector3 originalPos;

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
    }

    public void ShowTime(float _LifeTime = 3)
    {
        // Update runs only while the component is enabled; INVOKE_HideScript disables it after
        // _LifeTime seconds.
        enabled = true;
        Invoke("INVOKE_HideScript",_LifeTime);
    }

    void INVOKE_HideScript()
    {
        enabled = false;
        camTransform.localPosition = originalPos;
    }
}
