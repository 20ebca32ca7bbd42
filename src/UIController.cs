/*
 * Runs the in-game HUD. Awake registers this controller and its blockers with UIManager, hides the
 * progress and games panels and the blood overlay, and starts gameplay music. It then either plays
 * the intro or starts the game camera at once. Each frame Update polls GameManager: once the game
 * ends it swaps to the game-over modal, otherwise it tweens the progress slider, refreshes the
 * collected count and opens the pause modal on the pause key. Enemies call the effect and blood
 * methods, which chain DOTween fades on the shared images.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;

public class UIController : UMonoBehaviour 
{
	[SerializeField][Header("Transforms")]
	public Transform CollectPosition;
	[SerializeField][Header("Game UI")] private Transform GameUIModal;
	[SerializeField] private TextMeshProUGUI GamesCollected;
	[SerializeField] private Slider ProgressSlider;

	[SerializeField][Header("CanvasGroups")] private CanvasGroup ProgressCanvasGroup;
	[SerializeField] private CanvasGroup GamesCreatedCanvasGroup;

	[Header("Pause Menu")]
	[SerializeField] private PauseModal PauseModal;
	[SerializeField] private Button ResumeButton;

	[SerializeField][Header("GameOver Menu")] private Transform GameOverMoadel;

	[SerializeField][Header("Blockers")] private UIBlocker Blocker;
	[SerializeField] private UIBlocker GameOverBlocker;

	[Header("Images")]
	[SerializeField] private Image BloodSplatter;
	[SerializeField] private Image ProgressBorderEffectPositive;
	[SerializeField] private Image ProgressBorderEffectNegative;

	/// <summary>
	/// Last progress pushed to the slider; Update tweens only when GameManager's value differs from
	/// it.
	/// </summary>
	private int m_CurrentProgress;
	public bool IsGamesActive {get {return m_IsGamesActive;}}
	private bool m_IsGamesActive;

	public void Awake()
	{
		UIManager.Instance.UIController = this;
		UIManager.Instance.SetAnchor(transform);

		ProgressCanvasGroup.alpha = 0;
		GamesCreatedCanvasGroup.alpha = 0;

		BloodSplatter.color = new Color(BloodSplatter.color.r, BloodSplatter.color.g, BloodSplatter.color.b, 0);
		UIManager.Instance.Blocker = Blocker;
		UIManager.Instance.GameOverBlocker = GameOverBlocker;

		AudioManager.Instance.CurrentGameMusic = "GamePlayMusic";
		AudioManager.Instance.PlayMusic(AudioManager.Instance.CurrentGameMusic, true);

		if (GameManager.Instance.CameraController == null)
			GameManager.Instance.CameraController = Camera.main.GetComponent<CameraController>();

		// The intro plays only until GameManager records it complete; the camera starts from the
		// intro's callback, or directly on later loads.
		if (!GameManager.Instance.IntroComplete)
		{
			GameManager.Instance.IntroController = UIManager.Instance.Show<IntroController>("Intro");
			GameManager.Instance.IntroController.PlayIntro(() => {
				GameManager.Instance.CameraController.StartGameCamera();
			});
		}
		else
		{
			GameManager.Instance.CameraController.StartGameCamera();
		}
	}

	public void OnEnable()
	{
		// Paired with the removal in OnDisable so re-enabling does not add a second listener.
		ResumeButton.onClick.AddListener(HandleResumeButtonOnClick);
		UIManager.Instance.SetAnchor(GetComponent<RectTransform>());

		ProgressCanvasGroup.alpha = 0;
	}

	public void OnDisable()
	{
		ResumeButton.onClick.RemoveListener(HandleResumeButtonOnClick);
	}

	public void PositiveEffect()
	{
		AudioManager.Instance.PlaySoundRandomPitch("ProgressBarPositive", 0f);
		AnimateBorderEffect(ProgressBorderEffectPositive);
	}

	public void NegativeEffect()
	{
		AudioManager.Instance.PlaySound("BadMash", 0f, 1f);
		AnimateBorderEffect(ProgressBorderEffectNegative);
	}

	private void AnimateBorderEffect(Image _borderEffect)
	{
		_borderEffect.gameObject.SetActive(true);
		_borderEffect.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		// Killing earlier tweens first makes a rapid repeat restart from scale 1.3 and alpha 0.4
		// instead of racing the running fade.
		_borderEffect.transform.DOKill();
		_borderEffect.transform.DOScale(1, 0.25f).SetEase(Ease.Linear);
	
		Color effectColour = _borderEffect.color;
		effectColour.a = 0.4f;
		_borderEffect.color = effectColour;
		_borderEffect.DOKill();
		_borderEffect.DOFade(0, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
			_borderEffect.gameObject.SetActive(false);
		});
	}

	public void SetBloodSplatter(float alpha, bool doTween = false, float duration = 0)
	{
		CheckBloodSplatterRotation();

		// With doTween the overlay fades to alpha over duration, then back to zero over 2 s unless
		// boss mode or game over holds it; without it the alpha is set at once and stays.
		if (doTween)
		{
			BloodSplatter.DOKill();
			BloodSplatter.DOFade(alpha, duration).SetEase(Ease.Linear).OnComplete(() => {
				if (!GameManager.Instance.IsBossModeActive && !GameManager.Instance.isGameOver )
				{
					BloodSplatter.DOFade(0, 2).SetEase(Ease.Linear);
				}
			});	
		}
		else
		{
			Color bloodColour = BloodSplatter.color;
			bloodColour.a = alpha;
			BloodSplatter.color = bloodColour;
		}	
	}

	public void AddBloodSplatter(float alphaToAdd)
	{
		CheckBloodSplatterRotation();

		// Adds only while not yet opaque: 0.3 plus 0.15 fades to 0.45 over 0.1 s, then the 2 s
		// fade out begins.
		if (BloodSplatter.color.a < 1)
		{
			float alpha = BloodSplatter.color.a + alphaToAdd;
			SetBloodSplatter(alpha, true, 0.1f);
		}
	}

	private void CheckBloodSplatterRotation()
	{
		// Only a fully transparent overlay is re-mirrored with a random x and y flip, so each
		// fresh splatter varies while a visible one stays put.
		if (BloodSplatter.color.a == 0)
		{
			float reverseX = Random.value < 0.5f ? 1 : -1;
			float reverseY = Random.value < 0.5f ? 1 : -1;
			Vector3 scale = new Vector3(reverseX, reverseY, 1);
			BloodSplatter.transform.localScale = scale;
		}
	}

	public void EnableProgressBar()
	{
		m_IsGamesActive = true;
		float alpha = ProgressCanvasGroup.alpha;
		// Tweens a local copy from the progress group's current alpha to 1 over 0.5 s and applies
		// it to both groups; the null checks cover groups destroyed while the tween runs.
		DOTween.To(() => alpha, (value) => alpha = value, 1, 0.5f).OnUpdate(() => {
			if (ProgressCanvasGroup != null) ProgressCanvasGroup.alpha = alpha;
			if (GamesCreatedCanvasGroup != null) GamesCreatedCanvasGroup.alpha = alpha;
		});
	}

	public void EnableGames()
	{
		m_IsGamesActive = true;
		float alpha = GamesCreatedCanvasGroup.alpha;
		DOTween.To(() => alpha, (value) => alpha = value, 1, 0.5f).OnUpdate(() => {
			if (GamesCreatedCanvasGroup != null) GamesCreatedCanvasGroup.alpha = alpha;
		});
	}

	public void DisableGames()
	{
		 m_IsGamesActive = false;
		float alpha = GamesCreatedCanvasGroup.alpha;
		DOTween.To(() => alpha, (value) => alpha = value, 0, 0.5f).OnUpdate(() => {
			if (GamesCreatedCanvasGroup != null) GamesCreatedCanvasGroup.alpha = alpha;
		});
	}

	private void Update()
	{
		if (GameManager.Instance.isGameOver)
		{
			// The activeSelf check makes the swap to the game-over screen run once rather than
			// every frame.
			if (!GameOverMoadel.gameObject.activeSelf)
			{
				GameUIModal.gameObject.SetActive(false);
				UIManager.Instance.GameOverBlocker.Show();
				GameOverMoadel.gameObject.SetActive(true);
			}
		}
		else
		{
			if (m_CurrentProgress != GameManager.Instance.currentProgress)
			{
				m_CurrentProgress = GameManager.Instance.currentProgress;
				ProgressSlider.DOKill();
				ProgressSlider.DOValue(m_CurrentProgress, 0.25f).SetEase(Ease.OutQuad);
			}

			GamesCollected.text = GameManager.Instance.gamesCollected.ToString() + " / " + GameManager.Instance.gamesNeeded.ToString();

			if (Input.GetKeyDown(KeyBindings.PAUSE)) HandleResumeButtonOnClick();
		}
	}

	private void HandleResumeButtonOnClick()
	{ 
		// Opens the pause modal only when the game is not already paused and no prompt is showing.
		if (!GameManager.Instance.isPaused && !UIManager.Instance.ActivePrompt)
		{
			PauseModal.gameObject.SetActive(true);
			PauseModal.Pause();
		}
	}

	private void UnPause()
	{
		UIManager.Instance.Blocker.Hide();
		GameManager.Instance.Pause();
	}
}
