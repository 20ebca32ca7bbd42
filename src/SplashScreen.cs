/*
 * Sets a custom cursor and plays a timed logo animation, then loads scene index 1. Timeline: a
 * sound at 0.95 s; the head pops in with sprite 0 at 1.0 s; sprites 1 and 2 follow at 1.1 s and
 * 1.2 s; the text fades in at 1.6 s. Both images fade out from 3.6 s, and the scene loads at 6.6
 * s. AnimationSprites needs at least three entries.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    [SerializeField]
    private RectTransform LogoHeadRectTrans;

    [SerializeField]
    private Image LogoHead;

    [SerializeField]
    private Image LogoText;

    [SerializeField]
    private List<Sprite> AnimationSprites;

    public void Awake()
    {
        Cursor.SetCursor(Resources.Load<Texture2D>("Cursor"), Vector2.zero, CursorMode.Auto);

        StartCoroutine(ChompAnimation());
    }

    private IEnumerator ChompAnimation()
    {
        Vector3 initialScale = LogoHeadRectTrans.localScale;
        // The head's scale is zeroed and then tweened back to its authored scale, so the authored
        // size is saved first.
        LogoHeadRectTrans.localScale = Vector3.zero;

        LogoHead.color = ColorConstants.WhiteFadeOut;
        LogoText.color = ColorConstants.WhiteFadeOut;

        yield return new WaitForSeconds(0.95f);

        AudioManager.Instance.PlaySound(SFXType.SplashScreenHorrorHit.ToString());

        yield return new WaitForSeconds(0.05f);

        LogoHead.sprite = AnimationSprites[0];
        LogoHead.DOFade(1f, 0.1f);
        LogoHeadRectTrans.DOScale(initialScale, 0.3f).SetEase(Ease.OutBack, 6f);

        yield return new WaitForSeconds(0.1f);

        AudioManager.Instance.PlaySound(SFXType.SplashScreenBiteChomp.ToString());

        LogoHead.sprite = AnimationSprites[1];

        yield return new WaitForSeconds(0.1f);

        LogoHead.sprite = AnimationSprites[2];

        yield return new WaitForSeconds(0.4f);

        LogoText.DOFade(1f, 0.5f);

        yield return new WaitForSeconds(2f);

        LogoText.DOFade(0f, 1.5f);
        LogoHead.DOFade(0f, 1.5f);

        yield return new WaitForSeconds(3f);

        SceneManager.LoadScene(1);
    }
}
