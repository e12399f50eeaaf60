/*
 * When anything tagged Player enters, it activates every object in m_GameObjects; later entries
 * set them active again with no change.
 */
using UnityEngine;

public class TriggerShowObject : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_GameObjects;

	void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            for (int i = 0; i < m_GameObjects.Length; i++)
            {
                m_GameObjects[i].SetActive(true);
            }
        }
	}
}
