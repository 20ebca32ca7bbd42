/*
 * Runs a clickable jump scare. EnableJumpScare starts a loop that keeps the collider off for 30 s,
 * then on for 5 s. A click inside that window calls ActivateJumpScare. That stops the loop and
 * sets m_IsDisabled, which nothing here clears, so the scare happens at most once. It then shows
 * the bear, plays the sound, checks the achievement, and shakes the camera and the bear until the
 * rotation shake hides it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class JumpScareController : MonoBehaviour {

	[SerializeField] GameObject ScaryBear;
	[SerializeField] Collider Collider;

	private bool m_CanScare;
	private bool m_IsDisabled;
	private Coroutine m_JumpScareTimer;

	private const float TIMER_COOLDOWN = 30.0f;
	private const float TIMER_ACTIVE = 5.0f;

	private const float SCARE_DURATION = 0.5f;


	public void Awake()
	{
		GameManager.Instance.JumpScareController = this;
		ScaryBear.SetActive( false);
		// OnMouseDown needs an enabled collider, so the scare cannot trigger before its window
		// opens.
		Collider.enabled = false;
	}


	public void EnableJumpScare()
	{
		// Calling this again starts a second loop and keeps only the newest handle.
		m_JumpScareTimer = StartCoroutine( JumpScareTimer());
	}


	IEnumerator JumpScareTimer()
	{
		while( !m_IsDisabled)
		{
			Collider.enabled = false;
			m_CanScare = false;

			yield return new WaitForSeconds( TIMER_COOLDOWN);

			Collider.enabled = true;
			m_CanScare = true;

			yield return new WaitForSeconds( TIMER_ACTIVE);
		}
	}


	void OnMouseDown()
	{
		if( m_CanScare && !m_IsDisabled)
		{
			ActivateJumpScare();
		}
	}

	public void ActivateJumpScare()
	{
		// Can also be called directly, without a timer running.
		if( m_JumpScareTimer != null)
		{
			StopCoroutine( m_JumpScareTimer);
			m_JumpScareTimer = null;
		}

		m_IsDisabled = true;
		Collider.enabled = false;
		m_CanScare = false;

		ScaryBear.SetActive( true);

		AudioManager.Instance.PlaySound( "JumpScare", 0.0f, 1.0f);
		AchievementManager.Instance.CheckJumpScareStatus();

		Camera.main.transform.DOShakePosition( 0.2f, 1.0f, 20).SetEase( Ease.OutBounce);
		ScaryBear.transform.DOShakeScale( SCARE_DURATION, new Vector3( 0.95f, 0.95f, 0.0f), 30, 180.0f).SetEase( Ease.OutBounce);
		ScaryBear.transform.DOShakePosition( SCARE_DURATION, 50, 30, 180.0f, true).SetEase( Ease.OutBounce);
		// Only the rotation shake hides the bear; all three shakes share SCARE_DURATION.
		ScaryBear.transform.DOShakeRotation( SCARE_DURATION, new Vector3( 0.0f, 0.0f, 45.0f), 30, 180.0f).SetEase( Ease.OutBounce).OnComplete(()=>{
			ScaryBear.SetActive(false);
		});
	}
}
