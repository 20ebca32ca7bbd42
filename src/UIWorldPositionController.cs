/*
 * Each frame places this UI element over a world transform by mapping its viewport point onto
 * canvas coordinates measured from the canvas centre.
 */
using UnityEngine;
using DG.Tweening;

public class UIWorldPositionController : UMonoBehaviour
{
	[SerializeField] private Transform m_WorldPosition;
	private RectTransform m_RectTransform;

	public void Awake()
	{
		 m_RectTransform = GetComponent<RectTransform>();
	}

	public void Update()
	{
		RectTransform canvasRectTransform = UIManager.Instance.CanvasRectTransform;
		Vector2 viewportPosition = Camera.main.WorldToViewportPoint(m_WorldPosition.position);
		// Example: viewport (0.75, 0.5) on a 1920x1080 canvas gives (480, 0).
		Vector2 position =  new Vector2((viewportPosition.x * canvasRectTransform.sizeDelta.x) - (canvasRectTransform.sizeDelta.x * 0.5f), (viewportPosition.y * canvasRectTransform.sizeDelta.y) - (canvasRectTransform.sizeDelta.y * 0.5f));
		m_RectTransform.anchoredPosition = position;
	}
}
