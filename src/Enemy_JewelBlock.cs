/*
 * On player contact, or when ShotTheJewel is called directly, the jewel adds m_JewelBlockValue
 * jewels and awards score. It then flies off to the upper left as a physics body and is destroyed
 * after 5 s.
 */
using UnityEngine;

public class Enemy_JewelBlock : MonoBehaviour
{
    [SerializeField]
	private PolygonCollider2D m_Collider2D;
	[SerializeField]
	private SpriteRenderer m_SpriteRenderer;

    [SerializeField]
    private int m_JewelBlockValue = 1;

	void OnCollisionEnter2D(Collision2D col)
    {
        if (!col.transform.tag.Equals("Player")) return;
		// Contact gives NewScore(2) here and NewScore(3) inside ShotTheJewel; a direct call to
		// ShotTheJewel gives only the 3.
		ScoreManager.Instance.NewScore(2);
		ShotTheJewel();
	}

	public void ShotTheJewel()
    {
        // The collider is switched off before launch, so the flying jewel makes no further
        // contacts.
        m_Collider2D.enabled = false;
		JewelManager.Instance.AddJewel(m_JewelBlockValue);
		ScoreManager.Instance.NewScore(3);
		m_SpriteRenderer.sortingOrder = 10;
        Rigidbody2D rigidbody = gameObject.AddComponent<Rigidbody2D>();
		rigidbody.AddForce(Vector3.left * 5f, ForceMode2D.Impulse);
        rigidbody.AddForce(Vector3.up * 10f, ForceMode2D.Impulse);
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[4]);
        Destroy(gameObject, 5.0f);
    }
}
