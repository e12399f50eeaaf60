using UnityEngine;
using UnityEngine.UI;

public class AnnounceBox : MonoBehaviour
{
    public static AnnounceBox Instance;

    [SerializeField]
    private Text m_Text;

    [SerializeField]
    private float m_ShowTime = 2f;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the text; a new message restarts the time before it hides.
    /// </summary>
    public void Show(string _text)
    {
        m_Text.text = _text;
        m_Text.gameObject.SetActive(true);
        CancelInvoke("INVOKE_Hide");
        Invoke("INVOKE_Hide", m_ShowTime);
    }

    void INVOKE_Hide()
    {
        m_Text.gameObject.SetActive(false);
    }
}
