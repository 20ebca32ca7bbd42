/*
 * Turns keyboard input into arm animations, sounds and progress changes, but only while the game
 * is not over, paused or showing a prompt. Outside boss mode, ArmController handles the punch,
 * spray, swat and code keys, gated by a cooldown and by the flags set through ActivateControls. In
 * boss mode, Update alternates between asking KeySpamController for a key and judging the next key
 * press, rewarding the spam key and penalising any other key. ActivateArm is the shared coroutine
 * that both starts the cooldown and swaps the visible arm for 0.3 seconds. Awake registers this
 * instance with GameManager and caches the first manipulator of each particle system.
 */
using ParticlePlayground;
using System.Collections;
using UnityEngine;

public class PlayerController : UMonoBehaviour
{
    [Header("GameObjects")]
    [SerializeField] private GameObject m_ArmIdle;
    [SerializeField] private GameObject m_ArmPunch;
    [SerializeField] private GameObject m_ArmTyping;
    [SerializeField] private GameObject m_ArmSprayCan;
    [SerializeField] private GameObject m_ArmFlySwatter;
    [SerializeField] private GameObject m_Woosh;

    [Header("Attack Fields")]
    [SerializeField] private float m_AttackRate;

    [Header("ParticlePlayground - Particles")]
    [SerializeField] public PlaygroundParticlesC MotivationParticles;
    [SerializeField] public PlaygroundParticlesC MotivationParticlesElGlitch;
    [SerializeField] public PlaygroundParticlesC MotivationParticlesDownFish;

    [Header("ParticlePlayground - Manipulators")]
    [SerializeField] [HideInInspector] public ManipulatorObjectC MotivationAbsorber;
    [SerializeField] [HideInInspector] public ManipulatorObjectC MotivationAbsorberElGlitch;
    [SerializeField] [HideInInspector] public ManipulatorObjectC MotivationAbsorberDownfish;

    [Header("ParticleSystem")]
    [SerializeField] private ParticleSystem m_SprayParticles;

    [Header("Audio")]
    [SerializeField] public AudioSource BuzzAudioSource;

    /// <summary>
    /// Cached emission module, so the spray action can switch emission on without fetching the
    /// module each time.
    /// </summary>
    private ParticleSystem.EmissionModule m_SprayParticlesEmission;

    /// <summary>
    /// Time before which ArmController ignores attack keys; ActivateArm pushes it forward by
    /// m_AttackRate.
    /// </summary>
    private float m_AttackNext;
    private bool m_CanPunch;
    private bool m_CanSwat;
    private bool m_CanSpray;
    /// <summary>
    /// True while a spam key has been requested in boss mode and is waiting to be pressed.
    /// </summary>
    private bool m_HasActiveKey;

    public void Awake()
    {
        m_ArmIdle.SetActive(true);
        m_ArmPunch.SetActive(false);
        m_ArmTyping.SetActive(false);
        m_ArmSprayCan.SetActive(false);
        m_ArmFlySwatter.SetActive(false);
        m_Woosh.SetActive(false);

        GameManager.Instance.PlayerController = this;

        // Each particle system must have at least one manipulator, or the [0] index throws here.
        MotivationAbsorber = MotivationParticles.manipulators[0];
        MotivationAbsorberElGlitch = MotivationParticlesElGlitch.manipulators[0];
        MotivationAbsorberDownfish = MotivationParticlesDownFish.manipulators[0];

        m_SprayParticlesEmission = m_SprayParticles.emission;

        // Detaching the spray particles makes them a root object, so they no longer follow the
        // player's transform.
        m_SprayParticles.transform.SetParent(null);
    }

    public void Update()
    {
        // An active prompt, such as an open tutorial modal, freezes all player input, along with
        // game over and pause.
        if (GameManager.Instance.isGameOver || UIManager.Instance.ActivePrompt || GameManager.Instance.isPaused)
            return;

        if (!GameManager.Instance.IsBossModeActive)
        {
            ArmController();
        }
        else
        {
            if (!m_HasActiveKey)
            {
                m_HasActiveKey = true;

                // On the first boss frame, or after a correct press, a new key is requested.
                // Presses are only judged from the next frame on.
                UIManager.Instance.KeySpamController.EnableKey(string.Empty, 0.05f);
            }
            else
            {
                // SPAM is set to None after a hit, so the same binding cannot score again until it
                // is assigned anew.
                if (KeyBindings.SPAM != KeyCode.None && Input.GetKeyDown(KeyBindings.SPAM))
                {
                    m_HasActiveKey = false;
                    KeyBindings.SPAM = KeyCode.None;

                    AudioManager.Instance.PlaySoundRandomPitch(SFXType.ProgressBarPositive.ToString());
                    StartCoroutine(ActivateArm(m_ArmTyping));

                    UIManager.Instance.UIController.PositiveEffect();

                    GameManager.Instance.AddCurrentProgress(15);

                    UIManager.Instance.KeySpamController.DisableKey();
                }
                else if (Input.anyKeyDown && !Input.GetKeyDown(KeyBindings.SPAM) && !Input.GetKeyDown(KeyBindings.PAUSE))
                {
                    AudioManager.Instance.PlaySoundRandomPitch(SFXType.BadMash.ToString());
                    UIManager.Instance.UIController.NegativeEffect();

                    // The penalty is capped so progress never drops below 1. With progress 10, the
                    // removal becomes 9 and leaves 1; with 20, the full 15 is removed leaving 5;
                    // with 0, the removal would be -1, but the check below skips it.
                    int progressRemoval = 15;
                    if (GameManager.Instance.currentProgress <= progressRemoval)
                    {
                        progressRemoval = GameManager.Instance.currentProgress - 1;
                    }

                    if (GameManager.Instance.currentProgress >= 1)
                    {
                        GameManager.Instance.RemoveCurrentProgress(progressRemoval);
                    }

                    UIManager.Instance.KeySpamController.ResetKey();
                }
            }
        }
    }

    /// <summary>
    /// With no arguments, all three attacks are enabled. The code key is not gated here but by
    /// GameManager.canCode.
    /// </summary>
    public void ActivateControls(bool _canPunch = true, bool _canSpray = true, bool _canSwat = true)
    {
        m_CanPunch = _canPunch;
        m_CanSpray = _canSpray;
        m_CanSwat = _canSwat;
    }

    private void ArmController()
    {
        // Only one action fires per frame. The else-if order gives punch priority over spray, swat
        // and code when several keys go down together.
        if (m_AttackNext < Time.time)
        {
            if (m_CanPunch && Input.GetKeyDown(KeyBindings.PUNCH))
            {
                AudioManager.Instance.PlaySound(SFXType.Woosh.ToString());
                StartCoroutine(ActivateArm(m_ArmPunch));
            }
            else if (m_CanSpray && Input.GetKeyDown(KeyBindings.SPRAY))
            {
                AudioManager.Instance.PlaySound("Steam Hit");
                StartCoroutine(ActivateArm(m_ArmSprayCan));

                // Restarting the simulation from time zero clears leftover spray before emission
                // is re-enabled and played.
                m_SprayParticles.Simulate(0, true, true);
                m_SprayParticlesEmission.enabled = true;
                m_SprayParticles.Play();
            }
            else if (m_CanSwat && Input.GetKeyDown(KeyBindings.SWAT))
            {
                AudioManager.Instance.PlaySound(SFXType.FlySwatterWhoosh.ToString());
                StartCoroutine(EnableWoosh());
                StartCoroutine(ActivateArm(m_ArmFlySwatter));
            }
            else if (Input.GetKeyDown(KeyBindings.CODE) && GameManager.Instance.canCode)
            {
                AudioManager.Instance.PlaySoundRandomPitch(SFXType.Typing.ToString());
                StartCoroutine(ActivateArm(m_ArmTyping));

                UIManager.Instance.UIController.PositiveEffect();

                GameManager.Instance.AddCurrentProgress(10);
            }
        }
    }

    /// <summary>
    /// Shows the swat woosh object for 0.1 seconds.
    /// </summary>
    private IEnumerator EnableWoosh()
    {
        m_Woosh.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        m_Woosh.SetActive(false);
    }

    /// <summary>
    /// Starts the cooldown, then shows the given arm for 0.3 seconds before restoring the idle arm.
    /// </summary>
    private IEnumerator ActivateArm(GameObject _gameObject)
    {
        m_AttackNext = Time.time + m_AttackRate;

        // The typing arm is shown alongside the idle arm; every other arm replaces it.
        if (_gameObject != m_ArmTyping)
        {
            m_ArmIdle.SetActive(false);
        }

        _gameObject.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        _gameObject.SetActive(false);
        m_ArmIdle.SetActive(true);
    }
}
