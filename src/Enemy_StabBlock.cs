/*
 * On player contact it replays the stab animation and sound, passes the collision to the player's
 * collider handler, and kills the player.
 */
using UnityEngine;

public class Enemy_StabBlock : MonoBehaviour
{
    [SerializeField]
    private Animator m_RootAnimator;

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!col.transform.tag.Equals("Player")) return;

        OnStabBlockShot();


        // OnStabBlockShot also plays clip 12, so a contact starts this clip twice.
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[12]);
        PlayerController.Instance.OnModelColliderEnter2D(col, true, false);
        PlayerController.Instance.KillPlayer(true);
    }

    public void OnStabBlockShot()
    {
        m_RootAnimator.Play(0);
        m_RootAnimator.Play("StabTerrain");
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[12]);
    }
}
