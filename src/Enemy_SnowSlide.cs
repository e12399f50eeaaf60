/*
 * One-shot trigger. On the player's entry it shows the warning, and after m_WaitTime it activates
 * m_GameObjects, shakes the main camera for 3 s and hides the warning.
 */
using UnityEngine;

public class Enemy_SnowSlide : MonoBehaviour
{
    [SerializeField]
    private GameObject m_GameObjects;

    [SerializeField]
    private float m_LifeTime;

    [SerializeField]
    private float m_WaitTime;

    private bool IsUsed;

	void OnTriggerEnter2D(Collider2D other)
    {
        if (IsUsed) return;
		if (other.tag.Equals("Player"))
        {
            IsUsed = true;
            LevelManager.Instance.m_WarningPanelAnimator.Play("WarningPanel");
            // If m_LifeTime is not longer than m_WaitTime, the object is gone before the Invoke
            // fires and the slide never shows.
            Destroy(gameObject, m_LifeTime);
            Invoke("INVOKE_SnowSlideFunction", m_WaitTime);
        }
	}

    void INVOKE_SnowSlideFunction()
    {
        m_GameObjects.SetActive(true);
        LevelManager.Instance.m_MainCameraShake.ShowTime(3);
        LevelManager.Instance.m_WarningPanelAnimator.Play("WarningPanel_Hide");
    }
}
