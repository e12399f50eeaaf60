/*
 * Added to each child stone; it forwards that stone's collisions to m_Root and passes itself so
 * the root can find the stone by name.
 */
using UnityEngine;

public class Enemy_LandSlideStoneCollision : MonoBehaviour
{
    [SerializeField]
    private Enemy_LandSlideStone m_Root;

    void OnCollisionEnter2D(Collision2D col)
    {
        m_Root.OnChildCollisionEnter2D(col, gameObject);
    }

    void OnCollisionExit2D(Collision2D col)
    {
        m_Root.OnChildCollisionExit2D(col);
    }
}
