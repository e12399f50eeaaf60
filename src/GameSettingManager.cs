/*
 * Settings panel that stores the sound and vibration toggles as 0/1 flags in PlayerPrefs and
 * mirrors them in the UI. Button handlers flip a flag, then UpdateGameVolume reapplies
 * AudioListener.volume and the button sprites. Start applies the saved state once and hides the
 * panel, so later OnEnable calls refresh it each time it reopens.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettingManager : MonoBehaviour
{
	[SerializeField]
	private Animator m_ThisAnimator;

	[SerializeField]
	private Image m_GameVolumeImage;

	[SerializeField]
	private Image m_GameVibrateImage;

	private const string m_VolumePrefs = "GameVolumeFlag";

	private const string m_VibratePrefs = "GameVibrateFlag";

	[SerializeField]
	private Sprite[] m_ButtonSprites = new Sprite[2];

	/// <summary>
	/// Keeps OnEnable from refreshing before Start has applied the state the first time.
	/// </summary>
	private bool IsFirstAwake = true;

	private void Start()
	{
		UpdateGameVolume();
		base.gameObject.SetActive(false);
		IsFirstAwake = false;
	}

	private void OnEnable()
	{
		if (!IsFirstAwake)
		{
			UpdateGameVolume();
		}
	}

	private void UpdateGameVolume()
	{
		int volumeFlag = PlayerPrefs.GetInt(m_VolumePrefs, 0);
		int vibrateFlag = PlayerPrefs.GetInt(m_VibratePrefs, 0);
		// Flag 0 means sound on and shows sprite index 1; flag 1 mutes and shows index 0; any
		// other value changes neither.
		switch (volumeFlag)
		{
		case 0:
			AudioListener.volume = 1f;
			m_GameVolumeImage.sprite = m_ButtonSprites[1];
			break;
		case 1:
			AudioListener.volume = 0f;
			m_GameVolumeImage.sprite = m_ButtonSprites[0];
			break;
		}
		switch (vibrateFlag)
		{
		case 0:
			m_GameVibrateImage.sprite = m_ButtonSprites[1];
			break;
		case 1:
			m_GameVibrateImage.sprite = m_ButtonSprites[0];
			break;
		}
	}

	public void OnAudioButtonDown()
	{
		switch (PlayerPrefs.GetInt(m_VolumePrefs, 0))
		{
		case 0:
			PlayerPrefs.SetInt(m_VolumePrefs, 1);
			break;
		case 1:
			PlayerPrefs.SetInt(m_VolumePrefs, 0);
			break;
		}
		UpdateGameVolume();
	}

	public void OnVibrateButtonDown()
	{
		switch (PlayerPrefs.GetInt(m_VibratePrefs, 0))
		{
		case 0:
			PlayerPrefs.SetInt(m_VibratePrefs, 1);
			break;
		case 1:
			PlayerPrefs.SetInt(m_VibratePrefs, 0);
			break;
		}
		UpdateGameVolume();
	}

	public void OnClosePanelButton()
	{
		GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);
		// Only starts the closing animation; the object stays active here.
		m_ThisAnimator.Play("CanvasGroupDisable");
	}

	public void HideSkinPanelObject()
	{
		base.gameObject.SetActive(false);
	}
}
