/*
 * Clones its own object under m_Target; disabling first stops the clone from cloning again.
 */
using UnityEngine;


public class CopyToObject : MonoBehaviour
{
    [SerializeField]
    private Transform m_Target;

    void Start()
    {
        enabled = false;
        Instantiate(this.gameObject, m_Target);
    }

}
