/*
 * Shows the fire effect at random intervals between m_InvokeFireTime.x and .y seconds and hides it
 * m_InvokeHideTime later.
 */
using UnityEngine;

public class Enemy_FireBlock : MonoBehaviour
{
    [SerializeField]
    private Vector2 m_InvokeFireTime;
    [SerializeField]
    private float m_InvokeHideTime;
    [SerializeField]
    private GameObject m_FireEffect;

    void Start()
    {
        Invoke("INVOKE_ShotFire", Random.Range(m_InvokeFireTime.x, m_InvokeFireTime.y));
    }

    void INVOKE_ShotFire()
    {
        m_FireEffect.SetActive(true);
        Invoke("INVOKE_HideFireEffect", m_InvokeHideTime);
        // Reschedules itself, so the bursts repeat; each interval is counted from the start of the
        // previous burst.
        Invoke("INVOKE_ShotFire", Random.Range(m_InvokeFireTime.x,m_InvokeFireTime.y));
    }

    void INVOKE_HideFireEffect()
    {
        m_FireEffect.SetActive(false);
    }
}
