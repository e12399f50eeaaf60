/*
 * Shows a play-again countdown. A linear fill from 0 to 1 over m_LoadTime starts each time the
 * object is enabled, and when it finishes the player is sent to the restart panel through
 * LevelManager. The play-again button can instead show a reward video, or skip it when ads are
 * off, and restores the player through LevelManager.PlayAgain. In every path the tween is killed
 * and the object hidden first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayAgainManager : MonoBehaviour
{
    [SerializeField]
    Image m_LoadImage;
    [SerializeField]
    float m_LoadTime;

    /// <summary>
    /// Tween created in OnEnable; the kill calls refer to this field.
    /// </summary>
    Tweener _tween;

    private void OnEnable()
    {
        float _value = 0f;

        // The getter returns the captured 0, so the fill always starts empty; the setter writes
        // into the image's fillAmount.
        _tween = DOTween.To(() => _value, x => m_LoadImage.fillAmount = x, 1f, m_LoadTime);
        _tween.SetEase(Ease.Linear);
        _tween.OnComplete(RestartLevel);
    }

    /// <summary>
    /// 重新开始关卡方法
    /// </summary>
    public void RestartLevel()
    {
        _tween.Kill(false);
        gameObject.SetActive(false);
        // LevelManager.ShowRestartPanel calls OnCoun here again, so the kill and hide run twice on
        // this path.
        LevelManager.Instance.ShowRestartPanel();
    }

    public void OnCoun()
    {
        _tween.Kill(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 播放广告以“再玩一次”
    /// </summary>
    public void OnPlayAgainButtonDown()
    {

        // In ad states only the reward callback grants the retry; no reward or no ad falls back to
        // the restart panel with a toast. None, Pay and Test retry at once.
        switch (GameAddSet.sdkState)
        {
            case GameSDKState.Ads:
            case GameSDKState.PayAndAds:
                TJAds.Param _Param_AddReward = new TJAds.Param();
                _Param_AddReward.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                {
                    _tween.Kill(false);
                    gameObject.SetActive(false);
                    LevelManager.Instance.PlayAgain();

                });
                _Param_AddReward.cbi.Add(TJ.DevKit.EventType.不发奖励, () =>
                {
                    RestartLevel();
                    GameAddSet.Instance.ToastText("No ads available!");
                });
                _Param_AddReward.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                {
                    RestartLevel();
                    GameAddSet.Instance.ToastText("No ads available!");
                });
                TJAds.ShowReward(_Param_AddReward);
                break;
            case GameSDKState.None:
            case GameSDKState.Pay:
            case GameSDKState.Test:
                _tween.Kill(false);
                gameObject.SetActive(false);
                LevelManager.Instance.PlayAgain();
                break;
        }
    }
}
