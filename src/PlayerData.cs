/*
 * Holds player settings and game counters. Volumes and the tutorial and windowed flags live in
 * PlayerPrefs, while the collected-games counters live in a JSON file under the persistent data
 * path. The constructor fills missing PlayerPrefs defaults, reads the settings, moves any counters
 * still kept in PlayerPrefs into the file, then loads the file. Each setter writes through to
 * PlayerPrefs and saves at once.
 */
using UnityEngine;
using System;
using System.IO;

public class PlayerData
{
	/// <summary>
	/// Starts with a slash because it is appended directly to Application.persistentDataPath.
	/// </summary>
	private const string m_FilePath = "/game_data.dat";

	public float EffectsVolume {get{return m_EffectsVolume;}}
	private float m_EffectsVolume;

	public float MusicVolume {get { return m_MusicVolume; } }
	private float m_MusicVolume;

	public bool IsTutorialActive {get { return m_TutorialActive; } }
	private bool m_TutorialActive;

	public bool WindowedMode {get { return m_WindowedMode; } }
	private bool m_WindowedMode;

	public int TotalGamesCollected {get { return m_TotalGamesCollected; } }
	private int m_TotalGamesCollected;

	public int TotalGamesOverall {get { return m_TotalGamesCollectedOverall; } }
	private int m_TotalGamesCollectedOverall;

	public bool ShowGameJolt {get { return m_ShowGameJolt; }}
	private bool m_ShowGameJolt;

	public PlayerData()
	{
		SetupPlayerPrefs();

		m_EffectsVolume = PlayerPrefs.GetFloat("EffectsVolume");
		m_MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
		m_TutorialActive = PlayerPrefs.GetInt("TutorialActive") != 0;
		m_WindowedMode = PlayerPrefs.GetInt("WindowedMode") != 0;

		bool resaveGameData = false;

		// Old counter keys are read, deleted and written to the file by Save, which runs before
		// Load below so Load reads the migrated values back.
		if (PlayerPrefs.HasKey("TotalGamesCollected"))
		{
			m_TotalGamesCollected = PlayerPrefs.GetInt("TotalGamesCollected");
			PlayerPrefs.DeleteKey("TotalGamesCollected");	
			resaveGameData = true;
		}

		if (PlayerPrefs.HasKey("TotalGamesCollectedOverall"))
		{
			m_TotalGamesCollectedOverall = PlayerPrefs.GetInt("TotalGamesCollectedOverall");
			PlayerPrefs.DeleteKey("TotalGamesCollectedOverall");
			resaveGameData = true;
		}

		if (resaveGameData)
			Save();

		Debug.Log("Has GameS Collected Keys: " + resaveGameData);

		PlayerPrefs.Save();

		Load();
	}

	/// <summary>
	/// Writes defaults only for absent keys, so the constructor's reads always find a value:
	/// effects 0.9, music 0.8, tutorial on, fullscreen.
	/// </summary>
	private void SetupPlayerPrefs()
	{
		if (!PlayerPrefs.HasKey("EffectsVolume"))
		{
			PlayerPrefs.SetFloat("EffectsVolume", 0.9f);
		}

		if (!PlayerPrefs.HasKey("MusicVolume"))
		{
			PlayerPrefs.SetFloat("MusicVolume", 0.8f);
		}

		if (!PlayerPrefs.HasKey("TutorialActive"))
		{
			PlayerPrefs.SetInt("TutorialActive", 1);
		}		

		if (!PlayerPrefs.HasKey("WindowedMode"))
		{
			PlayerPrefs.SetInt("WindowedMode", 0);
		}
	}

	public void SetEffectsVolume(float volume)
	{
		m_EffectsVolume = volume;
		PlayerPrefs.SetFloat("EffectsVolume", volume);
		PlayerPrefs.Save();
	}	

	public void SetMusicVolume(float volume)
	{
		m_MusicVolume = volume;
		PlayerPrefs.SetFloat("MusicVolume", volume);
		PlayerPrefs.Save();
	}	

	public void SetTutorialActive(bool active)
	{
		m_TutorialActive = active;
		int activeInt = m_TutorialActive ? 1 : 0;
		PlayerPrefs.SetInt("TutorialActive", activeInt);
		PlayerPrefs.Save();
	}	

	public void SetWindowedMode(bool active)
	{
		m_WindowedMode = active;
		int activeInt = m_WindowedMode ? 1 : 0;
		PlayerPrefs.SetInt("WindowedMode", activeInt);
		PlayerPrefs.Save();
		
		SetGameResolution();
	}

	public void SetShowGameJolt(bool active)
	{
	}

	/// <summary>
	/// The overall total accumulates every run, while TotalGamesCollected keeps the best single
	/// run: amounts 5 then 3 give overall 8 and best 5.
	/// </summary>
	public void SaveTotalCollectedGames(int amount)
	{
		m_TotalGamesCollectedOverall += amount;

		if (amount > m_TotalGamesCollected)
		{
			m_TotalGamesCollected = amount;
		}

		Save();
	}

	private void SetGameResolution()
	{
		// Reversing and taking the first entry picks the last resolution Screen.resolutions
		// reports; fullscreen is the opposite of windowed mode.
		UnityEngine.Resolution[] resolutions = Screen.resolutions;
		Array.Reverse(resolutions);
		Screen.SetResolution(resolutions[0].width, resolutions[0].height, !m_WindowedMode);
	}

	public void Save()
	{
		GameData data = new GameData();
		
		data.TotalGamesCollected = m_TotalGamesCollected;
		data.TotalGamesCollectedOverall = m_TotalGamesCollectedOverall;

		File.WriteAllText(Application.persistentDataPath + m_FilePath, JsonUtility.ToJson(data));
	}

	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + m_FilePath))
		{
			GameData data;
			// JsonUtility throws ArgumentException on malformed JSON; then, or when it yields
			// null, the counters keep their current values.
			try
			{
				data = JsonUtility.FromJson<GameData>(File.ReadAllText(Application.persistentDataPath + m_FilePath));
			}
			catch (ArgumentException)
			{
				return;
			}

			if (data == null) return;

			m_TotalGamesCollected = data.TotalGamesCollected;
			m_TotalGamesCollectedOverall = data.TotalGamesCollectedOverall;
		}
	}	
}
