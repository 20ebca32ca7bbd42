/*
 * Shows one randomly chosen collectable sprite that fades in and drifts in endless looping tweens,
 * with a particle system carried on it and an edge-particle holder that follows it each frame.
 * Init must run first, since Update and OnCollected both use the sprite it picks. The object is
 * destroyed in one of two ways: a timed fade-out when Init was given true, or OnCollected flying
 * the sprite to a UI point. During the tutorial, the first collectable schedules the next tutorial
 * step, and m_IsDelayed tells the destroy handler whether that step is still pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ParticlePlayground;

/// <summary>
/// Item spawner.
/// </summary>
public class GameCollectableSpawner : UMonoBehaviour {
	[SerializeField, Header("GameObjects")] private GameObject m_EdgeParticleHolder;

	[SerializeField, Header("SpriteRenderers")] private List<SpriteRenderer> m_Collectables;

	[SerializeField, Header("Particles")] private ParticleSystem m_Particles;
	[SerializeField] private PlaygroundParticlesC m_EdgeParticles;

	[SerializeField, Header("Options")] private float m_Decay;

	private SpriteRenderer m_Collectable;

	private bool m_IsDelayed;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init(bool _canDecay) {
		// The int overload of Random.Range excludes its upper bound, so the index stays within
		// 0..Count-1.
		int _collectableIndex = Random.Range(0, m_Collectables.Count);
		m_Collectable = m_Collectables[_collectableIndex];

		// Parenting the particles to the chosen sprite makes them follow its drift. Scale and
		// position are reset so they sit at the sprite's origin.
		m_Particles.transform.SetParent(m_Collectable.transform);
		m_Particles.transform.localScale = Vector3.one;
		m_Particles.transform.localPosition = Vector3.zero;

		m_Collectable.gameObject.SetActive(true);

		AudioManager.Instance.PlaySound("CollectWhoosh");

		m_Collectable.color = ColorConstants.WhiteFadeOut;
		m_Collectable.DOFade(1f, 1f);

		// Random.Range(0, 2) yields 0 or 1, so the direction is -1 or 1. For -1, the sprite drifts
		// to y -1 over 5s, x -0.5 over 1.5s and z -0.5 over 2.5s, each looping back and forth
		// forever.
		float _direction = Random.Range(0, 2) == 0 ? -1 : 1;

		m_Collectable.transform.DOLocalMoveY(_direction, 5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		m_Collectable.transform.DOLocalMoveX(_direction / 2f, 1.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		m_Collectable.transform.DOLocalMoveZ(_direction / 2f, 2.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

		if (_canDecay) {
			// The fade-out begins m_Decay seconds after Init and reaches zero one second later,
			// then destroys the object.
			m_Collectable.DOFade(0f, 1f).SetDelay(m_Decay).OnComplete(HandleGameCollectableDestroy);
		}

		if (GameManager.Instance.PlayerData.IsTutorialActive && !GameManager.Instance.TutorialComplete) {
			if (!GameManager.Instance.InitialTutorialStepComplete) {
				GameManager.Instance.InitialTutorialStepComplete = true;

				StartCoroutine(DelayTutorial());
			}

			// A non-decaying collectable also turns off the key-spam prompt if that prompt is
			// active.
			if (!_canDecay) {
				if (UIManager.Instance.KeySpamController.isActive) {
					UIManager.Instance.KeySpamController.DisableKey();
				}
			}
		}
	}

	public void Update() {
		m_EdgeParticleHolder.transform.localPosition = m_Collectable.transform.localPosition;
	}

	/// <summary>
	/// Delays the tutorial.
	/// </summary>
	/// <returns>The tutorial.</returns>
	private IEnumerator DelayTutorial() {
		// The flag stays true for the half-second wait, so a destroy during the wait can skip the
		// second tutorial.
		m_IsDelayed = true;

		yield return new WaitForSeconds(0.5f);

		m_IsDelayed = false;

		GameManager.Instance.TutorialController.PlayNextTutorial();
	}

	private void HandleGameCollectableDestroy() {
		StopCoroutine(DelayTutorial());

		if (m_IsDelayed) {
			m_IsDelayed = false;
			GameManager.Instance.TutorialController.SkipSecondTutorial();
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Handles the collectable being collected.
	/// </summary>
	public void OnCollected() {
		GameManager.Instance.CollectGame();

		// The particles are moved back under this object before the sprite shrinks and flies away,
		// so they no longer follow the sprite's tweens.
		m_Particles.transform.SetParent(transform);
		m_Particles.transform.localScale = Vector3.one;
		m_Particles.transform.localPosition = Vector3.zero;

		m_EdgeParticles.transform.SetParent(transform);

		m_Particles.Stop();
		m_EdgeParticles.Emit(false);

		// Disabling the collider keeps the flying sprite from being collected again.
		Collider _collider = m_Collectable.GetComponent<Collider>();

		if (_collider != null) {
			_collider.enabled = false;
		}

		// Killing the endless drift tweens stops them from fighting the scale and move tweens. The
		// sprite then shrinks and flies to the UI collect point over 0.5s before the object is
		// destroyed.
		m_Collectable.transform.DOKill();
		m_Collectable.transform.DOScale(0.1f, 0.5f);
		m_Collectable.transform.DOMove(UIManager.Instance.UIController.CollectPosition.position, 0.5f).SetEase(Ease.InSine).OnComplete(HandleGameCollectableDestroy);
	}
}
