/*
 * Bird enemy that kills the player either when its leftward raycast finds a hit or when the player
 * touches it. Both paths set the same flags, switch off collider and animator, kill the player and
 * schedule the same two timed calls: after 0.5 s the tilt target returns to 0, and after 1.5 s
 * KillBird throws the bird off as a physics body. Update tilts the bird while IsShot holds and
 * spins it once IsDied is set.
 */
using UnityEngine;

public class Enemy_Bird : MonoBehaviour
{
    [SerializeField]
    private float m_RotateSpeed;
    [SerializeField]
    private float m_ShotRotateAngles;
    [SerializeField]
    private float m_RayPointLength;
    [SerializeField]
    private Animator m_Animator;
    [SerializeField]
    private Animator m_HandAnimator;
    [SerializeField]
    private BoxCollider2D m_Collider2D;
    [SerializeField]
    private Transform m_HandTransform;
    [SerializeField]
    private GameObject m_ChildObject;

    private bool IsShot;
    private bool IsDied;
    private bool IsUsed;

    /// <summary>
    /// Mask passed to the raycast; colliders on other layers are not hit.
    /// </summary>
    private LayerMask Layer = 512;

    void Update()
    {
        if (!IsUsed)
        {
            // The ray starts at the bird and runs m_RayPointLength units to the left, once per
            // frame until IsUsed is set.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.left, m_RayPointLength, Layer);
            if (hit)
            {
                IsUsed = true;
                IsShot = true;
                m_Collider2D.enabled = false;
                m_Animator.enabled = false;
                // KillBird is scheduled on the ray path and on the contact path alike.
                Invoke("KillBird", 1.5f);
                Invoke("INVOKE_WaitBirdAngleBack", 0.5f);
                PlayerController.Instance.KillPlayer(true);
                GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[11]);
                GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[11]);
            }
        }
        if (IsDied)
        {
            transform.Rotate(0, 0, 100 * Time.deltaTime);
            m_Collider2D.enabled = false;
        }
        else
        {
            if (!IsShot) return;
            // Each frame covers the fraction m_RotateSpeed × deltaTime of the gap to the target:
            // speed 10 at 60 fps moves about a sixth of the remaining gap per frame.
            transform.localEulerAngles = Vector3.LerpUnclamped(transform.localEulerAngles, new Vector3(0, 0, m_ShotRotateAngles), m_RotateSpeed * Time.deltaTime);
        }
    }

    void INVOKE_WaitBirdAngleBack()
    {
        m_ShotRotateAngles = 0;
        // With a speed of 10, the return to 0 runs at 6, so the bird eases back more slowly than
        // it tilted.
        m_RotateSpeed -= 4.0f;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!col.transform.tag.Equals("Player")) return;
        IsUsed = true;
        IsShot = true;
        m_Animator.enabled = false;
        m_Collider2D.enabled = false;
        PlayerController.Instance.KillPlayer(true);
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[11]);
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[11]);
        Invoke("KillBird", 1.5f);
        Invoke("INVOKE_WaitBirdAngleBack", 0.5f);
    }

    public void KillBird()
    {
        IsDied = true;
        m_ChildObject.SetActive(true);
        m_Collider2D.enabled = false;
        m_HandAnimator.enabled = false;
        m_HandTransform.localEulerAngles = new Vector3(0, 0, 65);

        // The body is added only now, so physics moves the bird only after death. The two impulses
        // sum to (-10, 12), throwing it up and to the left before the 5 s destroy.
        Rigidbody2D rigidbody = gameObject.AddComponent<Rigidbody2D>();
        rigidbody.AddForce(Vector2.left * 10, ForceMode2D.Impulse);
        rigidbody.AddForce(Vector2.up * 12, ForceMode2D.Impulse);

        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[10]);
        Destroy(gameObject, 5);
    }
}
