using UnityEngine;
using UnityStandardAssets.Cameras;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    public PlayerToolController PlayerToolController;
    public Transform PlayerHandTransform;
    public Transform PlayerModelTransform;
    public Transform PlayerChildTransform;

    // 是否摇晃
    public bool m_IsShake;
    // 是否正在挥动工具
    public bool m_IsRotateTool;

    [SerializeField]
    private LayerMask m_TerrainLayer;
    [SerializeField]
    private float m_RotateToolTime = 0.2f;
    [SerializeField]
    private float m_RotateToolSpeed = 20f;
    [SerializeField]
    private float m_ShakeAngle = 3f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Level mode resumes at the saved checkpoint, as LevelCheckPoint promises.
        if (LevelManager.Instance.m_LevelMode && PlayerPrefs.HasKey("CheckPointPosition"))
        {
            transform.position = PlayerPrefsX.GetVector3("CheckPointPosition");
            transform.eulerAngles = PlayerPrefsX.GetVector3("CheckPointAngle");
        }
        LevelManager.Instance.m_LastPlayerPosition = transform.position;
        LevelManager.Instance.m_LastPlayerAngles = transform.eulerAngles;
    }

    void Update()
    {
        // 待机时发抖
        if (m_IsShake)
        {
            transform.eulerAngles = LevelManager.Instance.m_DefaultShakeAngles + new Vector3(0, 0, Random.Range(-m_ShakeAngle, m_ShakeAngle));
        }
        // 挥动工具：手从准备角度转回
        if (m_IsRotateTool)
        {
            PlayerHandTransform.localEulerAngles = Vector3.LerpUnclamped(PlayerHandTransform.localEulerAngles, Vector3.zero, m_RotateToolSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// 松开屏幕：挥动工具，挥完后沿工具方向检测地形
    /// </summary>
    public void StartPlayerToolFunction()
    {
        if (LevelManager.Instance.m_IsWait || LevelManager.Instance.m_IsGameOver) return;
        m_IsRotateTool = true;
        Invoke("INVOKE_ToolRay", m_RotateToolTime);
    }

    void INVOKE_ToolRay()
    {
        m_IsRotateTool = false;
        PlayerHandTransform.localEulerAngles = Vector3.zero;

        // The ray runs along the tool, as long as the tool is.
        Transform tool = PlayerToolController.transform;
        float angle = tool.eulerAngles.z * Mathf.Deg2Rad;
        RaycastHit2D hit = Physics2D.Raycast(tool.position, new Vector2(-Mathf.Sin(angle), Mathf.Cos(angle)), tool.localScale.y, m_TerrainLayer);
        if (!hit)
        {
            KillPlayer(true);
            return;
        }

        PlayerToolController.currentToolRayPoint = hit.point;
        MoveTo(hit.point);
        ScoreManager.Instance.NewScore(1);
        PlayerToolController.gameObject.SetActive(false);
        LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = true;

        // Climbing back above the entry height leaves the hidden level.
        if (HiddenLevelManager.Instance.m_PlayerInHidden && transform.position.y > HiddenLevelManager.Instance.m_LastPositionY)
        {
            HiddenLevelManager.Instance.StopHiddenLevel();
            HiddenLevelManager.Instance.m_PlayerInHidden = false;
        }
    }

    void MoveTo(Vector3 _position)
    {
        transform.position = _position;
        LevelManager.Instance.m_LastPlayerPosition = transform.position;
        LevelManager.Instance.m_LastPlayerAngles = transform.eulerAngles;
    }

    /// <summary>
    /// 玩家死亡：一条命只死一次。第一次死亡弹出再玩一次倒计时，之后游戏结束
    /// </summary>
    public void KillPlayer(bool _needRestart)
    {
        if (LevelManager.Instance.m_IsWait || LevelManager.Instance.m_IsGameOver) return;

        // Cleared by LevelManager.INVOKE_PlayAgain.
        LevelManager.Instance.m_IsWait = true;
        m_IsRotateTool = false;
        CancelInvoke("INVOKE_ToolRay");
        LevelManager.Instance.m_OperationDown = false;
        LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = false;

        // The body falls until PlayAgain removes this Rigidbody2D and enables the camera again.
        gameObject.AddComponent<Rigidbody2D>();
        LevelManager.Instance.m_MainCamera.GetComponent<AutoCam>().enabled = false;

        // The setting GameSettingManager stores: 0 is on.
        if (PlayerPrefs.GetInt("GameVibrateFlag", 0) == 0)
        {
            Handheld.Vibrate();
        }

        if (LevelManager.Instance.m_IsFirstGameOver)
        {
            LevelManager.Instance.m_IsFirstGameOver = false;
            LevelManager.Instance.m_FirstGameOverUIObject.SetActive(true);
        }
        else
        {
            LevelManager.Instance.OnGameOver(_needRestart);
        }
    }

    public void OnModelColliderEnter2D(Collision2D col, bool _IsEnemy, bool _IsTerrain)
    {
        if (_IsEnemy)
        {
            GlobalManager.InstanceParticles(AssetManager.Instance.m_ParticleObjects[0], col.transform.position);
        }
        if (_IsTerrain)
        {
            GlobalManager.InstanceParticles(AssetManager.Instance.m_ParticleObjects[1], col.transform.position);
        }
    }

    /// <summary>
    /// 掉进隐藏关卡：从玩家向下检测地形并落在那里
    /// </summary>
    public void UpdateRaycastHiddenTerrainPosition()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, Mathf.Infinity, m_TerrainLayer);
        if (!hit)
        {
            KillPlayer(true);
            return;
        }
        MoveTo(hit.point);
    }
}
