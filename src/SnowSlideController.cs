/*
 * Kills the player when a particle from this object hits something tagged Player, then disables
 * this component.
 */
using UnityEngine;

public class SnowSlideController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_Particle;

    void OnParticleCollision(GameObject other)
    {
        if (!other.gameObject.tag.Equals("Player")) return;
        PlayerController.Instance.KillPlayer(true);
        enabled = false;
    }
}
