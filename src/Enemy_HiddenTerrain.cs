/*
 * On the player's first contact it enters the hidden level. It blocks operation input, stores the
 * player's height, starts the hidden level, shows its background and raises the AutoCam speed by
 * 2. After 0.5 s it updates the player's hidden-terrain position and unblocks input. Two seconds
 * later it removes the speed boost and destroys itself.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class Enemy_HiddenTerrain : MonoBehaviour
{
    private bool IsUsed;

	void OnCollisionEnter2D(Collision2D col)
    {
        if (!col.transform.tag.Equals("Player")) return;
        // IsUsed makes the hidden level start only once, so the +2 below stays paired.
        if (IsUsed) return;
        IsUsed = true;
        // Input stays blocked for the 0.5 s until INVOKE_Jump turns it back on.
        LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = false;
        HiddenLevelManager.Instance.m_LastPositionY = PlayerController.Instance.transform.position.y;
        HiddenLevelManager.Instance.StartHiddenLevel();
        LevelManager.Instance.m_HiddenBackgroundUIObject.SetActive(true);
        LevelManager.Instance.m_MainCamera.GetComponent<AutoCam>().m_MoveSpeed += 2.0f;
        HiddenLevelManager.Instance.m_PlayerInHidden = true;
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[4]);
        Invoke("INVOKE_Jump", 0.5f);
	}

    void INVOKE_Jump()
    {
        PlayerController.Instance.UpdateRaycastHiddenTerrainPosition();
        LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = true;
        Invoke("INVOKE_Destroy", 2.0f);
    }

    void INVOKE_Destroy()
    {
        // Takes back the speed added on entry before the object is destroyed.
        LevelManager.Instance.m_MainCamera.GetComponent<AutoCam>().m_MoveSpeed -= 2.0f;
        Destroy(gameObject);
    }
}
