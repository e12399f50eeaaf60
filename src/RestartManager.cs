/*
 * Fills in and shows the end-of-run panel. It writes the current score and the saved best, adjusts
 * the ad and video elements for the current SDK state, and fades in the rate panel when
 * GameAddSet.IsGame() allows it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RestartManager : MonoBehaviour 
{
    [SerializeField]
    Text m_ScoreText;

    [SerializeField]
    Text m_MaxScoreText;

    [SerializeField]
    GameObject m_RatePanel;

    [SerializeField]
    GameObject m_Video;

    [SerializeField]
    GameObject m_Restart;



    /// <summary>
    /// 显示重新开始面板
    /// </summary>
    public void ShowRestartPanel()
    {
        m_ScoreText.text = ScoreManager.Instance.GetScore().ToString();

        // -1 marks that no high score has been saved and selects the "GO GO!" text.
        int _highScore = PlayerPrefs.GetInt("HighScore", -1);

        if(_highScore == -1)
        {
            m_MaxScoreText.text = "GO GO!";
        }
        else
        {
            m_MaxScoreText.text = "BEST: " + _highScore;
        }
        
        gameObject.SetActive(true);

        // Ad states swap the banner for an interstitial. None and Pay hide the video button and
        // move Restart to (0, -100, 0). Test matches no case and leaves the panel as it is.
        switch (GameAddSet.sdkState)
        {
            case GameSDKState.Ads:
            case GameSDKState.PayAndAds:
                TJAds.RemoveBanner(new TJAds.Param());
                TJAds.ShowNormal(new TJAds.Param());
                break;
            case GameSDKState.None:
            case GameSDKState.Pay:
                m_Video.SetActive(false);
                m_Restart.transform.localPosition = new Vector3(0f, -100f, 0f);
                break;
        }

        if (GameAddSet.IsGame())
        {
            var canvas = m_RatePanel.GetComponent<CanvasGroup>();
            // Any running fade is killed before alpha is reset to 0. SetUpdate(true) lets the 0.2
            // s fade run independent of Time.timeScale.
            canvas.DOKill();
            canvas.alpha = 0f;
            m_RatePanel.SetActive(true);
            canvas
                .DOFade(1f, 0.2f)
                .SetUpdate(true)
                .SetEase(Ease.Linear);
        }
    }
}
