/*
 * Drives a pause panel that slides in from a start anchor and holds three sub-panels: pause,
 * options and quit. Each sub-panel is a CanvasGroup that is swapped by fades. Every tween uses
 * SetUpdate(true), so it runs on unscaled time and still animates while the game is paused. Pause
 * opens the panel. Resume, or the pause key, slides the panel to the end anchor, hides the
 * blocker, calls GameManager.Pause and deactivates the object. The two sliders push volume changes
 * to AudioManager, to the player data and to the player's buzz source.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Pause modal.
/// </summary>
public class PauseModal : AbstractModal {
	[SerializeField, Header("RectTransforms")] private RectTransform m_RectTransform;
	[SerializeField] private RectTransform m_StartPosition;
	[SerializeField] private RectTransform m_EndPosition;

	[SerializeField, Header("Pause Menu")] private CanvasGroup m_PauseCanvasGroup;
	[SerializeField] private Button m_ResumeButton;
	[SerializeField] private Button m_OptionsButton;
	[SerializeField] private Button m_QuitButton;


	[SerializeField, Header("Options Menu")] private CanvasGroup m_OptionsCanvasGroup;
	[SerializeField] private Slider m_EffectsVolume;
	[SerializeField] private Slider m_MusicVolume;
	[SerializeField] private Button m_OptionsBackButton;

	[SerializeField, Header("Quit Menu")] private CanvasGroup m_QuitCanvasGroup;
	[SerializeField] private Button m_QuitYesButton;
	[SerializeField] private Button m_QuitNoButton;

	/// <summary>
	/// Awake runs before OnEnable adds the slider listeners, so loading the saved volumes here does
	/// not trigger the change handlers. Hiding the options and quit panels leaves only the pause
	/// panel visible.
	/// </summary>
	public void Awake() {
		m_QuitCanvasGroup.interactable = false;
		m_QuitCanvasGroup.alpha = 0f;
		m_QuitCanvasGroup.gameObject.SetActive(false);

		m_OptionsCanvasGroup.interactable = false;
		m_OptionsCanvasGroup.alpha = 0f;
		m_OptionsCanvasGroup.gameObject.SetActive(false);

		m_EffectsVolume.value = AudioManager.Instance.GetEffectVolume;
		m_MusicVolume.value = AudioManager.Instance.GetMusicVolume;
	}

	/// <summary>
	/// Listeners are added on enable and removed on disable in matching pairs, so re-enabling the
	/// modal never registers a handler twice.
	/// </summary>
	private void OnEnable() {
		m_ResumeButton.onClick.AddListener(HandleResumeButtonOnClick);
		m_OptionsButton.onClick.AddListener(HandleOptionsButtonOnClick);
		m_OptionsBackButton.onClick.AddListener(HandleOptionsBackButtonOnClick);

		m_EffectsVolume.onValueChanged.AddListener(HandleEffectsVolumeOnValueChanged);
		m_MusicVolume.onValueChanged.AddListener(HandleMusicVolumeOnValueChanged);

		m_QuitButton.onClick.AddListener(HandleQuitButtonOnClick);
		m_QuitYesButton.onClick.AddListener(HandleQuitYesButtonOnClick);
		m_QuitNoButton.onClick.AddListener(HandleQuitNoButtonOnClick);
	}

	private void OnDisable() {
		m_ResumeButton.onClick.RemoveListener(HandleResumeButtonOnClick);
		m_OptionsButton.onClick.RemoveListener(HandleOptionsButtonOnClick);
		m_OptionsBackButton.onClick.RemoveListener(HandleOptionsBackButtonOnClick);

		m_EffectsVolume.onValueChanged.RemoveListener(HandleEffectsVolumeOnValueChanged);
		m_MusicVolume.onValueChanged.RemoveListener(HandleMusicVolumeOnValueChanged);

		m_QuitButton.onClick.RemoveListener(HandleQuitButtonOnClick);
		m_QuitYesButton.onClick.RemoveListener(HandleQuitYesButtonOnClick);
		m_QuitNoButton.onClick.RemoveListener(HandleQuitNoButtonOnClick);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update() {
		// While the modal is open, pressing the pause key runs the same slide-out as the Resume
		// button.
		if (Input.GetKeyDown(KeyBindings.PAUSE)) {
			HandleResumeButtonOnClick();
		}
	}

	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause() {
		UIManager.Instance.Blocker.Show();

		GameManager.Instance.Pause();

		// The panel snaps to the start anchor and slides to y 0. DOKill cancels any slide still
		// running, so the two tweens don't fight.
		m_RectTransform.anchoredPosition = m_StartPosition.anchoredPosition;

		m_RectTransform.DOKill();

        // The pause buttons accept input only once the slide has finished.
        m_RectTransform.DOAnchorPosY(0f, 0.25f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(delegate() {
			m_PauseCanvasGroup.interactable = true;
			m_PauseCanvasGroup.blocksRaycasts = true;
		});

		AudioManager.Instance.PlaySound("PaperNoise");
	}

	public void ShowPauseMenu() {
		m_PauseCanvasGroup.gameObject.SetActive(true);

		m_PauseCanvasGroup.DOKill();

        m_PauseCanvasGroup.DOFade(1f, 0.25f).SetUpdate(true).OnComplete(delegate() {
			m_PauseCanvasGroup.interactable = true;
			m_PauseCanvasGroup.blocksRaycasts = true;
		});
	}

	public void HidePauseMenu() {
		// Input is turned off at once rather than after the fade, so clicks during the fade-out
		// are ignored.
		m_PauseCanvasGroup.interactable = false;
		m_PauseCanvasGroup.blocksRaycasts = false;

		m_PauseCanvasGroup.DOKill();

        m_PauseCanvasGroup.DOFade(0f, 0.25f).SetUpdate(true).OnComplete(delegate() {
			m_PauseCanvasGroup.gameObject.SetActive(false);
		});
	}

	public void HandleResumeButtonOnClick() {
		// Input is disabled before the panel slides to the end anchor's y. HandleResumeOnComplete
		// runs once the slide has finished.
		m_PauseCanvasGroup.interactable = false;
		m_PauseCanvasGroup.blocksRaycasts = false;

		m_RectTransform.DOKill();

        m_RectTransform.DOAnchorPosY(m_EndPosition.anchoredPosition.y, 0.25f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(HandleResumeOnComplete);

		AudioManager.Instance.PlaySound("PaperNoise");
	}

	public void ShowOptionsMenu() {
		m_OptionsCanvasGroup.gameObject.SetActive(true);

		m_OptionsCanvasGroup.DOKill();

        // The 0.25s delay matches the pause menu's fade-out. For example, a click at t=0 fades the
        // pause menu out over 0–0.25s and fades options in over 0.25–0.5s.
        m_OptionsCanvasGroup.DOFade(1f, 0.25f).SetDelay(0.25f).SetUpdate(true).OnComplete(delegate () {
			m_OptionsCanvasGroup.interactable = true;
			m_OptionsCanvasGroup.blocksRaycasts = true;
		});
	}

	public void HideOptionsMenu() {
		m_OptionsCanvasGroup.DOKill();

        // The pause menu is shown again only in the completion callback, so the two panels never
        // fade at the same time.
        m_OptionsCanvasGroup.DOFade(0f, 0.25f).SetUpdate(true).OnComplete(delegate () {
			m_OptionsCanvasGroup.interactable = false;
			m_OptionsCanvasGroup.blocksRaycasts = false;

			m_OptionsCanvasGroup.gameObject.SetActive(false);

			ShowPauseMenu();
		});
	}

	public void HandleOptionsButtonOnClick() {
		HidePauseMenu();
		ShowOptionsMenu();
	}

	public void HandleOptionsBackButtonOnClick() {
		HideOptionsMenu();
	}

	/// <summary>
	/// A value of exactly 0f mutes effects. Any other value unmutes them, but only if they are
	/// currently muted.
	/// </summary>
	private void HandleEffectsVolumeOnValueChanged(float _value) {
		AudioManager.Instance.SetSoundVolume(_value);
		GameManager.Instance.PlayerData.SetEffectsVolume(_value);
		GameManager.Instance.PlayerController.BuzzAudioSource.volume = _value;

		if (_value == 0f) {
			AudioManager.Instance.MuteSound(true);
		} else {
			if (AudioManager.Instance.isEffectsMuted) {
				AudioManager.Instance.MuteSound(false);
			}
		}
	}

	/// <summary>
	/// Music follows the same save and mute rule as effects, but has no buzz source to update.
	/// </summary>
	private void HandleMusicVolumeOnValueChanged(float _value) {
		AudioManager.Instance.SetMusicVolume(_value);
		GameManager.Instance.PlayerData.SetMusicVolume(_value);

		if (_value == 0f) {
			AudioManager.Instance.MuteMusic(true);
		} else {
			if (AudioManager.Instance.isMusicMuted) {
				AudioManager.Instance.MuteMusic(false);
			}
		}
	}

	public void ShowQuitMenu() {
		m_QuitCanvasGroup.gameObject.SetActive(true);

		m_QuitCanvasGroup.DOKill();

        // The delay lets the pause menu finish fading out before the quit panel appears.
        m_QuitCanvasGroup.DOFade(1f, 0.25f).SetDelay(0.25f).SetUpdate(true).OnComplete(delegate() {
			m_QuitCanvasGroup.interactable = true;
			m_QuitCanvasGroup.blocksRaycasts = true;
		});
	}

	public void HideQuitMenu() {
		m_QuitCanvasGroup.DOKill();

        m_QuitCanvasGroup.DOFade(0f, 0.25f).SetUpdate(true).OnComplete(delegate() {
			m_QuitCanvasGroup.interactable = false;
			m_QuitCanvasGroup.blocksRaycasts = false;

			m_QuitCanvasGroup.gameObject.SetActive(false);

			ShowPauseMenu();
		});
	}

	public void HandleQuitButtonOnClick() {
		HidePauseMenu();

		ShowQuitMenu();
	}

	public void HandleQuitYesButtonOnClick() {
		// LoadScene by name needs "MainMenu" to be in the build's scene list.
		GameManager.Instance.Pause();
		SceneManager.LoadScene("MainMenu");
	}

	public void HandleQuitNoButtonOnClick() {
		HideQuitMenu();
	}

	/// <summary>
	/// Setting the object inactive triggers OnDisable, which removes every button and slider
	/// listener.
	/// </summary>
	private void HandleResumeOnComplete() {
		UIManager.Instance.Blocker.Hide();

		GameManager.Instance.Pause();

		gameObject.SetActive(false);
	}
}
