/*
 * Runs a first-play tutorial that watches the tool's vertical scale and shows "Hold to get ready"
 * below 2.6 and "Release to swing" at 2.6 or more. It counts releases made at that size and
 * retires itself after three of them, bumping a saved counter so it stops appearing after three
 * completed runs. It reads game-over state from LevelManager and does nothing while the start UI
 * object still exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LearnManager : MonoBehaviour
{
    /// <summary>
    /// True while the "Hold" hint is the current text and false once the "Release" hint has been
    /// shown.
    /// </summary>
    private bool IsHoldHint;


    /// <summary>
    /// Counts mouse releases made while the tool scale is at least 2.6; reaching 3 ends the
    /// tutorial.
    /// </summary>
    int releaseCount;

    [SerializeField]
    private Transform m_ToolTransform;
    [SerializeField]
    GameObject m_StartUIObject;
    [SerializeField]
    Text m_TEXTUI;

    private void Awake()
    {
        // The saved counter goes up once per finished tutorial, so from the third run on the
        // component removes itself before any hint shows.
        if (PlayerPrefs.GetInt("FirstLearnIndex", 0) >= 3)
        {
            Destroy(this);
        }
    }
    private void Update()
    {
        // Nothing happens while the start UI object is present, so hints only begin after it is
        // destroyed.
        if(m_StartUIObject)
        {
            return;
        }
        // A game over hides the hint and removes the component without adding to the saved
        // counter.
        if (LevelManager.Instance.m_IsGameOver)
        {
            m_TEXTUI.gameObject.SetActive(false);

            Destroy(this);
            return;
        }

        if (releaseCount >= 3)
        {
            m_TEXTUI.gameObject.SetActive(false);

            // Adds one to the saved count of completed tutorials, which Awake checks against 3.
            PlayerPrefs.SetInt("FirstLearnIndex", PlayerPrefs.GetInt("FirstLearnIndex", 0)+1);
            Destroy(this);
            return;
        }

        // IsHoldHint flips only when the 2.6 scale threshold is crossed, so each hint text is set
        // once per crossing rather than every frame.
        if (!IsHoldHint)
        {
            if (m_ToolTransform.localScale.y < 2.6f)
            {
                IsHoldHint = true;
                m_TEXTUI.gameObject.SetActive(true);

                m_TEXTUI.text = "Hold to get ready";
            }
        }
        else if (IsHoldHint)
        {
            if (m_ToolTransform.localScale.y >= 2.6f)
            {
                IsHoldHint = false;
                m_TEXTUI.gameObject.SetActive(true);
                m_TEXTUI.text = "Release to swing";
            }
        }

        // 如果是鼠标抬起
        if (Input.GetMouseButtonUp(0))
        {
            // Only a release made at 2.6 or more counts, so letting go too early does not advance
            // the tutorial.
            if (m_ToolTransform.localScale.y >= 2.6f)
            {
                m_TEXTUI.gameObject.SetActive(false);
                releaseCount++;
            }
        }
    }

    /// <summary>
    /// Forces the hold hint visible, whatever the current scale.
    /// </summary>
    public void OnPlayerModelDown()
    {
        m_TEXTUI.gameObject.SetActive(true);
        m_TEXTUI.text = "Hold to get ready";
    }
}
