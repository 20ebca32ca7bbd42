/*
 * Plays a pop-gun finisher against BossFeatureCreep. ActivatePopGun calls the boss's OnDeath, then
 * the gun scales in and the handle scales and tilts; the end of that tilt fires ShootPopGun. The
 * shot flies a reused cork to the boss, kills it, then arcs the cork away while fading it. When
 * that arc ends, lighting is reset, music stops, and the game advances and completes the level.
 * Meanwhile the gun closes 0.5 seconds after the shot, and Update keeps m_Gun pinned to
 * m_GunPosition every frame.
 */
using DG.Tweening;
using UnityEngine;

public class PopGunController : UMonoBehaviour
{
    [SerializeField]
    [Header("GameObjects")]
    private GameObject m_Parts;

    [SerializeField]
    [Header("Transforms")]
    private Transform m_Handle, m_GunPosition, m_Gun, m_ShotPosition;

    [Header("Sprites")]
    [SerializeField]
    private Sprite m_GunFull, m_GunEmpty;

    [Header("Renderer")]
    [SerializeField]
    private SpriteRenderer m_GunRenderer;

    private Transform m_Cork;
    #region MonoBehaviour
    private void Awake()
    {
        // Everything starts at zero scale, so OpenPopGun's elastic tweens grow the gun from
        // nothing.
        transform.localScale = Vector3.zero;
        m_Handle.localScale = Vector3.zero;

        m_Parts.SetActive(false);

        GameManager.Instance.PopGunController = this;
    }
    #endregion
    #region Public
    public void ActivatePopGun()
    {
        GameManager.Instance.BossFeatureCreep.OnDeath();
        OpenPopGun();
    }
    #endregion
    #region Private
    private void OpenPopGun()
    {
        m_Parts.SetActive(true);
        m_GunRenderer.sprite = m_GunFull;

        AudioManager.Instance.PlaySound(SFXType.PopGunAppear01.ToString());

        // Killing any running tweens first keeps a new open from fighting a close that is still in
        // progress.
        transform.DOKill();
        transform.DOScale(0.15f, 1f).SetEase(Ease.OutElastic);

        AudioManager.Instance.PlaySound(SFXType.PopGunAppear02.ToString(), 0.5f);

        m_Handle.DOKill();
        // Timeline from the open call: the body scales over 0–1 s, the handle scales over 0.5–1.5
        // s, and the handle rotates over 1–1.5 s, then the shot fires.
        m_Handle.DOScale(1f, 1f).SetDelay(0.5f).SetEase(Ease.OutElastic);
        m_Handle.eulerAngles = Vector3.zero;
        m_Handle.DORotate(new Vector3(0f, 0f, 5f), 0.5f).SetDelay(1f).OnComplete(ShootPopGun);
    }

    private void ShootPopGun()
    {
        AudioManager.Instance.PlaySound(SFXType.PopGunShoot.ToString());

        // The cork is created once and reused on later shots.
        if (m_Cork == null)
        {
            GameObject corkObj = Instantiate(AssetManager.Instance.GetAsset<GameObject>(SpriteType.PopGunCork.ToString()));
            m_Cork = corkObj.transform;
        }

        // The reused cork was left faded, rotated and inactive by the last shot, so position,
        // rotation and colour are reset each time.
        m_Cork.position = m_ShotPosition.position;
        m_Cork.rotation = Quaternion.identity;

        m_Cork.GetComponent<SpriteRenderer>().color = ColorConstants.WhiteFadeIn;
        m_Cork.gameObject.SetActive(true);

        m_GunRenderer.sprite = m_GunEmpty;

        m_Cork.DOKill();
        m_Cork.DOMove(GameManager.Instance.BossFeatureCreep.transform.position, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            GameManager.Instance.BossFeatureCreep.Kill();

            m_Cork.DORotate(new Vector3(0f, 0f, -200f), 0.25f).SetEase(Ease.Linear);

            // The arc is measured from where the cork hit. From (0,0), it passes (2.5,2.5) and
            // lands at (5,0), curving up and to the right.
            Vector3 _corkStart = m_Cork.position;

            Vector3[] path = new Vector3[] {
            new Vector3(_corkStart.x + 2.5f, _corkStart.y + 2.5f, _corkStart.z),
            new Vector3(_corkStart.x + 5f, _corkStart.y, _corkStart.z) };

            // The fade starts halfway through the 0.5 s path, so the cork is fully transparent
            // when the path ends.
            m_Cork.GetComponent<SpriteRenderer>().DOFade(0f, 0.25f).SetDelay(0.25f).SetEase(Ease.Linear);

            m_Cork.DOPath(path, 0.5f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
            {
                m_Cork.gameObject.SetActive(false);

                GameManager.Instance.LightingController.ResetLighting();

                if (AudioManager.Instance.CurrentGameMusic != MusicType.GamePlayAlternateMusic.ToString())
                {
                    AudioManager.Instance.CurrentGameMusic = MusicType.GamePlayAlternateMusic.ToString();
                }

                AudioManager.Instance.StopMusic();

                GameManager.Instance.SetNextGame();
                GameManager.Instance.LevelComplete();
            });
        });

        m_Handle.DOKill();
        m_Handle.DORotate(new Vector3(0f, 0f, -10f), 0.5f).SetEase(Ease.OutElastic);
        // The close is timed from the shot, not from the cork. The gun shrinks at 0.5 s, while the
        // cork's flight and arc finish at 0.75 s, before the level completes.
        DOTweenUtil.DelayAction(0.5f, () => ClosePopGun());
    }

    private void ClosePopGun()
    {
        AudioManager.Instance.PlaySound(SFXType.PopGunDisappear.ToString());

        transform.DOKill();
        transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);

        m_Handle.DOKill();
        m_Handle.DOScale(0f, 0.25f).SetEase(Ease.InBack);
    }

    /// <summary>
    /// Copies the anchor's position every frame, so the gun follows it while the parent scales.
    /// </summary>
    private void Update()
    {
        m_Gun.position = m_GunPosition.position;
    }
    #endregion
}
