using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;

    [SerializeField]
    private Text m_ScoreText;

    private int m_Score;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Adds to this run's score; a score above "HighScore" (-1 when none) is saved as the best.
    /// </summary>
    public void NewScore(int _value)
    {
        m_Score += _value;
        m_ScoreText.text = m_Score.ToString();
        if (m_Score > PlayerPrefs.GetInt("HighScore", -1))
        {
            PlayerPrefs.SetInt("HighScore", m_Score);
        }
    }

    public int GetScore()
    {
        return m_Score;
    }
}
