/*
 * UI button handlers that each play click clip 0 from AssetManager and then open one of four
 * panels by activating it. The gift panel also fades in from transparent over 0.2 s.
 */
using UnityEngine;
using DG.Tweening;

public class CanvasManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_SkinPanelUI;

    [SerializeField]
    private GameObject m_ToolSkinPanelUI;

    [SerializeField]
    private GameObject m_SettingPanelUI;

    [SerializeField]
    private GameObject m_GiftPanelUI;

    public void PlayUIClickAudio()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0]);
    }

    public void OnSkinPanelButtonDown()
    {
        PlayUIClickAudio();
        m_SkinPanelUI.SetActive(true);
    }

    public void OnToolSkinPanelButtonDown()
    {
        PlayUIClickAudio();
        m_ToolSkinPanelUI.SetActive(true);
    }

    public void OnSettingPanelButtonDown()
    {
        PlayUIClickAudio();
        m_SettingPanelUI.SetActive(true);
    }

    public void OnGiftPanelButtonDown()
    {
        PlayUIClickAudio();
        var t = m_GiftPanelUI.GetComponent<CanvasGroup>();
        // DOKill stops a fade still running from an earlier press, so resetting alpha to 0 and
        // starting a new fade is not fought by an old tween.
        t.DOKill();
        t.alpha = 0.0f;
        m_GiftPanelUI.SetActive(true);
        // SetUpdate(true) runs the tween on unscaled time, so the fade still plays while
        // Time.timeScale is 0.
        t.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
    }
}
