/*
 * Plays the level-complete sequence when enabled. It hides all images, plays the win jingle, then
 * chains DOTween completion callbacks so the banner fades and scales in, holds, and shrinks out.
 * After a half-second pause, the countdown images pulse 3, 2, 1 in turn. Only the last pulse's
 * callback advances the level, possibly hides the blocker, possibly restores the game music, and
 * destroys the modal. UIManager.ActivePrompt stays true and the blocker stays shown for the whole
 * sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelCompleteModal : AbstractModal
{
    [SerializeField] private Image m_LevelComplete;
    [SerializeField] private Image m_Countdown1;
    [SerializeField] private Image m_Countdown2;
    [SerializeField] private Image m_Countdown3;


    private void OnEnable()
    {
        this.m_LevelComplete.gameObject.SetActive(false);
        this.m_Countdown1.gameObject.SetActive(false);
        this.m_Countdown2.gameObject.SetActive(false);
        this.m_Countdown3.gameObject.SetActive(false);

        AudioManager.Instance.PlayMusicOneShot("YouWinMusic");

        this.AnimateSequence();
    }

    private void AnimateSequence()
    {
        UIManager.Instance.ActivePrompt = true;
        UIManager.Instance.Blocker.Show();
        this.m_LevelComplete.gameObject.SetActive(true);
        this.m_LevelComplete.transform.localScale = new Vector2(0.5f, 0.5f);
        // Starting transparent lets the 0.5 s fade to 1 run alongside the scale from 0.5 to 0.8.
        this.m_LevelComplete.color = ColorConstants.WhiteFadeOut;

        m_LevelComplete.DOFade(1f, 0.5f);
        m_LevelComplete.transform.DOScale(0.8f, 0.5f).SetEase(Ease.OutBack).OnComplete(
            () =>
            {
                // The 1.5 s delay is how long the banner stays fully visible before the fade and
                // the shrink to 0.1 start together.
                m_LevelComplete.DOFade(0f, 0.5f).SetDelay(1.5f);
                m_LevelComplete.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f).SetDelay(1.5f)
                    .SetEase(Ease.InBack).OnComplete(() =>
                    {
                        m_LevelComplete.gameObject.SetActive(false);
                        DOTweenUtil.DelayAction(0.5f, Countdown);
                    });
            });
    }

    private void Countdown()
    {
        Pulse(m_Countdown3).OnComplete(() =>
        {
            m_Countdown3.gameObject.SetActive(false);

            Pulse(m_Countdown2).OnComplete(() =>
            {
                m_Countdown2.gameObject.SetActive(false);

                Pulse(m_Countdown1).OnComplete(() =>
                {
                    UIManager.Instance.ActivePrompt = false;
                    m_Countdown1.gameObject.SetActive(false);
                    GameManager.Instance.SetNextLevel();

                    // The blocker stays up while the tutorial is enabled and not yet complete.
                    if (GameManager.Instance.TutorialComplete ||
                        !GameManager.Instance.PlayerData.IsTutorialActive)
                    {
                        UIManager.Instance.Blocker.Hide();
                    }

                    // The current track is swapped back to the looping game music only outside
                    // boss mode and only when the feature-creep track is the one playing.
                    if (!GameManager.Instance.IsBossModeActive &&
                                AudioManager.Instance.currentMusicClip == "FeatureCreepMusic")
                    {
                        AudioManager.Instance.PlayMusic(AudioManager.Instance.CurrentGameMusic, true);
                    }

                    DestroySelf();
                });
            });
        });
    }

    /// <summary>
    /// Plays the countdown sound, resets the scale to one, and returns the 0.75 s grow tween so the
    /// caller can chain on its completion.
    /// </summary>
    private Tweener Pulse(Image image, float delay = 0f)
    {
        AudioManager.Instance.PlaySound("Countdown", 0f, 1f);

        image.gameObject.SetActive(true);
        image.transform.localScale = Vector3.one;
        return image.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.75f).SetDelay(delay).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Kills tweens targeting each image before the base class destroys the GameObject.
    /// </summary>
    public override void DestroySelf()
    {
        m_LevelComplete.DOKill();
        m_Countdown1.DOKill();
        m_Countdown2.DOKill();
        m_Countdown3.DOKill();
        
        base.DestroySelf();
    }
}
