/*
 * Keeps the gem balance only in PlayerPrefs under GameCurrentJewel, with no cached copy, and
 * refreshes the label from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelManager : MonoBehaviour
{
	public static JewelManager Instance;

	private const string m_JewelPlayerPrefs = "GameCurrentJewel";

	[SerializeField]
	private Text m_JewelText;

	private void Awake()
	{
		Instance = this;
	}

	private void FixedUpdate()
	{
		// Updates the label only on frames whose count is a multiple of 20, so a change appears
		// after a short delay.
		if (Time.frameCount % 20 == 0)
		{
			m_JewelText.text = PlayerPrefs.GetInt(m_JewelPlayerPrefs, 0).ToString();
		}
	}

	public int GetJewel()
	{
		return PlayerPrefs.GetInt(m_JewelPlayerPrefs, 0);
	}

	public void AddJewel(int _value)
	{
		PlayerPrefs.SetInt(m_JewelPlayerPrefs, PlayerPrefs.GetInt(m_JewelPlayerPrefs, 0) + _value);
		AnnounceBox.Instance.Show("Get gems + " + _value + " ！");
	}

	public void DelJewel(int _value)
	{
		PlayerPrefs.SetInt(m_JewelPlayerPrefs, PlayerPrefs.GetInt(m_JewelPlayerPrefs, 0) - _value);
	}
}
