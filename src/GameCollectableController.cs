using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns a game collectable at a random child spawn point each frame the GameManager reports the
/// current game complete.
/// </summary>
public class GameCollectableController : UMonoBehaviour 
{

	//Serialized Private Variables
	[SerializeField] GameObject m_Prefab;
	
	//Private Local Variables
	List< Transform> m_SpawnPoints;

	//Private Local Variables
	bool m_HasSpawnedFirstGame;

	/// <summary>
	/// MonoBehaviour Methods
	/// </summary>
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake()
	{
		// Every child transform is a spawn point; with no children Random.Range returns 0 and
		// indexing the empty list throws.
		m_SpawnPoints = new List< Transform>();

		for( int i = 0; i < transform.childCount; i ++)
		{
			m_SpawnPoints.Add( transform.GetChild( i));
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		if(  GameManager.Instance.gameComplete)
		{
			// SetNextGame is called first so that gameComplete is expected to clear and one
			// collectable spawns per completed game.
			GameManager.Instance.SetNextGame();

			int rand = Random.Range( 0, m_SpawnPoints.Count);

			GameObject gameSpawner = Instantiate( m_Prefab, m_SpawnPoints[ rand].position, Quaternion.identity);

			GameCollectableSpawner gcs = gameSpawner.GetComponent< GameCollectableSpawner>();
			// Passes false only for the very first collectable, true for all later ones.
			gcs.Init( m_HasSpawnedFirstGame);

			if( !m_HasSpawnedFirstGame)
			{
				m_HasSpawnedFirstGame = true;
			}
		}
	}
}
