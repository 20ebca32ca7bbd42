/// <summary>
/// Purpose: Animate light bulb swing.
/// </summary>

using UnityEngine;
using DG.Tweening;

public class LightBulbSwing : UMonoBehaviour
{
    private float m_CurrentRotation;
    public void Awake()
    {
        m_CurrentRotation = Random.Range(-2.5f, 2.5f);
        SwayLightBulb();
    }
    private void SwayLightBulb()
    {
        // Each swing picks an angle on the other side of zero from the last, so the bulb mostly
        // alternates direction.
        if (m_CurrentRotation > 0)
            m_CurrentRotation = Random.Range(-2.5f, 0.1f);
        else
            m_CurrentRotation = Random.Range(0.1f, 2.5f);

        float swayTime = Random.Range(2f, 5f);
        // OnComplete calls this method again, so the swing loops with a new random angle and
        // duration each time.
        transform.DOLocalRotate(new Vector3(0, 0, m_CurrentRotation), swayTime).SetEase(Ease.InOutSine).OnComplete(SwayLightBulb);
    }
}
