/// <summary>
/// Purpose: Creating a light flicker effect for the cages.
/// </summary>

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TitleScreenLightFlicker : MonoBehaviour
{
    [SerializeField] private Image m_LightFlicker;

    /// <summary>
    /// One burst is 10 chained flickers before the idle timer starts again.
    /// </summary>
    private int m_FlickerLimit = 10;
    private float m_FlickerAmount;
    private int m_FlickerCount;
    private float m_TimerLimit;
    private float m_Timer;
    private bool m_IsFlicking;

    public void Awake()
    {
        m_TimerLimit = Random.Range(2f, 4f);
    }
    public void Update()
    {
        // The timer only runs between bursts; once it passes m_TimerLimit, first 2 to 4 seconds, a
        // burst starts.
        if(!m_IsFlicking)
        {
            m_Timer += Time.deltaTime;
            if(m_Timer > m_TimerLimit)
            {
                Flicker();
            }
        }
    }
    public void Flicker()
    {
        m_IsFlicking = true;
        m_FlickerCount++;
        m_FlickerAmount = Random.Range(0f, 0.05f);

        m_LightFlicker.DOKill();
        // Each flicker fades to an alpha of at most 0.05 over 0.05 seconds, then snaps to 0 and
        // chains the next flicker until ten have run.
        m_LightFlicker.DOFade(m_FlickerAmount, 0.05f).OnComplete(() =>
        {
            m_LightFlicker.color = new Color(m_LightFlicker.color.r, m_LightFlicker.color.g, m_LightFlicker.color.b, 0);
            // Set on every flicker, but only the value from the last flicker in a burst sets the
            // next 3-to-8-second wait.
            m_TimerLimit = Random.Range(3f, 8f);

            if (m_FlickerCount < m_FlickerLimit)
                Flicker();
            else
            {
                m_FlickerCount = 0;
                m_IsFlicking = false;
                m_Timer = 0;
            }
        });
    }
}
