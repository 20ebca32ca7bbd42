/*
 * Runs the title screen. Awake resets game state and tutorial flags, parks the options and credits
 * panels invisible at the start marker, and fades the blocker out. It then loads the saved volume,
 * tutorial and windowed settings into the controls, starts the title music, and hooks up
 * listeners. Options and credits are toggled panels sharing the same start and end markers.
 * Opening one first closes the other through its handler, so at most one is open at a time. Play
 * fades the blocker in and then loads MainGame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuModal : UMonoBehaviour
{
    [Header("Title Screen Overlays"), SerializeField]
    private Image m_Blocker;

    [SerializeField] private Image m_LightFlicker;

    [Header("Title Screen Buttons"), SerializeField]
    private Button m_PlayButton;

    [SerializeField] private Button m_OptionsButton;
    [SerializeField] private CustomButton m_OptionsCustomButton;
    [SerializeField] private Button m_CreditsButton;
    [SerializeField] private CustomButton m_CreditsCustomButton;
    [SerializeField] private Button m_QuitButton;

    [Header("RectTransforms"), SerializeField]
    private RectTransform m_MenuStartPosition;

    [SerializeField] private RectTransform m_MenuEndPosition;

    [Header("Options Menu"), SerializeField]
    private RectTransform m_OptionsLayout;

    [SerializeField] private CanvasGroup m_OptionsCanvasGroup;
    [SerializeField] private Slider m_EffectsVolume;
    [SerializeField] private Slider m_MusicVolume;
    [SerializeField] private Toggle m_TutorialToggle;
    [SerializeField] private Toggle m_WindowedToggle;

    [Header("Credits Menu"), SerializeField]
    private RectTransform m_CreditsLayout;

    [SerializeField] private CanvasGroup m_CreditsCanvasGroup;

    /// <summary>
    /// These flags track which panel is open. Each handler flips its own flag, so a second click on
    /// the same button closes that panel.
    /// </summary>
    private bool m_OptionsMenuSelected;
    private bool m_CreditsMenuSelected;


    private void Awake()
    {
        GameManager.Instance.ResetGame();
        GameManager.Instance.IntroComplete = false;
        GameManager.Instance.TutorialComplete = false;
        GameManager.Instance.InitialTutorialStepComplete = false;

        m_OptionsLayout.anchoredPosition = m_MenuStartPosition.anchoredPosition;
        m_OptionsCanvasGroup.alpha = 0f;
        m_OptionsCanvasGroup.interactable = false;

        m_CreditsLayout.anchoredPosition = m_MenuStartPosition.anchoredPosition;
        m_CreditsCanvasGroup.alpha = 0f;
        m_CreditsCanvasGroup.interactable = false;

        // The blocker fades to alpha 0 over one second to reveal the menu.
        m_Blocker.gameObject.SetActive(true);
        m_Blocker.color = ColorConstants.BlackFadeIn;
        m_Blocker.DOKill();
        m_Blocker.DOFade(0f, 1f);
        m_LightFlicker.gameObject.SetActive(true);

        // Volumes are applied to AudioManager before the sliders read them back from it.
        AudioManager.Instance.SetMusicVolume(GameManager.Instance.PlayerData.MusicVolume);
        AudioManager.Instance.SetSoundVolume(GameManager.Instance.PlayerData.EffectsVolume);

        // Controls are filled before AddListeners runs, so these assignments don't fire the
        // handlers and re-save the same settings.
        m_TutorialToggle.isOn = GameManager.Instance.PlayerData.IsTutorialActive;
        m_WindowedToggle.isOn = GameManager.Instance.PlayerData.WindowedMode;

        m_EffectsVolume.value = AudioManager.Instance.GetEffectVolume;
        m_MusicVolume.value = AudioManager.Instance.GetMusicVolume;

        AudioManager.Instance.PlayMusic("TitleScreenThemeMusic", true);

        this.AddListeners();
    }

    private void AddListeners()
    {
        m_PlayButton.onClick.AddListener(HandlePlayButtonOnClick);
        m_OptionsButton.onClick.AddListener(HandleOptionsButtonOnClick);
        m_CreditsButton.onClick.AddListener(HandleCreditsButtonOnClick);
        m_QuitButton.onClick.AddListener(HandleQuitButtonOnClick);

        m_EffectsVolume.onValueChanged.AddListener(HandleEffectsVolumeOnValueChanged);
        m_MusicVolume.onValueChanged.AddListener(HandleMusicVolumeOnValueChanged);

        m_TutorialToggle.onValueChanged.AddListener(HandleTutorialToggleOnValueChanged);
        m_WindowedToggle.onValueChanged.AddListener(HandleWindowedModeToggleOnValueChanged);
    }

    private void OnDisable()
    {
        m_PlayButton.onClick.RemoveListener(HandlePlayButtonOnClick);
        m_OptionsButton.onClick.RemoveListener(HandleOptionsButtonOnClick);
        m_CreditsButton.onClick.RemoveListener(HandleCreditsButtonOnClick);
        m_QuitButton.onClick.RemoveListener(HandleQuitButtonOnClick);

        m_EffectsVolume.onValueChanged.RemoveListener(HandleEffectsVolumeOnValueChanged);
        m_MusicVolume.onValueChanged.RemoveListener(HandleMusicVolumeOnValueChanged);

        m_TutorialToggle.onValueChanged.RemoveListener(HandleTutorialToggleOnValueChanged);
        m_WindowedToggle.onValueChanged.RemoveListener(HandleWindowedModeToggleOnValueChanged);
    }

    /// <summary>
    /// Waits 0.5 s, then shows the sign-in window if no user is signed in or the signed-in window
    /// otherwise, and adds listeners.
    /// </summary>
    private IEnumerator DelayGameJoltSignIn()
    {
        yield return new WaitForSeconds(0.5f);

        if (GameJolt.API.Manager.Instance.CurrentUser == null)
        {
            GameJolt.UI.Manager.Instance.ShowSignIn();
        }
        else
        {
            GameJolt.UI.Manager.Instance.ShowSignedInWindow();
        }

        this.AddListeners();
    }

    private void HandlePlayButtonOnClick()
    {
        // The scene loads only once the one-second fade to black completes.
        m_Blocker.DOFade(1f, 1f).OnComplete(() => { SceneManager.LoadScene("MainGame"); });
    }

    private void HandleOptionsButtonOnClick()
    {
        // Closes the open credits panel through its own handler. Options is still closed at that
        // point, so that handler doesn't call back here.
        if (m_CreditsMenuSelected)
        {
            m_CreditsCustomButton.SetActive(false);
            HandleCreditsButtonOnClick();
        }

        // The same 0.25 s drives both the slide and the fade.
        var speed = 0.25f;

        m_OptionsMenuSelected = !m_OptionsMenuSelected;
        m_OptionsCustomButton.SetActive(m_OptionsMenuSelected);

        var position = m_OptionsMenuSelected
            ? m_MenuEndPosition.anchoredPosition
            : m_MenuStartPosition.anchoredPosition;

        m_OptionsLayout.DOKill();
        // Only Y is tweened, so the panel keeps its current X.
        m_OptionsLayout.DOAnchorPosY(position.y, speed);

        var fade = m_OptionsMenuSelected ? 1f : 0f;

        // Interactivity switches at once, so a closing panel stops taking input while it is still
        // fading out.
        m_OptionsCanvasGroup.interactable = m_OptionsMenuSelected;

        m_OptionsCanvasGroup.DOKill();
        var alpha = m_OptionsCanvasGroup.alpha;
        // Tweens a local copy of the alpha and copies it into the canvas group on each update. The
        // null check skips the write once the group is destroyed, for example after a scene load
        // mid-fade.
        DOTween.To(() => alpha, value => alpha = value, fade, speed).OnUpdate(() =>
        {
            if (m_OptionsCanvasGroup != null)
            {
                m_OptionsCanvasGroup.alpha = alpha;
            }
        });
    }

    private void HandleCreditsButtonOnClick()
    {
        // Mirror of the options handler: closes the options panel first, and the options handler
        // sees credits still closed, so it doesn't loop.
        if (m_OptionsMenuSelected)
        {
            m_OptionsCustomButton.SetActive(false);
            HandleOptionsButtonOnClick();
        }

        var speed = 0.25f;

        m_CreditsMenuSelected = !m_CreditsMenuSelected;
        m_CreditsCustomButton.SetActive(m_CreditsMenuSelected);

        var position = m_CreditsMenuSelected
            ? m_MenuEndPosition.anchoredPosition
            : m_MenuStartPosition.anchoredPosition;

        m_CreditsLayout.DOKill();
        m_CreditsLayout.DOAnchorPosY(position.y, speed);

        var fade = m_CreditsMenuSelected ? 1f : 0f;
        m_CreditsCanvasGroup.DOKill();
        var alpha = m_CreditsCanvasGroup.alpha;
        DOTween.To(() => alpha, value => alpha = value, fade, speed).OnUpdate(() =>
        {
            if (m_CreditsCanvasGroup != null)
            {
                m_CreditsCanvasGroup.alpha = alpha;
            }
        });
    }

    private void HandleQuitButtonOnClick()
    {
        Application.Quit();
    }

    private void HandleTrophiesButtonOnClick()
    {
        GameJolt.UI.Manager.Instance.ShowTrophies();
    }

    private void HandleTutorialToggleOnValueChanged(bool _value)
    {
        GameManager.Instance.PlayerData.SetTutorialActive(_value);
    }

    private void HandleWindowedModeToggleOnValueChanged(bool _value)
    {
        GameManager.Instance.PlayerData.SetWindowedMode(_value);
    }

    private void HandleEffectsVolumeOnValueChanged(float _value)
    {
        // Applies the volume immediately and stores it in PlayerData, which Awake reads back on
        // the next visit.
        AudioManager.Instance.SetSoundVolume(_value);
        GameManager.Instance.PlayerData.SetEffectsVolume(_value);
    }

    
    private void HandleMusicVolumeOnValueChanged(float _value)
    {
        AudioManager.Instance.SetMusicVolume(_value);
        GameManager.Instance.PlayerData.SetMusicVolume(_value);
    }
}
