/*
 * Drives one downfish enemy. On creation it plays its sound, hooks a particle manipulator onto the
 * player's downfish motivation particles, fades in and slides sideways, then repeatedly drains
 * progress until sprayed. A hit runs a 2.5 second drift-and-fade and only then destroys the
 * object, which is why m_DelayDestroy is set. The buzz sound belongs to the player controller, so
 * it starts with the first fish and pauses only when the enemy count reaches zero.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using ParticlePlayground;

public class Downfish : AbstractEnemy
{
	private const float ANIM_IN_SPEED = 0.5f;

	[SerializeField] private SpriteRenderer m_Sprite;
	[SerializeField] private float m_Offset;
	[SerializeField] private float m_BounceAmount;
	[SerializeField] private Transform m_MotivationAbsorber;

	private ManipulatorObjectC m_Manipulator;

	private void Awake()
	{
		// Kept off until the entry tween ends, so the fish cannot be hit before
		// HandleDOTweenInOnComplete turns it on.
		collider.enabled = false;
		EnemyCount++;

		AudioSource audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = AssetManager.Instance.GetAsset<AudioClip>("DownfishSound");
		audioSource.loop = false;
		audioSource.volume = AudioManager.Instance.GetEffectVolume;
		audioSource.Play();

		m_Manipulator = PlaygroundC.ManipulatorObject(m_MotivationAbsorber, GameManager.Instance.PlayerController.MotivationParticlesDownFish);
		m_Manipulator.size = 30;
		m_Manipulator.strength = 15;
		GameManager.Instance.PlayerController.MotivationAbsorberDownfish.enabled = false;
		GameManager.Instance.PlayerController.MotivationParticlesDownFish.Emit(true);

		if (!GameManager.Instance.PlayerController.BuzzAudioSource.isPlaying)
		{
			GameManager.Instance.PlayerController.BuzzAudioSource.volume = AudioManager.Instance.GetEffectVolume;
			GameManager.Instance.PlayerController.BuzzAudioSource.Play();
		}

		if (GameManager.Instance.PlayerData.IsTutorialActive && !GameManager.Instance.TutorialComplete)
			UIManager.Instance.KeySpamController.EnableKey(KeyBindings.SPRAY.ToString(), 0.2f);

		m_DelayDestroy = true;

		m_Sprite.color = ColorConstants.WhiteFadeOut;
		m_Sprite.DOColor(ColorConstants.WhiteFadeIn, ANIM_IN_SPEED);

		// Random.Range with int bounds excludes 2, so this picks -1 or 1 and the endless bob
		// starts up or down at random.
		float reverse = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
		m_Sprite.transform.DOLocalMoveY(reverse, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);


		// When the 0.5 s move ends, the base class enables the collider and starts OnAttack.
		Vector3 movePosition = position + new Vector3(m_Offset, 0, 0);
		transform.DOMove(movePosition, ANIM_IN_SPEED).OnComplete(() => {
			HandleDOTweenInOnComplete();
		});
	}

	public override IEnumerator OnAttack()
	{
		// Each attack cycle takes about 1 s: wait 0.5 s, recheck m_CanAttack in case a hit landed
		// during the wait, then cost 10 progress and add 0.15 blood alpha, then wait 0.5 s.
		while (!GameManager.Instance.isGameOver)
		{
			if (m_CanAttack)
			{
				 yield return new WaitForSeconds(ANIM_IN_SPEED);
				 if (!m_CanAttack) yield break;

				UIManager.Instance.UIController.NegativeEffect();
				GameManager.Instance.RemoveCurrentProgress(10);
				UIManager.Instance.UIController.AddBloodSplatter(0.15f);
				 yield return new WaitForSeconds(ANIM_IN_SPEED);
			}

			yield return null;
		}
	}

	public override void OnHit()
	{
		base.OnHit();
		// Off at once: a second spray during the 2.5s fade-out must not count the fish again.
		collider.enabled = false;

		m_CanAttack = false;
		StopCoroutine(OnAttack());
		Camera.main.DOShakePosition(1, 0.25f);

		GameManager.Instance.PlayerController.MotivationParticlesDownFish.manipulators.Remove(m_Manipulator);

		if (EnemyCount <= 0)
		{
			EnemyCount = 0;
			GameManager.Instance.PlayerController.BuzzAudioSource.Pause();
		}

		GameManager.Instance.PlayerController.MotivationAbsorberDownfish.enabled = true;
		GameManager.Instance.PlayerController.MotivationParticlesDownFish.Emit(false);

		GameManager.Instance.DownfishCount++;

		AchievementManager.Instance.CheckDownfishStatus(GameManager.Instance.DownfishCount);

		m_Sprite.transform.DOLocalMoveX(-3f, ANIM_IN_SPEED * 5).SetEase(Ease.OutSine);
		m_Sprite.DOColor(new Color(0f, 0.5f, 0f, 0.0f), ANIM_IN_SPEED * 5).OnComplete(DestroySelf);
	}
}
