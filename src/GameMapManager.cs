/*
 * On start, shows the single level-mode map or a random entry of m_MapList, and remembers the
 * random pick in PlayerPrefs.
 */
using UnityEngine;

public class GameMapManager : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_MapList;

	[SerializeField]
	private GameObject m_LevelMap;

	private void Start()
	{
		if (LevelManager.Instance.m_LevelMode)
		{
			m_LevelMap.SetActive(true);
			Debug.LogWarning("Level Mode");
		}
		else
		{
			int mapIndex = ReturnRandomMapListIndex();
			m_MapList[mapIndex].SetActive(true);
			Debug.LogWarning("地图index = " + mapIndex);
		}
	}

	private int ReturnRandomMapListIndex()
	{
		int mapIndex;
		// Rerolls until the index differs from the last run's, unless only one map exists; with 3
		// maps and a last index of 2, only 0 or 1 is kept.
		do
		{
			mapIndex = Random.Range(0, m_MapList.Length);
		}
		while (m_MapList.Length > 1 && mapIndex == PlayerPrefs.GetInt("LastMapListIndex", 0));
		PlayerPrefs.SetInt("LastMapListIndex", mapIndex);
		return mapIndex;
	}
}
