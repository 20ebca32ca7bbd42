/*
 * An enemy that laughs, pulls the player's main motivation particles toward m_MotivationAbsorber
 * through a manipulator, and fades in at a point shifted left of where it spawned. The fade hands
 * off to HandleDOTweenInOnComplete, and OnAttack drains progress in cycles while attacking is
 * allowed. OnHit leaves a short-lived splat, gives the particles back to the player's absorber,
 * and passes the kill count to AchievementManager. Update keeps its draw order in step with its
 * depth relative to the spawn point.
 */
using UnityEngine;
using DG.Tweening;
using ParticlePlayground;
using System.Collections;

public class IdeaFairy : AbstractEnemy
{

    [SerializeField] private SpriteRenderer m_Sprite;
    [SerializeField] private float m_OffsetX;
    [SerializeField] private float m_RotationSpeed;
    [SerializeField] private AnimationCurve m_ParticleLifetimeStrength;
    [SerializeField] private DOTweenPath m_Path;
    [SerializeField] private Transform m_MotivationAbsorber;

    private Vector3 m_OriginPosition;
    private ManipulatorObjectC m_Manipulator;

    public void Awake ()
    {
        collider.enabled = false;
        m_EnemyCount++;

        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = AssetManager.Instance.GetAsset<AudioClip>("IdeaFairyLaugh");
        audioSource.loop = false;
        audioSource.volume = AudioManager.Instance.GetEffectVolume;
        audioSource.Play();

        m_Manipulator = PlaygroundC.ManipulatorObject(m_MotivationAbsorber, GameManager.Instance.PlayerController.MotivationParticles);
        m_Manipulator.size = 30.0f;
        m_Manipulator.strength = 10.0f;
        // Unlike ElGlitch, this manipulator also takes the inspector's particleLifetimeStrength
        // curve.
        m_Manipulator.particleLifetimeStrength = m_ParticleLifetimeStrength;
        GameManager.Instance.PlayerController.MotivationAbsorber.enabled = false;
        GameManager.Instance.PlayerController.MotivationParticles.Emit(true);

        if (!GameManager.Instance.PlayerController.BuzzAudioSource.isPlaying)
        {
            GameManager.Instance.PlayerController.BuzzAudioSource.volume = AudioManager.Instance.GetEffectVolume;
            GameManager.Instance.PlayerController.BuzzAudioSource.Play();
        }

        if (GameManager.Instance.PlayerData.IsTutorialActive && !GameManager.Instance.TutorialComplete)
        {
            UIManager.Instance.KeySpamController.EnableKey(KeyBindings.SWAT.ToString(), 0.2f);
        }

        // The spawn position is kept as the depth reference for Update before the fairy is moved
        // m_OffsetX to the left, and that move leaves z unchanged.
        m_OriginPosition = transform.position;

        Vector3 endPosition = m_OriginPosition + new Vector3(-m_OffsetX, 0, 0);
        transform.position = endPosition;

        m_Sprite.color = ColorConstants.WhiteFadeOut;
        // The fade starts after 0.5 s and lasts 1 s, so HandleDOTweenInOnComplete runs about 1.5 s
        // after Awake.
        m_Sprite.DOFade(1.0f, 1.0f).SetDelay(0.5f).OnComplete(() => HandleDOTweenInOnComplete());
    }

    public void Update ()
    {
        // A greater z than the spawn point draws behind with order -1 and a nearer z draws in
        // front with 2; the exact float comparison gives 0 only at the spawn depth.
        if (transform.position.z > m_OriginPosition.z)
        {
            m_Sprite.sortingOrder = -1;
        }
        else if (transform.position.z == m_OriginPosition.z)
        {
            m_Sprite.sortingOrder = 0;
        }
        else
        {
            m_Sprite.sortingOrder = 2;
        }
    }

    public override IEnumerator OnAttack()
    {
        while (!GameManager.Instance.isGameOver)
        {
            if (m_CanAttack)
            {
                yield return new WaitForSeconds(0.5f);

                if (!m_CanAttack)
                {
                    yield break;
                }

                UIManager.Instance.UIController.NegativeEffect();
                // Each cycle costs RoundToInt(100 * 0.05) = 5 progress, half of ElGlitch's 10, so
                // from 50 progress it takes ten cycles, about ten seconds, to reach 0.
                GameManager.Instance.RemoveCurrentProgress(Mathf.RoundToInt(GameManager.TOTAL_PROGRESS * 0.05f));
                UIManager.Instance.UIController.AddBloodSplatter(0.15f);
                yield return new WaitForSeconds(0.5f);
            }

            yield return null;
        }
    }

    public override void OnHit ()
    {
        base.OnHit();
        AudioManager.Instance.PlaySoundHighPitch("Slap", 0.15f);
        Camera.main.DOShakeRotation(0.25f, 5.0f, 20, 90.0f);

        GameObject splatter = GameObject.Instantiate(AssetManager.Instance.GetAsset<GameObject>("Splat"));
        splatter.transform.position = transform.position;
        // The splat gets a random rotation from 0 to 360 degrees and is destroyed 0.1 s later, at
        // the end of this method.
        splatter.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0.0f, 360.0f));

        GameManager.Instance.PlayerController.MotivationParticles.manipulators.Remove(m_Manipulator);

        if (m_EnemyCount <= 0)
        {
            m_EnemyCount = 0;
            GameManager.Instance.PlayerController.BuzzAudioSource.Pause();
        }

        GameManager.Instance.PlayerController.MotivationAbsorber.enabled = true;
        GameManager.Instance.PlayerController.MotivationParticles.Emit(false);

        GameManager.Instance.IdeaFairyCount++;
        AchievementManager.Instance.CheckIdeaFairyStatus(GameManager.Instance.IdeaFairyCount);

        GameObject.Destroy(splatter, 0.1f);
    }
}
