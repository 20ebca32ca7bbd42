/*
 * Builds each level's enemy layout and clears it when the level ends. LevelSetup stores the level
 * number and, while the tutorial is unfinished, hands GetNextLevelLayout to the tutorial
 * controller as a callback; otherwise it calls that method at once. Levels 1 to 5 are fixed
 * layouts, and during the tutorial they unlock a set of player controls. Later levels randomise
 * the three regular spawners, with the boss coming in on every fifth one. LevelComplete turns
 * every spawner off and restores the player's absorbers, particles and buzz audio.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class EnemySpawnController : UMonoBehaviour
{
	//Private Serialized Variables
	[Header("Spawners")]
	[SerializeField] EnemySpawner IdeaFairySpawner;
	[SerializeField] EnemySpawner ElGlitchSpawner;
	[SerializeField] EnemySpawner DownfishSpawner;
	[SerializeField] EnemySpawner FeatureCreepSpawner;
	//Private Global Variables
	private int 	m_CurrentLevel;
	/// <summary>
	/// Counts levels past 5 since the last boss; only the default branch changes it.
	/// </summary>
	private int 	m_IncrementToBoss;

	/// <summary>
	/// Public Methods
	/// </summary>
	 /// <summary>
	 /// Awake this instance.
	 /// </summary>
	public void Awake()
	{
		// Registers under GameManager's GameController slot, so other code reaches it there.
		GameManager.Instance.GameController = this;
	}

	/// <summary>
	/// Levels the complete.
	/// </summary>
	public void LevelComplete()
	{
		DisableAllSpawners();
	}

	/// <summary>
	/// Levels the setup.
	/// </summary>
	/// <param name="currentLevel">Current level.</param>
	public void LevelSetup( int currentLevel)
	{
		m_CurrentLevel = currentLevel;

		if (GameManager.Instance.PlayerData.IsTutorialActive &&
		    !GameManager.Instance.TutorialComplete)
		{
			//Show tutorial
			if (GameManager.Instance.TutorialController != null)
			{
				GameManager.Instance.TutorialController.PlayNextTutorial(GetNextLevelLayout);
			}
		}
		else
		{
			GetNextLevelLayout();
		}
	}

	/// <summary>
	/// Gets the next level layout.
	/// </summary>
	private void GetNextLevelLayout()
	{
		// SpawnFeatureCreep disables the games UI, so the next layout after a boss turns it back
		// on here.
		if (!UIManager.Instance.UIController.IsGamesActive)
		{
			UIManager.Instance.UIController.EnableGames();
		}

		switch (m_CurrentLevel)
		{
			// Level 1 starts no spawner, though the games UI is still enabled above.
			case 1:
			{
				break;
			}
			case 2:
			{
				//Idea Fairy Spawn
				IdeaFairySpawner.ActivateSpawner( 0.5f, 1.5f);
				
				//Tutorial Logic
				if (GameManager.Instance.PlayerData.IsTutorialActive &&
				    !GameManager.Instance.TutorialComplete)
				{
					GameManager.Instance.PlayerController.ActivateControls( false, false, true);
				}
				break;
			}
			case 3:
			{
				//Glitch Spawn
				ElGlitchSpawner.ActivateSpawner( 1.0f, 1.5f);
				
				//Tutorial Logic
				if (GameManager.Instance.PlayerData.IsTutorialActive &&
				    !GameManager.Instance.TutorialComplete)
				{
					GameManager.Instance.PlayerController.ActivateControls( true, false, false);
				}
				break;
			}
			case 4:
			{
				//Downfish Spawn
				DownfishSpawner.ActivateSpawner( 0.5f, 1.5f);
				
				//Tutorial Logic
				if (GameManager.Instance.PlayerData.IsTutorialActive &&
				    !GameManager.Instance.TutorialComplete)
				{
					GameManager.Instance.PlayerController.ActivateControls( false, true, false);
				}
				break;
			}
			case 5:
			{
				//Feature Creep Spawn
				SpawnFeatureCreep( 0.0f, 0.0f);

				//Tutorial Logic
				if (GameManager.Instance.PlayerData.IsTutorialActive &&
				    !GameManager.Instance.TutorialComplete)
				{
					GameManager.Instance.PlayerController.ActivateControls( true, true, true);
				}
				break;
			}
			default:
			{
				// Any level above 5 ends the tutorial, even if it was skipped.
				if (!GameManager.Instance.TutorialComplete)
				{
					GameManager.Instance.TutorialComplete = true;
				}

				m_IncrementToBoss ++;

				//Randomize Enemies
				if (m_IncrementToBoss >= 5)
				{
					//Feature Creep Spawn
					SpawnFeatureCreep( 0.0f, 0.0f);
					
					m_IncrementToBoss = 0;
				}
				else
				{
					// Below level 10, blank is 0 or 1 (the int Range excludes its maximum), so
					// either the fairy or the glitch spawner is left out each time. From level 10
					// on, blank runs from 0 to 3, and i also reaches 3, which has no spawner.
					int max = m_CurrentLevel < 10 ? 3 : 4;
					int blank = m_CurrentLevel < 10 ? UnityEngine.Random.Range( 0, 2) : UnityEngine.Random.Range( 0, 4);
					float spawning = m_CurrentLevel < 10 ? 0f : 0.5f;

					for( int i = 0; i < max; i ++)
					{
						float min = UnityEngine.Random.Range( 1.0f, 2.0f);
						float spawnMax = UnityEngine.Random.Range( min + 0.1f, min + 2.0f);

						// Only possible from level 10 on. When blank is 3, no spawner is skipped
						// and every delay shifts by 0.5. For example, min 1.4 with spawnMax 2.6
						// becomes 1.9 and 3.1.
						if( blank >= 3)
						{
							min += spawning;
							spawnMax += spawning;	
						}

						if( i != blank)
						{
							switch( i)
							{
							case 0:
								IdeaFairySpawner.ActivateSpawner( min, spawnMax);
								break;
							case 1:
								// The glitch spawner always runs a further 0.25 behind the shared
								// range.
								ElGlitchSpawner.ActivateSpawner( min + 0.25f, spawnMax + 0.25f);
								break;
							case 2:
								DownfishSpawner.ActivateSpawner( min, spawnMax);
								break;
							}	
						}
					}
				}

				break;
			}
		}
	}

	/// <summary>
	/// Spawns the feature creep.
	/// </summary>
	private void SpawnFeatureCreep( float minSpawnTimer, float maxSpawnTimer)
	{
		// Hides the games UI, switches to boss state, lighting and music, then starts the boss
		// spawner last.
		UIManager.Instance.UIController.DisableGames();
		GameManager.Instance.SetBossActive();
		GameManager.Instance.LightingController.FeatureCreepLighting();
		AudioManager.Instance.PlayMusic( "FeatureCreepMusic", true);
		FeatureCreepSpawner.ActivateSpawner( minSpawnTimer, maxSpawnTimer);
	}

	/// <summary>
	/// Disables all spawners.
	/// </summary>
	private void DisableAllSpawners()
	{
		IdeaFairySpawner.SetSpawnActive(false);
		ElGlitchSpawner.SetSpawnActive(false);
		DownfishSpawner.SetSpawnActive(false);
		FeatureCreepSpawner.SetSpawnActive(false);
		// The enemy count resets here whether or not the enemies are gone.
		AbstractEnemy.EnemyCount = 0;

		GameManager.Instance.PlayerController.MotivationAbsorber.enabled = true;
		GameManager.Instance.PlayerController.MotivationParticles.Emit( false);

		GameManager.Instance.PlayerController.MotivationAbsorberElGlitch.enabled = true;
		GameManager.Instance.PlayerController.MotivationParticlesElGlitch.Emit( false);
		
		GameManager.Instance.PlayerController.MotivationAbsorberDownfish.enabled = true;
		GameManager.Instance.PlayerController.MotivationParticlesDownFish.Emit( false);

		// Paused rather than stopped.
		GameManager.Instance.PlayerController.BuzzAudioSource.Pause();


		// During the tutorial the key-spam prompt is also hidden at level end.
		if (GameManager.Instance.PlayerData.IsTutorialActive &&
		    !GameManager.Instance.TutorialComplete)
		{
			UIManager.Instance.KeySpamController.DisableKey();
		}
	}
}
