using UnityEngine;

/// <summary>
/// Enemy spawn manager.
/// </summary>
public class EnemySpawner : UMonoBehaviour {
	[SerializeField, Header("Prefabs")] private GameObject m_SpawnPrefab;

	[SerializeField, Header("Spawn Fields")] private float m_SpawnMin;
	[SerializeField] private float m_SpawnMax;

	private GameObject m_EnemyGameObject;

	private float m_SpawnNext;

	private bool m_CanSpawn;
	private bool m_IsSpawned;

	private bool m_IsActive;

	/// <summary>
	/// Despawn this instance.
	/// </summary>
	public void Despawn() {
		// Clearing the flag lets the next Spawn call arm the timer again. While it is set, Spawn
		// does nothing.
		m_IsSpawned = false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update() {
		if (m_IsActive) {
			SpawnController();
		}
	}

	/// <summary>
	/// Activates the spawner.
	/// </summary>
	public void ActivateSpawner(float minSpawnTime, float maxSpawnTime) {
		// Activating also destroys any enemy still alive from a previous activation before arming
		// the first spawn.
		SetSpawnActive(true);
		SetSpawnTimeRange(minSpawnTime, maxSpawnTime);
		Spawn();
	}

	/// <summary>
	/// Sets the spawn active.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void SetSpawnActive(bool value) {
		m_IsActive = value;

		if (m_EnemyGameObject != null) {
			Destroy(m_EnemyGameObject);
			m_EnemyGameObject = null;
		}
	}

	/// <summary>
	/// Sets the spawn time range.
	/// </summary>
	/// <param name="min">Minimum.</param>
	/// <param name="max">Max.</param>
	public void SetSpawnTimeRange(float min, float max) {
		m_SpawnMin = min;
		m_SpawnMax = max;
	}

	/// <summary>
	/// Spawn this instance.
	/// </summary>
	public void Spawn() {
		if (m_IsActive) {
			if (!m_IsSpawned) {
				m_CanSpawn = true;

				// The delay is drawn from the range. For example, min 2 and max 5 spawn 2–5 s from
				// now.
				m_SpawnNext = Time.time + Random.Range(m_SpawnMin, m_SpawnMax);
			}
		}
	}

	/// <summary>
	/// Spawns the enemy once the spawn time has passed.
	/// </summary>
	private void SpawnController() {
		// Only one enemy exists at a time. After spawning, the timer stays disarmed until Despawn
		// and Spawn are called.
		if (m_CanSpawn) {
			if (m_SpawnNext < Time.time) {
				m_EnemyGameObject = Instantiate(m_SpawnPrefab, position, Quaternion.identity);

				AbstractEnemy enemy = m_EnemyGameObject.GetComponent<AbstractEnemy>();
				enemy.SetSpawner(this);

				m_CanSpawn = false;
				m_IsSpawned = true;
			}
		}
	}
}
