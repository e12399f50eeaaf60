/*
 * Grants and selects a default skin and tool skin when the stored GameVersion is below the
 * configured one and that skin is not yet owned, then sets up the SDK singletons. Each frame it
 * watches for a double Escape press to quit. While the app has focus, it also eases Time.timeScale
 * back toward 1 after losing focus froze it at 0.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	[SerializeField]
	private int m_GameVersion;

	[SerializeField]
	private string m_DefaultSkinPrefs;

	[SerializeField]
	private string m_DefaultToolSkinPrefs;

	private bool IsTiming;

	private float CountDown;

	private int CheckIndex;

	private bool m_IsGame = true;

	private void Start()
	{
		// Without a default, GetInt returns 0 for a missing key, so a skin that was never stored
		// counts as not owned.
		if (PlayerPrefs.GetInt("GameVersion", 0) < m_GameVersion && PlayerPrefs.GetInt("Skin#" + m_DefaultSkinPrefs) == 0)
		{
			PlayerPrefs.SetInt("Skin#" + m_DefaultSkinPrefs, 1);
			PlayerPrefs.SetInt("ToolSkin#" + m_DefaultToolSkinPrefs, 1);
			PlayerPrefs.SetString("CurrentSkin", m_DefaultSkinPrefs);
			PlayerPrefs.SetString("CurrentToolSkin", m_DefaultToolSkinPrefs);
		}
		TJSDKBase.Instance.Setup();
		Debug.Log(TJ.DevKit.TJDK.GO);
		GameAddSet.Instance.SetUp();
	}

	private void Update()
	{
		ExitDetection();
		if (m_IsGame && Time.timeScale < 1f)
		{
			// Adds 0.01 per frame, so recovering from 0 takes about 100 frames.
			Time.timeScale += 0.01f;
			if (Time.timeScale > 1f)
			{
				Time.timeScale = 1f;
			}
		}
	}

	private void ExitDetection()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// A CountDown of 0 means no first press is pending; a second Escape within 2 seconds
			// quits.
			if (CountDown == 0f)
			{
				CountDown = Time.time;
				IsTiming = true;
				AnnounceBox.Instance.Show("Press again to exit.");
			}
			else
			{
				TJSDKBase.Instance.QuitGame();
			}
		}
		if (IsTiming && Time.time - CountDown > 2.0)
		{
			CountDown = 0f;
			IsTiming = false;
		}
	}

	public void GameCheck()
	{
		CheckIndex++;
	}

	private void OnApplicationFocus(bool isFocus)
	{
		LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = true;
		if (isFocus)
		{
			Debug.Log("返回到游戏 刷新用户数据");
			m_IsGame = true;
		}
		else
		{
			Debug.Log("离开游戏 激活推送");
			m_IsGame = false;
			Time.timeScale = 0f;
		}
	}
}
