/*
 * Gives the block one random uniform scale between m_MinScale and m_MaxScale on all three axes
 * when it starts.
 */
using UnityEngine;

public class Enemy_StoneBlock : MonoBehaviour
{
    [SerializeField]
    private float m_MaxScale;
    [SerializeField]
    private float m_MinScale;

    void Start()
    {
        float randomScale = Random.Range(m_MinScale, m_MaxScale);
        transform.localScale = new Vector3(randomScale, randomScale, randomScale);
    }
}
