/*
 * An enemy that, in Awake, blocks coding, starts its growl and the shared buzz, and sets up a
 * particle manipulator that pulls the player's ElGlitch motivation particles toward
 * m_MotivationAbsorber. Its entrance tween lasts 0.25 seconds and then hands off to
 * HandleDOTweenInOnComplete. OnAttack drains progress in cycles while attacking is allowed. OnHit
 * undoes the particle setup and feeds the kill counter to AchievementManager, and OnDestroy gives
 * coding back.
 */
using UnityEngine;
using DG.Tweening;
using ParticlePlayground;
using System.Collections;

public class ElGlitch : AbstractEnemy
{

    private const float ANIM_IN_SPEED = 0.25f;

    [SerializeField] private SpriteRenderer m_Sprite;
    [SerializeField] private float m_Offset;
    [SerializeField] private Transform m_MotivationAbsorber;

    private ManipulatorObjectC m_Manipulator;

    public void Awake ()
    {
        GameManager.Instance.SetCoding(false);

        // The growl gets its own source and takes a snapshot of the effects volume, so a later
        // volume change does not reach it.
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = AssetManager.Instance.GetAsset<AudioClip>("ElGlitchGrowl");
        audioSource.loop = false;
        audioSource.volume = AudioManager.Instance.GetEffectVolume;
        audioSource.Play();

        m_Manipulator = PlaygroundC.ManipulatorObject(m_MotivationAbsorber, GameManager.Instance.PlayerController.MotivationParticlesElGlitch);
        m_Manipulator.size = 30.0f;
        m_Manipulator.strength = 10.0f;
        GameManager.Instance.PlayerController.MotivationAbsorberElGlitch.enabled = false;
        GameManager.Instance.PlayerController.MotivationParticlesElGlitch.Emit(true);

        // The buzz is shared through PlayerController, so a second enemy arriving while it plays
        // does not restart it.
        if (!GameManager.Instance.PlayerController.BuzzAudioSource.isPlaying)
        {
            GameManager.Instance.PlayerController.BuzzAudioSource.volume = AudioManager.Instance.GetEffectVolume;
            GameManager.Instance.PlayerController.BuzzAudioSource.Play();
        }

        if (GameManager.Instance.PlayerData.IsTutorialActive && !GameManager.Instance.TutorialComplete)
        {
            UIManager.Instance.KeySpamController.EnableKey(KeyBindings.PUNCH.ToString(), 0.2f);
        }
        
        // The collider is turned off before the entrance, and the end position moves up and left
        // by m_Offset: an offset of 2 gives (-2, 2, 0).
        collider.enabled = false;
        m_EnemyCount++;
        Vector3 endPosition = transform.position + new Vector3(-m_Offset, m_Offset, 0);
        m_Sprite.color = ColorConstants.WhiteFadeOut;
        m_Sprite.DOColor(ColorConstants.WhiteFadeIn, ANIM_IN_SPEED);
        transform.localScale = Vector3.zero;
        transform.DOScale(new Vector3(1, 1, 1), ANIM_IN_SPEED).SetEase(Ease.OutBack);
        transform.DOMove(endPosition, ANIM_IN_SPEED).SetEase(Ease.Linear).OnComplete(() => HandleDOTweenInOnComplete());
    }

    public override IEnumerator OnAttack()
    {
        while (!GameManager.Instance.isGameOver)
        {
            if (m_CanAttack)
            {
                // Each cycle waits 0.5 s and checks m_CanAttack again, so a hit during the wait
                // stops the attack. It then removes RoundToInt(100 * 0.1) = 10 progress and waits
                // again, so from 50 progress five cycles reach 0 and game over.
                yield return new WaitForSeconds(0.5f);

                if (!m_CanAttack)
                {
                    yield break;
                }

                UIManager.Instance.UIController.NegativeEffect();
                GameManager.Instance.RemoveCurrentProgress(Mathf.RoundToInt(GameManager.TOTAL_PROGRESS * 0.1f));
                UIManager.Instance.UIController.AddBloodSplatter(0.2f);
                yield return new WaitForSeconds(0.5f);
            }

            yield return null;
        }
    }

    public override void OnHit()
    {
        base.OnHit();
        AudioManager.Instance.PlaySoundLowPitch("Slap", 0.15f);
        Camera.main.DOShakePosition(ANIM_IN_SPEED, 1.0f, 20, 90.0f);
        GameManager.Instance.PlayerController.MotivationParticlesElGlitch.manipulators.Remove(m_Manipulator);

        // m_EnemyCount is read after base.OnHit; the buzz pauses only at zero or below, and a
        // negative count is clamped back to 0.
        if (m_EnemyCount <= 0)
        {
            m_EnemyCount = 0;
            GameManager.Instance.PlayerController.BuzzAudioSource.Pause();
        }

        GameManager.Instance.PlayerController.MotivationAbsorberElGlitch.enabled = true;
        GameManager.Instance.PlayerController.MotivationParticlesElGlitch.Emit(false);

        GameManager.Instance.ElGlitchCount++;
        AchievementManager.Instance.CheckElGlitchStatus(GameManager.Instance.ElGlitchCount);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        GameManager.Instance.SetCoding(true);
    }
}
