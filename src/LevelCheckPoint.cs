/*
 * Trigger that saves the player's progress in PlayerPrefs as a checkpoint. When its index reaches
 * the number of checkpoint children, it instead clears the saved checkpoint and ends the level
 * with OnGameOver(true).
 */
using UnityEngine;
using DG.Tweening;

public class LevelCheckPoint : MonoBehaviour
{
    [SerializeField]
    private int m_CurrentCheckPointIndex;

    [SerializeField]
    private TextMesh m_ChildTextMesh;

    void Start()
    {
    }

	void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag != "Player") return;

        //在相同检查点位置不触发。
        if (PlayerPrefsX.GetVector3("CheckPointPosition") == transform.position) return;

        // With 5 children, checkpoints 0 to 4 save progress and index 5 or higher is the finish.
        if (m_CurrentCheckPointIndex >= LevelManager.Instance.m_LevelModeCheckPointTransform.childCount)
        {
            AnnounceBox.Instance.Show("Awesome!");
            PlayerPrefs.SetInt("CurrentCheckPointIndex",0);
            // Once the keys are deleted, GetVector3 returns Vector3.zero, so the same-position
            // check above no longer matches this finish.
            PlayerPrefs.DeleteKey("CheckPointPosition");
            PlayerPrefs.DeleteKey("CheckPointAngle");
            LevelManager.Instance.OnGameOver(true);
            return;
        }
        LevelManager.Instance.m_LevelModeScoreSliderUI.value = m_CurrentCheckPointIndex;
        PlayerPrefs.SetInt("CurrentCheckPointIndex", m_CurrentCheckPointIndex);
        // Position and angle are stored as three-float arrays through PlayerPrefsX, and the
        // position is what the same-checkpoint check compares.
        PlayerPrefsX.SetVector3("CheckPointPosition", transform.position);
        PlayerPrefsX.SetVector3("CheckPointAngle", transform.eulerAngles);
        AnnounceBox.Instance.Show("Check point!");
    }
}
