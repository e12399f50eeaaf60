/*
 * Coordinates a level as a scene-wide singleton. Pressing the operation panel stops the idle shake
 * and resets the tool, and Update then grows and shrinks the tool between its limits while the
 * press lasts. Releasing hands control to PlayerController and schedules the shake again.
 * OnGameOver, ShowRestartPanel, RestartGame and PlayAgain run the end-of-run flow together with
 * RestartManager and PlayAgainManager. Reward-video jewels and looping bird audio are also handled
 * here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Cameras;



public class LevelManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake and used by other components to read game-over state and to call the
    /// restart and play-again methods.
    /// </summary>
    public static LevelManager Instance;

    // 是闯关模式
    public bool m_LevelMode;
    // 是否摁着屏幕
    public bool m_OperationDown;
    // 是否第一次死亡
    public bool m_IsFirstGameOver = true;
    // 是否死亡
    public bool m_IsGameOver;
    // 是否开始天空和视角放大
    public bool m_IsSkyRotate;

    /// <summary>
    /// Added to Time.deltaTime to give the per-frame scale step while the panel is held.
    /// </summary>
    [SerializeField]
    float m_DragAddValue;
    /// <summary>
    /// Delay in seconds after Start, or after each release, before the idle shake begins.
    /// </summary>
    [SerializeField]
    float m_PlayerShakeTime;
    [SerializeField]
    Vector3 m_PlayerReadyHandAngles;

    [SerializeField]
    ColorCorrectionCurves m_CameraColorScript;
    [SerializeField]
    MobileColorGrading m_CameraMobileColorScript;


    public Camera m_MainCamera;
    public CameraShake m_MainCameraShake;
    /// <summary>
    /// Player angles captured when the shake starts; Vector3.zero means there is nothing to restore
    /// on the next press.
    /// </summary>
    public Vector3 m_DefaultShakeAngles;

    public Animator m_WarningPanelAnimator;
    [SerializeField]
    GameObject m_RestartBackgroundObject;
    [SerializeField]
    Animator m_IceBackGroundAnimator;
    [SerializeField]
    RestartManager m_RestartManager;
    [SerializeField]
    PlayAgainManager m_PlayAgainManager;
    public GameObject m_FirstGameOverUIObject;

    public CanvasGroup m_OperationCanvasGroup;
    public GameObject m_HiddenBackgroundUIObject;

    public Blur m_CameraBlurScript;

    [Header("关卡模式")]
    public Slider m_LevelModeScoreSliderUI;
    [SerializeField]
    GameObject m_NormalModeScoreTextUI;
    public Transform m_LevelModeCheckPointTransform;

    /// <summary>
    /// While true, presses on the operation panel are ignored; INVOKE_PlayAgain clears it.
    /// </summary>
    public bool m_IsWait;


    /// <summary>
    /// PlayAgain moves the player back to this position and these angles.
    /// </summary>
    public Vector3 m_LastPlayerPosition;
    public Vector3 m_LastPlayerAngles;


    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The bird sound first plays after 10 s and then reschedules itself.
        Invoke("INVOKE_PlayBirdAudio", 10f);

        Invoke("UpdatePlayerShake", m_PlayerShakeTime);


        // In level mode the slider spans one step per checkpoint child and starts at the saved
        // checkpoint index, replacing the normal score text.
        if (m_LevelMode)
        {
            m_LevelModeScoreSliderUI.maxValue = m_LevelModeCheckPointTransform.childCount;
            m_LevelModeScoreSliderUI.value = PlayerPrefs.GetInt("CurrentCheckPointIndex", 0);
            m_LevelModeScoreSliderUI.gameObject.SetActive(true);

            m_NormalModeScoreTextUI.SetActive(false);
        }
    }

    private void INVOKE_PlayBirdAudio()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[7], 0.7f);
        // Float overload of Random.Range, so the next call comes after a random 8 to 15 s.
        Invoke("INVOKE_PlayBirdAudio", Random.Range(8, 15f));
    }

    /// <summary>
    /// While the panel is held, every axis of the tool's scale moves by deltaTime plus
    /// m_DragAddValue each frame. For example, 0.02 + 0.03 gives 0.05. The mode flips to shrinking
    /// at m_MaxLocalScale and back to growing at m_MinLocalScale, so the tool ping-pongs between
    /// the two limits until release. After game over, saturation closes a deltaTime fraction of its
    /// distance to 0 each frame, so the camera gradually fades to grey.
    /// </summary>
    void Update()
    {

        //摁在屏幕上面的时候
        if (m_OperationDown)
        {
            // 计算工具大小
            float _scaleStep = Time.deltaTime + m_DragAddValue;

            // 如果工具的大小超过设置的最大值时候
            if (PlayerController.Instance.PlayerToolController.transform.localScale.y >= PlayerController.Instance.PlayerToolController.m_MaxLocalScale)
            {
                // 切换工具的大小模式为收缩模式
                PlayerController.Instance.PlayerToolController.m_ToolScaleMode = true;
            }
            else if (PlayerController.Instance.PlayerToolController.transform.localScale.y <= PlayerController.Instance.PlayerToolController.m_MinLocalScale)
            {
                // 如果缩小低于工具最小的大小时候，切换工具大小模式到放大
                PlayerController.Instance.PlayerToolController.m_ToolScaleMode = false;
            }

            // The direction is read after the bound checks, so it reverses on the same frame a
            // limit is reached.
            if (!PlayerController.Instance.PlayerToolController.m_ToolScaleMode)
            {
                // 放大工具的大小
                PlayerController.Instance.PlayerToolController.transform.localScale += new Vector3(_scaleStep, _scaleStep, _scaleStep);
            }
            else if (PlayerController.Instance.PlayerToolController.m_ToolScaleMode)
            {
                // 缩小工具的大小
                PlayerController.Instance.PlayerToolController.transform.localScale -= new Vector3(_scaleStep, _scaleStep, _scaleStep);
            }
        }

        // 如果游戏结束
        if (m_IsGameOver)
        {
            // 渐变摄像机的颜色饱和度去黑色和白色
            m_CameraColorScript.saturation = Mathf.Lerp(m_CameraColorScript.saturation,0f,1f * Time.deltaTime);
        }
    }


    #region [GameOver]
    /// <summary>
    /// 游戏结束方法
    /// </summary>
    public void OnGameOver(bool _needRestart = true)
    {
        // Setting m_IsGameOver makes OnOperationPanelDown ignore input, starts the desaturation in
        // Update and makes LearnManager remove itself. Panel raycasts are turned off and mobile
        // grading is disabled.
        Instance.m_FirstGameOverUIObject.SetActive(false);
        m_IsGameOver = true;
        m_OperationCanvasGroup.blocksRaycasts = false;
        m_CameraMobileColorScript.enabled = false;
        // With the default true the restart panel is shown; false skips it and goes straight to
        // the delayed scene reload.
        if (_needRestart)
        {
            // 弹出是否播放广告重新即可面板
            m_RestartManager.ShowRestartPanel();
        }
        else
        {
            RestartGame();
        }
    }

    /// <summary>
    /// 显示重新开始面板
    /// </summary>
    public void ShowRestartPanel()
    {
        // Stops the play-again countdown and hides it before the restart panel appears;
        // PlayAgainManager.RestartLevel calls this when its countdown ends.
        m_PlayAgainManager.OnCoun();
        m_RestartManager.ShowRestartPanel();
    }
    #endregion [GameOverEnd]


    /// <summary>
    /// 重新开始游戏方法
    /// </summary>
    public void RestartGame()
    {
        // The restart background is shown first and the reload waits 1.5 s, so the background
        // covers the scene switch.
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0],1f);
        m_RestartBackgroundObject.SetActive(true);
        Invoke("ReloadCurrentScene", 1.5f);
    }

    /// <summary>
    /// 重新加载当前场景的方法
    /// </summary>
    public void ReloadCurrentScene()
    {
        // The banner coroutine runs on the GameAddSet instance, and then the active scene is
        // reloaded by name.
        GameAddSet.Instance.StartCoroutine(GameAddSet.Instance.ShowBannerIE());
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// 观看视频获取钻石
    /// </summary>
    public void OnTJAPButtonDown()
    {
        // In ad states the 10 jewels are granted only from the reward callback, and the no-reward
        // and no-ad outcomes show a toast. None, Pay and Test grant them at once.
        switch (GameAddSet.sdkState)
        {
            case GameSDKState.Ads:
            case GameSDKState.PayAndAds:
                TJAds.Param _Param_AddReward = new TJAds.Param();
                _Param_AddReward.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                {
                    Debug.Log("广告");

                    GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);

                    JewelManager.Instance.AddJewel(10);
                });
                _Param_AddReward.cbi.Add(TJ.DevKit.EventType.不发奖励, () =>
                {
                    GameAddSet.Instance.ToastText("No ads available!");
                });
                _Param_AddReward.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                {
                    GameAddSet.Instance.ToastText("No ads available!");
                });
                TJAds.ShowReward(_Param_AddReward);
                break;
            case GameSDKState.None:
            case GameSDKState.Pay:
            case GameSDKState.Test:
                Debug.Log("广告");
                GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);
                JewelManager.Instance.AddJewel(10);
                break;
        }
    }

    /// <summary>
    /// 按着电脑屏幕方法
    /// </summary>
    public void OnOperationPanelDown()
    {
        if(m_IsGameOver)
        {
            return;
        }

        if(m_IsWait)
        {
            return;
        }

        // Stops the shake and the ice animation, restores the angles captured when shaking began,
        // then clears them so they are restored only once.
        PlayerController.Instance.m_IsShake = false;
        m_IceBackGroundAnimator.Play("IceBackgroundStop");
        if (m_DefaultShakeAngles != Vector3.zero)
        {
            PlayerController.Instance.transform.eulerAngles = m_DefaultShakeAngles;
            m_DefaultShakeAngles = Vector3.zero;
        }
        // Cancels a pending shake so it cannot start while the panel is held.
        CancelInvoke("UpdatePlayerShake");


        m_OperationCanvasGroup.blocksRaycasts = false;

        m_OperationDown = true;

        // Each press restarts the tool at its minimum scale, which is where Update's growth
        // begins, and puts the hand in its ready pose.
        PlayerController.Instance.PlayerToolController.transform.localScale = new Vector3(PlayerController.Instance.PlayerToolController.m_MinLocalScale, PlayerController.Instance.PlayerToolController.m_MinLocalScale, PlayerController.Instance.PlayerToolController.m_MinLocalScale);
        PlayerController.Instance.PlayerHandTransform.localEulerAngles = m_PlayerReadyHandAngles;
        PlayerController.Instance.PlayerToolController.gameObject.SetActive(true);
    }

    /// <summary>
    /// 松开电脑屏幕方法
    /// </summary>
    public void OnOperationPanelUp()
    {
        // Cancelling first keeps only one shake pending after repeated releases.
        CancelInvoke("UpdatePlayerShake");
        Invoke("UpdatePlayerShake", m_PlayerShakeTime);

        m_OperationDown = false;

        // Scaling stops here, and PlayerController works with the scale reached at release.
        PlayerController.Instance.StartPlayerToolFunction();
    }

    /// <summary>
    /// 再玩一次
    /// </summary>
    public void PlayAgain()
    {
        // Input stays blocked for 0.5 s until INVOKE_PlayAgain turns raycasts back on. The camera
        // follow, the rotations and the tool ray point are reset, and the player is returned to
        // the last saved position and angles.
        m_IsSkyRotate = false;
        m_OperationDown = false;
        m_OperationCanvasGroup.blocksRaycasts = false;

        Invoke("INVOKE_PlayAgain",0.5f);

        m_MainCamera.GetComponent<AutoCam>().enabled = true;
        PlayerController.Instance.PlayerModelTransform.localEulerAngles = Vector3.zero;
        PlayerController.Instance.PlayerChildTransform.localEulerAngles = Vector3.zero;
        PlayerController.Instance.m_IsRotateTool = false;

        PlayerController.Instance.PlayerHandTransform.localEulerAngles = Vector3.zero;
        PlayerController.Instance.PlayerToolController.currentToolRayPoint = Vector3.zero;

        // Removes the player's Rigidbody2D; Unity carries out the Destroy at the end of the frame.
        Destroy(PlayerController.Instance.GetComponent<Rigidbody2D>());

        // Storing the last angles as shake angles makes the next press restore them.
        m_DefaultShakeAngles = m_LastPlayerAngles;
        PlayerController.Instance.transform.position = m_LastPlayerPosition;
        PlayerController.Instance.transform.eulerAngles = m_LastPlayerAngles;
    }

    void INVOKE_PlayAgain()
    {
        m_IsWait = false;
        m_OperationCanvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// 开启玩家摇晃方法
    /// </summary>
    void UpdatePlayerShake()
    {
        // The current angles are captured before shaking starts so that OnOperationPanelDown can
        // restore them.
        m_DefaultShakeAngles = PlayerController.Instance.transform.eulerAngles;
        PlayerController.Instance.m_IsShake = true;
        m_IceBackGroundAnimator.Play("IceBackground");
    }
}
