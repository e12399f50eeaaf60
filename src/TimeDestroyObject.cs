/*
 * Destroys its object m_LiftTime seconds after Start, one second by default.
 */
using UnityEngine;

public class TimeDestroyObject : MonoBehaviour
{
    [SerializeField]
    private float m_LiftTime = 1f;

    void Start ()
    {
        Destroy(gameObject, m_LiftTime);
    }
}
