/*
 * While the player stands on the block, the warning panel plays. After m_StoneDownTime seconds a
 * stone prefab spawns m_StoneDownHeight above the player. Leaving before then cancels the drop and
 * hides the warning.
 */
using UnityEngine;

public class Enemy_DownWarningBlock : MonoBehaviour
{
    [SerializeField]
    private float m_StoneDownTime;
    [SerializeField]
    private float m_StoneDownHeight;
    [SerializeField]
    private GameObject m_StonePrefab;

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!col.transform.tag.Equals("Player")) return;

        Invoke("INVOKE_StoneDown", m_StoneDownTime);
        LevelManager.Instance.m_WarningPanelAnimator.Play("WarningPanel");
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (!col.transform.tag.Equals("Player")) return;

        // CancelInvoke by name drops every pending drop, including those scheduled by repeated
        // contacts.
        CancelInvoke("INVOKE_StoneDown");
        LevelManager.Instance.m_WarningPanelAnimator.Play("WarningPanel_Hide");
    }

    void INVOKE_StoneDown()
    {
        GameObject o = Instantiate(m_StonePrefab);
        // The player's position is read when the drop fires, so the stone lands above where the
        // player is by then.
        Vector3 playerPos = PlayerController.Instance.transform.position;
        o.transform.position = new Vector3(playerPos.x, playerPos.y + m_StoneDownHeight, playerPos.z);
        LevelManager.Instance.m_WarningPanelAnimator.Play("WarningPanel_Hide");
    }
}
