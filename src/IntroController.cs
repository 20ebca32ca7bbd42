/*
 * Plays a skippable intro of fading images timed to a chain of dialogue clips. PlayIntro keeps the
 * completion callback and sets every image to the WhiteFadeOut colour. It fades in the skip label
 * and slowly scales the content. It then nests fades, each delayed by AudioManager's
 * DialogueLength for the clip just started, so every image change follows its line of speech. The
 * natural end and the skip button both finish through HandleIntroOnComplete. OnDisable and
 * DestroySelf kill the image tweens so that no callback runs on a disabled or destroyed intro.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;

public class IntroController : AbstractController
{
	//Private Global Variables
	private System.Action	OnComplete;

	//Serialized Private Variables
	[SerializeField][Header("RectTransform")] Transform		m_Content;

	[SerializeField][Header("Buttons")] Button				m_SkipButton;
	/// <summary>
	/// Its hover is turned off when skipping, together with the Button's interactable flag.
	/// </summary>
	[SerializeField] CustomButton m_SkipCustomButton;
	
	//Text
	[SerializeField][Header("TextMeshProUGUIs")] TextMeshProUGUI	m_SkipButtonLabel;
	
	//Images
	[SerializeField][Header("Images")] Image				m_Bg;
	[SerializeField] Image				m_Meltanor;
	[SerializeField] Image				m_MeltanorWithGame;
	[SerializeField] Image				m_Monster;

	/// <summary>
	/// MonoBehaviour Methods
	/// </summary>
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	public void OnEnable()
	{
		// Listener added and removed in pairs with enable and disable, so re-enabling never
		// doubles it.
		m_SkipButton.onClick.AddListener( HandleSkipButtonOnClick);
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	public void OnDisable()
	{
		m_SkipButton.onClick.RemoveListener( HandleSkipButtonOnClick);
		m_Bg.DOKill();
		m_Meltanor.DOKill();
		m_MeltanorWithGame.DOKill();
		m_Monster.DOKill();
	}

	/// <summary>
	/// Private Methods
	/// </summary>
	/// <summary>
	/// Handles the skip button on click event.
	/// </summary>
	private void HandleSkipButtonOnClick()
	{
		// Blocks a second click while the fade-out runs.
		m_SkipButton.interactable = false;
		m_SkipCustomButton.DisableHover();
		AudioManager.Instance.StopDialogue();
		m_Bg.DOKill();
		m_Meltanor.DOKill();
		m_MeltanorWithGame.DOKill();
		m_Monster.DOKill();
		m_SkipButtonLabel.DOKill();
		// Kills the delayed action tagged with this intro's id, which the per-image kills above do
		// not reach.
		DOTween.Kill( this);

		// The label alpha is tweened through a local copy and written back in OnUpdate; the null
		// check skips the write if the label is already destroyed.
		float a = m_SkipButtonLabel.alpha;
		DOTween.To(() => a, value => a = value, 0.0f, 0.5f).OnUpdate(() =>
		{
			if( m_SkipButtonLabel != null){
				m_SkipButtonLabel.alpha = a;
			}
		});

		//Abstract Animation
		m_Bg.DOFade( 0.0f, 1.0f);
		m_Meltanor.DOFade( 0.0f, 1.0f);
		m_MeltanorWithGame.DOFade( 0.0f, 1.0f);
		// Only the monster fade carries the completion, since all four fades last 1 s and end
		// together.
		m_Monster.DOFade( 0.0f, 1.0f).OnComplete(()=>
		                                         {
			HandleIntroOnComplete();
		});
	}
	
	/// <summary>
	/// Handles the intro on complete.
	/// </summary>
	private void HandleIntroOnComplete()
	{
		GameManager.Instance.IntroComplete = true;

		if (OnComplete != null)
		{
			OnComplete();
			// The intro destroys itself only when a callback was given; without one it just sets
			// IntroComplete.
			DestroySelf();
		}
	}
	
	/// <summary>
	/// Plays the intro.
	/// </summary>
	public void PlayIntro( System.Action onComplete)
	{
		// Not cleared anywhere in this class.
		UIManager.Instance.ActivePrompt = true;
		OnComplete = onComplete;
		
		m_Bg.color = ColorConstants.WhiteFadeOut;
		m_Meltanor.color = ColorConstants.WhiteFadeOut;
		m_MeltanorWithGame.color = ColorConstants.WhiteFadeOut;
		m_Monster.color = ColorConstants.WhiteFadeOut;

		m_SkipButtonLabel.alpha = 0.0f;
		
		float a = m_SkipButtonLabel.alpha;
		// Starts at 0.5 s and reaches full alpha at 1.5 s.
		DOTween.To(()=> a, value => a = value, 1.0f, 1.0f).SetDelay(0.5f).OnUpdate(()=>
		 {
				if( m_SkipButtonLabel != null){
					m_SkipButtonLabel.alpha = a;
				}
		});

		m_Content.localScale = new Vector3( 0.9f, 0.9f, 0.9f);
		// Linear zoom from 0.9 to 1.1 over 30 s, running under the whole sequence.
		m_Content.DOScale( new Vector3( 1.1f, 1.1f, 1.1f), 30).SetEase( Ease.Linear);

		float delayDialogue = 0.0f;

		AudioManager.Instance.PlaySound( "PaperNoise", 1.0f, 1.0f);

		m_Bg.DOFade( 1.0f, 1.0f).SetDelay( 1.0f).OnComplete(()=>
		{
			AudioManager.Instance.PlayDialogue( "IntroVoice_01", 0.0f);

			// The delay is voice 1's length, read just after it starts, so Meltanor fades in once
			// it ends.
			m_Meltanor.DOFade( 1.0f, 1.0f).SetDelay( AudioManager.Instance.DialogueLength).OnComplete(()=>
			{
				AudioManager.Instance.PlayDialogue( "IntroVoice_02", 0.0f);

				m_Meltanor.DOFade( 0.0f, 1.0f).SetDelay( AudioManager.Instance.DialogueLength).OnComplete(()=>
				{
					AudioManager.Instance.PlayDialogue( "IntroVoice_03", 0.25f);

					m_MeltanorWithGame.DOFade( 1.0f, 1.0f).SetDelay( 0.25f).OnComplete(()=>
					{
						// Taken one second into voice 3, once it is on the dialogue source, and used for
						// both voice 4's delay and the monster's fade, so both start as voice 3 ends.
						delayDialogue = AudioManager.Instance.DialogueLength - 1.0f;

						AudioManager.Instance.PlayDialogue( "IntroVoice_04", delayDialogue);

						m_Monster.DOFade( 1.0f, 1.0f).SetDelay( delayDialogue).OnComplete(()=>
						{
							// Time left in voice 4: its full length minus how far it has already
							// played.
							delayDialogue = AudioManager.Instance.DialogueLength - AudioManager.Instance.DialogueTime;
														
							// Kept under this intro's id, so a skip while it waits cancels it.
							DOTweenUtil.DelayAction( delayDialogue, ()=> {
								// The sequence is past the point of skipping, so the button is
								// shut before the fade-out.
								m_SkipButton.interactable = false;
								m_SkipButtonLabel.DOKill();
								
								DOTween.To(() => a, value => a = value, 0.0f, 1.0f).OnUpdate(() =>
								   {
										if( m_SkipButtonLabel != null){
											m_SkipButtonLabel.alpha = a;
										}
								});
								
								m_Monster.DOKill();
								m_Monster.DOFade( 0.0f, 1.0f);
								m_MeltanorWithGame.DOKill();
								
								m_MeltanorWithGame.DOFade( 0.0f, 1.0f).OnComplete(()=>
							    {
									m_Bg.DOKill();
									
									m_Bg.DOFade( 0.0f, 1.0f).SetDelay( 0.25f).OnComplete(()=>
									{
										AudioManager.Instance.PlayDialogue( "IntroVoice_05", 0.0f);
										
										// Voice 6 starts when voice 5 ends, and completion runs at
										// that same moment rather than after voice 6.
										DOTweenUtil.DelayAction( AudioManager.Instance.DialogueLength, ()=> {
											
											AudioManager.Instance.PlayDialogue( "IntroVoice_06", 0.0f);
											HandleIntroOnComplete();
										});
									});
								});
							}).SetId( this);
						});
					});
				});
			});
		});
	}

	/// <summary>
	/// Destroies the self.
	/// </summary>
	public override void DestroySelf()
	{
		// Also kills the content zoom and label tweens, which OnDisable leaves running.
		m_Content.DOKill();
		m_Bg.DOKill();
		m_MeltanorWithGame.DOKill();
		m_Monster.DOKill();
		m_Meltanor.DOKill();
		m_SkipButtonLabel.DOKill();
		
		base.DestroySelf();
	}
}
