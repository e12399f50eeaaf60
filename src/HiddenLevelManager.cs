/*
 * Switches the hidden-level look: starting shows the hidden background and swaps the first skybox
 * for the second, and stopping reverses it.
 */
using UnityEngine;

public class HiddenLevelManager : MonoBehaviour
{
	public static HiddenLevelManager Instance;

	public float m_LastPositionY;

	[SerializeField]
	private GameObject[] m_Skyboxs;

	[SerializeField]
	private GameObject m_HiddenBackground;

	public bool m_PlayerInHidden;

	private void Awake()
	{
		// The last instance to wake becomes Instance; there is no duplicate check.
		Instance = this;
	}

	public void StartHiddenLevel()
	{
		m_HiddenBackground.SetActive(true);
		m_Skyboxs[0].SetActive(false);
		m_Skyboxs[1].SetActive(true);
	}

	public void StopHiddenLevel()
	{
		m_HiddenBackground.SetActive(false);
		m_Skyboxs[0].SetActive(true);
		m_Skyboxs[1].SetActive(false);
	}
}
