/*
 * Base for enemies that become hittable and start OnAttack when their entry tween finishes. A
 * trigger tagged "HitCheck" runs OnHit, which updates the shared enemy and distraction counters.
 * DestroySelf then has the spawner despawn this enemy and spawn a replacement, unless
 * m_DelayDestroy defers it. SetSpawner must run first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public abstract class AbstractEnemy : UMonoBehaviour 
{
	/// <summary>
	/// Shared by every enemy instance; Downfish raises it on creation and OnHit lowers it.
	/// </summary>
	protected static int m_EnemyCount = 0;
	public static int EnemyCount
	{
		get { return m_EnemyCount; }
		set { m_EnemyCount = value; }
	}
	
	protected EnemySpawner m_Spawner;
	protected bool m_CanAttack;
	protected bool m_DelayDestroy;

	protected void HandleDOTweenInOnComplete()
	{
		collider.enabled = true;
		m_CanAttack = true;
		StartCoroutine(OnAttack());
	}

	public virtual IEnumerator OnAttack()
	{
		yield return null;
	}

	public void SetSpawner(EnemySpawner spawner)
	{
		m_Spawner = spawner;
	}

	private void OnTriggerEnter(Collider _collider)
	{
		if (_collider.tag == "HitCheck")
		{
			OnHit();
			if (!m_DelayDestroy) DestroySelf();
		}
	}

	public virtual void OnHit()
	{
		m_CanAttack = false;
		EnemyCount--;
		GameManager.Instance.DistractionCount++;

		AchievementManager.Instance.CheckDistractionStatus(GameManager.Instance.DistractionCount);

		if (GameManager.Instance.PlayerData.IsTutorialActive && !GameManager.Instance.TutorialComplete)
			UIManager.Instance.KeySpamController.DisableKey();
	}

	public virtual void DestroySelf()
	{
		m_Spawner.Despawn();
		m_Spawner.Spawn();

		Destroy(gameObject);
	}

	public virtual void OnDestroy()
	{
		m_Spawner.Despawn();
	}	
}
