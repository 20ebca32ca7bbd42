/*
 * Chains six tutorial modals. Each close button's listener closes its modal and records the
 * following modal as m_NextTutorial, so the next one only appears when PlayNextTutorial is called.
 * PlayTutorial opens the welcome modal. While a modal is open, ActivePrompt stays true, which
 * freezes PlayerController. Closing the last modal marks the tutorial complete and destroys the
 * controller after its listeners are removed.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class TutorialController : AbstractController
{
    [Header("Positions")]
    [SerializeField] private RectTransform m_EndPosition;

    [Header("Tutorial Modals")]
    [SerializeField] private TutorialModal m_WelcomeIntro;
    [SerializeField] private TutorialModal m_GameBoxIntro;
    [SerializeField] private TutorialModal m_IdeaFairyIntro;
    [SerializeField] private TutorialModal m_ElGlitchIntro;
    [SerializeField] private TutorialModal m_DownfishIntro;
    [SerializeField] private TutorialModal m_CreepIntro;

    private Action NextTutorialOnComplete;
    private TutorialModal m_NextTutorial;
    private Vector2 m_StartPosition;

    public void Awake()
    {
        m_StartPosition.y = -Screen.height * 2;

        AddListeners();
    }

    public void AddListeners()
    {
        m_WelcomeIntro.CloseButton.onClick.AddListener(() => HandleCloseButtonOnClick(m_WelcomeIntro, m_GameBoxIntro));
        m_GameBoxIntro.CloseButton.onClick.AddListener(() => HandleCloseButtonOnClick(m_GameBoxIntro, m_IdeaFairyIntro));
        m_IdeaFairyIntro.CloseButton.onClick.AddListener(() => HandleCloseButtonOnClick(m_IdeaFairyIntro, m_ElGlitchIntro));
        m_ElGlitchIntro.CloseButton.onClick.AddListener(() => HandleCloseButtonOnClick(m_ElGlitchIntro, m_DownfishIntro));
        m_DownfishIntro.CloseButton.onClick.AddListener(() => HandleCloseButtonOnClick(m_DownfishIntro, m_CreepIntro));
        // A null next modal marks the creep intro as the last one.
        m_CreepIntro.CloseButton.onClick.AddListener(() => HandleCloseButtonOnClick(m_CreepIntro, null));
    }

    public void RemoveListeners()
    {
        m_WelcomeIntro.CloseButton.onClick.RemoveAllListeners();
        m_GameBoxIntro.CloseButton.onClick.RemoveAllListeners();
        m_IdeaFairyIntro.CloseButton.onClick.RemoveAllListeners();
        m_ElGlitchIntro.CloseButton.onClick.RemoveAllListeners();
        m_DownfishIntro.CloseButton.onClick.RemoveAllListeners();
        m_CreepIntro.CloseButton.onClick.RemoveAllListeners();
    }

    public void PlayTutorial()
    {
        BeginTutorial(m_WelcomeIntro);
    }

    /// <summary>
    /// The callback is stored, not cleared after use. It runs on every later modal close until it
    /// is replaced.
    /// </summary>
    public void PlayNextTutorial(Action onComplete = null)
    {
        BeginTutorial(m_NextTutorial);
        NextTutorialOnComplete = onComplete;
    }

    /// <summary>
    /// This only skips the game-box intro if called after the welcome modal closes; otherwise that
    /// close sets m_NextTutorial back to the game-box intro.
    /// </summary>
    public void SkipSecondTutorial()
    {
        m_NextTutorial = m_IdeaFairyIntro;
    }

    private void BeginTutorial(TutorialModal _modal)
    {
        UIManager.Instance.ActivePrompt = true;

        UIManager.Instance.Blocker.Show();
        _modal.gameObject.SetActive(true);

        RectTransform modalRectTrans = _modal.GetComponent<RectTransform>();
        // Each modal starts two screen heights below (for example, y = -2160 at 1080 px) and
        // slides up to m_EndPosition in 0.5 s.
        modalRectTrans.anchoredPosition = new Vector2(0f, -Screen.height * 2);
        modalRectTrans.DOAnchorPosY(m_EndPosition.anchoredPosition.y, 0.5f).SetEase(Ease.OutBack);

        AudioManager.Instance.PlaySound(SFXType.PaperNoise.ToString());
    }

    private void HandleCloseButtonOnClick(TutorialModal _currentModal, TutorialModal _nextModal)
    {
        UIManager.Instance.Blocker.Hide();

        // Removing the listeners before the close animation keeps a second click from running this
        // handler again.
        _currentModal.CloseButton.onClick.RemoveAllListeners();

        _currentModal.CloseModal(() =>
        {
            UIManager.Instance.ActivePrompt = false;

            if (NextTutorialOnComplete != null)
            {
                NextTutorialOnComplete();
            }

            // Closing the welcome modal also enables the progress bar and shows the CODE key
            // prompt.
            if (_currentModal == m_WelcomeIntro)
            {
                UIManager.Instance.UIController.EnableProgressBar();
                UIManager.Instance.KeySpamController.EnableKey(KeyBindings.CODE.ToString(), 0.2f);
            }

            if (_nextModal != null)
            {
                m_NextTutorial = _nextModal;
            }
            else
            {
                GameManager.Instance.TutorialComplete = true;
                DestroySelf();
            }
        });
    }
    /// <summary>
    /// Listeners are removed before the base destroy runs.
    /// </summary>
    public override void DestroySelf()
    {
        RemoveListeners();

        base.DestroySelf();
    }
}
