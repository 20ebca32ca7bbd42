/*
 * A boss enemy that registers itself with GameManager in Awake, fades in and slides over 10
 * seconds to 4 units left of the player at its own height, then wipes all progress through
 * OnFinalAttack. Kill cancels that approach, plays a spin-and-fade death, and counts the kill when
 * the fade ends.
 */
using UnityEngine;
using DG.Tweening;

public class FeatureCreep : AbstractEnemy
{

    [SerializeField] private SpriteRenderer m_Sprite;

    private Vector3 m_EndPosition;

    public void Awake()
    {
        GameManager.Instance.BossFeatureCreep = this;
        AudioManager.Instance.PlaySound("FeatureCreepGrowl");

        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = AssetManager.Instance.GetAsset<AudioClip>("FeatureCreepBreathing");
        audioSource.loop = false;
        audioSource.volume = AudioManager.Instance.GetEffectVolume;
        audioSource.PlayDelayed(1.0f);

        m_EndPosition = GameManager.Instance.PlayerController.transform.position;
        m_Sprite.color = ColorConstants.WhiteFadeOut;
        // DOKill before each new tween stops earlier tweens on the same target from competing with
        // it.
        m_Sprite.DOKill();
        m_Sprite.DOColor(ColorConstants.WhiteFadeIn, 1.0f);
        m_EndPosition.x -= 4;
        m_EndPosition.y = transform.position.y;
        transform.DOKill();
        transform.DOMove(m_EndPosition, 10.0f).OnComplete(OnFinalAttack);

        UIManager.Instance.UIController.SetBloodSplatter(1.0f, true, 7.5f);
    }

    public void Kill()
    {
        base.OnHit();
        UIManager.Instance.UIController.SetBloodSplatter(0.0f, true, 1.0f);

        AudioManager.Instance.PlaySound("FeatureCreepDeath");

        // Killing the approach tween here is what keeps OnFinalAttack from firing after the creep
        // is beaten.
        transform.DOKill();
        transform.DOMoveX(transform.position.x - 5, 0.5f).SetEase(Ease.Linear);
        transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f).SetEase(Ease.Linear);
        transform.DORotate(new Vector3(0, 0, 720), 0.5f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear);
        m_Sprite.DOKill();
        m_Sprite.DOFade(0.0f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
            GameManager.Instance.FeatureCreepCount++;
            int currentValue = GameManager.Instance.FeatureCreepCount;

            // With integer counts this holds only for 2, so the jump scare is enabled on the
            // second kill only.
            if (currentValue > 1 && currentValue < 3)
            {
                GameManager.Instance.JumpScareController.EnableJumpScare();
            }

            AchievementManager.Instance.CheckFeatureCreepStatus(currentValue);
            DestroySelf();
        });
    }

    public void OnDeath()
    {
        transform.DOKill();
        m_Sprite.DOKill();
    }

    private void OnFinalAttack()
    {
        UIManager.Instance.UIController.NegativeEffect();
        // Removing TOTAL_PROGRESS drives progress to 0, which sets game over.
        GameManager.Instance.RemoveCurrentProgress(GameManager.TOTAL_PROGRESS);
    }
}
