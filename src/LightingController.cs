/*
 * Drives ambient light flicker and the boss lighting. Update counts time while idle. Once the time
 * passes a random limit of 2 to 5 s, Flicker runs a burst of 10 tiny intensity dips and rises,
 * each restored to the intensities taken in Awake. FeatureCreepLighting tints both lights to the
 * boss colour, loops a camera shake while boss mode lasts and narrows the field of view under a
 * stored tween id. ResetLighting restores the colours and kills that tween before returning the
 * view to 40.
 */
using UnityEngine;
using DG.Tweening;

public class LightingController : MonoBehaviour 
{

	[SerializeField][Header("Lights")] Light	m_SpotLight;
	[SerializeField] Light					m_DirectionalLight;
	[SerializeField][Header("Colors")] Color 		m_BossColor;

	private Color							m_SpotLightColor;
	private Color							m_DirectionalLightColor;
	private bool							isRed;

	private float m_FlickerAmount;
	private int m_FlickerCount;
	private int m_FlickerLimit = 10;
	private float m_TimerLimit;
	private float m_Timer;

	private float m_SpotLightIntensityOrigin;
	private float m_DirectionalLightIntensityOrigin;

	private bool m_IsFlicking;

	private bool m_IsFlickerPositive;

	private uint m_FieldOfViewDOTweenID;
	
	void Awake()
	{
		GameManager.Instance.LightingController = this;
		m_SpotLightColor = m_SpotLight.color;
		m_DirectionalLightColor = m_DirectionalLight.color;
		
		m_TimerLimit = Random.Range( 2.0f, 5.0f);
		
		m_SpotLightIntensityOrigin = m_SpotLight.intensity;
		m_DirectionalLightIntensityOrigin = m_DirectionalLight.intensity;
	}

	void OnDisable()
	{
		m_SpotLight.DOKill();
		m_DirectionalLight.DOKill();
		DOTween.Kill( m_FieldOfViewDOTweenID);
		// The killed burst never completes, so it ends here; the next one starts once enabled
		// again and sets the intensities back.
		m_IsFlicking = false;
		m_FlickerCount = 0;
	}

	void Update()
	{
		if( !m_IsFlicking)
		{
			m_Timer += Time.deltaTime;

			if( m_Timer > m_TimerLimit)
			{
				Flicker();	
			}
		}
	}
	
	public void FeatureCreepLighting()
	{
		m_SpotLight.DOColor( m_BossColor, 1.0f);
		m_DirectionalLight.DOColor( m_BossColor, 1.0f);
		
		BossCameraShake();
		
		// The id is kept so ResetLighting and OnDisable can kill this field-of-view tween.
		m_FieldOfViewDOTweenID = (uint) Camera.main.fieldOfView.GetHashCode();
		Camera.main.DOFieldOfView( 30, 11f).SetId(m_FieldOfViewDOTweenID).SetEase( Ease.Linear);
	}
	
	public void ResetLighting()
	{
		m_SpotLight.DOColor( m_SpotLightColor, 1.0f);
		m_DirectionalLight.DOColor( m_DirectionalLightColor, 1.0f);

		DOTween.Kill( m_FieldOfViewDOTweenID);
		Camera.main.DOFieldOfView( 40, 0.5f);
	}
	
	private void BossCameraShake()
	{
		// Each 1 s shake starts the next one only while boss mode is still active, so the loop
		// ends on its own.
		Camera.main.DOShakePosition( 1, 0.1f, 10, 90).SetEase( Ease.Linear).OnComplete(()=>
		{
			if( GameManager.Instance.IsBossModeActive)
			{
				BossCameraShake();	
			}
		});
	}
	
	public void Flicker()
	{
		m_IsFlicking = true;
		// Alternates the direction of each step; the first step after Awake goes below the
		// original intensity.
		m_IsFlickerPositive = !m_IsFlickerPositive;

		m_FlickerCount ++;

		// For example, origin 1.0 and amount 0.03 give 0.97 on a dip and 1.03 on a rise, set back
		// to 1.0 on completion.
		m_FlickerAmount = Random.Range( 0.0f, 0.05f);

		float spotLightValue = m_SpotLightIntensityOrigin;
		float directionalLightValue = m_DirectionalLightIntensityOrigin;

		if( m_IsFlickerPositive)
		{
			spotLightValue -= m_FlickerAmount;
			directionalLightValue -= m_FlickerAmount;
		}
		else
		{
			spotLightValue += m_FlickerAmount;
			directionalLightValue += m_FlickerAmount;
		}

		m_SpotLight.DOIntensity( spotLightValue, 0.05f).OnComplete(()=>{
			m_SpotLight.intensity = m_SpotLightIntensityOrigin;
		});
		
		// Only the directional light's completion chains the burst; both tweens last 0.05 s.
		m_DirectionalLight.DOIntensity( directionalLightValue, 0.05f).OnComplete(()=>{
			m_DirectionalLight.intensity = m_DirectionalLightIntensityOrigin;

			// The count rises before this check, so a burst runs exactly 10 steps.
			if( m_FlickerCount < m_FlickerLimit)
			{
				Flicker();
			}
			else
			{
				m_TimerLimit = Random.Range( 2.0f, 5.0f);
				m_FlickerCount = 0;
				m_IsFlicking = false;
				m_Timer = 0;
			}
		});
	}
}
