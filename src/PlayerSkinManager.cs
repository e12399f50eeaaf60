/*
 * Drives a skin-selection panel whose content row slides horizontally in fixed steps.
 * m_CurrentTransformX holds the target x, starting at minus one step per saved skin index. The
 * arrow buttons move it one step and Update eases the content toward it. After the first 0.1 s the
 * panel hides itself, and each time it is enabled the arrow states are refreshed after 1 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkinManager : MonoBehaviour
{
    public static PlayerSkinManager Instance;

    [SerializeField]
    RectTransform m_ScrollContent;
    [SerializeField]
    Button[] m_ScrollMoveButtons;
    [SerializeField]
    Animator m_ThisAnimator;

    /// <summary>
    /// Width of one step. For example, 300 with a saved index of 2 gives a starting target of -600.
    /// </summary>
    [SerializeField]
    float m_CurrentTransformValue;
    /// <summary>
    /// Target x for the content's anchored position; 0 is the first item and more negative values
    /// lie further right.
    /// </summary>
    float m_CurrentTransformX;
    [SerializeField]
    float m_LerpTransformSpeed;
    [SerializeField]
    string m_SkinIndexPrefs;

    [Header("UI配置")]
    public string m_SkinButtonLockString;
    public string m_SkinButtonUnLockString;
    public string m_SkinButtonIsUsingString;

    private void Awake()
    {
        Instance = this;

        // Offsets the start so the saved skin is in view.
        m_CurrentTransformX -= m_CurrentTransformValue * PlayerPrefs.GetInt(m_SkinIndexPrefs,0);
    }

    private void Start()
    {
        // With at most one child there is nowhere to scroll, so both arrows are disabled.
        if (m_ScrollContent.transform.childCount <= 1)
        {
            m_ScrollMoveButtons[0].interactable = false;
            m_ScrollMoveButtons[1].interactable = false;
        }

        Invoke("INVOKE_Active", 0.1f);
    }


    void INVOKE_Active()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        Invoke("INVOKE_OnEnable", 1f);
    }

    void INVOKE_OnEnable()
    {
        UpdateMoveButtonsInteractable();
    }

    private void Update()
    {
        // Each frame closes a fraction of speed times deltaTime of the remaining distance. Because
        // the lerp is unclamped, a fraction above 1 overshoots the target.
        m_ScrollContent.anchoredPosition = Vector2.LerpUnclamped(m_ScrollContent.anchoredPosition, new Vector2(m_CurrentTransformX, m_ScrollContent.anchoredPosition.y), m_LerpTransformSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 当左移动按钮摁下的方法
    /// </summary>
    public void OnLeftMoveButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);
        m_CurrentTransformX += m_CurrentTransformValue;
        UpdateMoveButtonsInteractable();
    }

    /// <summary>
    /// 当右移动按钮摁下的方法
    /// </summary>
    public void OnRightMoveButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);
        m_CurrentTransformX -= m_CurrentTransformValue;
        UpdateMoveButtonsInteractable();
    }

    /// <summary>
    /// 更新两遍移动按钮是否可以交互的方法
    /// </summary>
    private void UpdateMoveButtonsInteractable()
    {
        // Both arrows are enabled first, then each is disabled at its end. Left is disabled at x
        // of 0 or more. Right is disabled once the distance reaches the content width.
        m_ScrollMoveButtons[0].interactable = true;
        m_ScrollMoveButtons[1].interactable = true;
        if (m_CurrentTransformX >= 0)
        {
            m_ScrollMoveButtons[0].interactable = false;
        }
        if (Mathf.Abs(m_CurrentTransformX) >= m_ScrollContent.sizeDelta.x)
        {
            m_ScrollMoveButtons[1].interactable = false;
        }
    }

    /// <summary>
    /// 摁下“x”按钮的方法
    /// </summary>
    public void OnClosePanelButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);

        // Only starts the closing animation; HideSkinPanelObject does the actual deactivation.
        m_ThisAnimator.Play("CanvasGroupDisable");
    }

    public void HideSkinPanelObject()
    {
        gameObject.SetActive(false);
    }
}
