using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Custom button.
/// </summary>
public class CustomButton : MonoBehaviour {
	[SerializeField] private TextMeshProUGUI ButtonLabel;
	[SerializeField] private Color HoverColor;
	[SerializeField] private bool isActive;

	private Color m_NormalColor;

	private Button m_Button;

	private float m_NormalFontSize;
	/// <summary>
	/// Hover enlarges the label by this many points. For example, size 24 shows as 25 on hover.
	/// </summary>
	private float m_HoverFontSize = 1f;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake() {
		// Size and colour are captured once here, and "normal" always restores these values.
		if (ButtonLabel != null) {
			m_NormalFontSize = ButtonLabel.fontSize;
			m_NormalColor = ButtonLabel.color;
		}

		m_Button = GetComponent<Button>();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	public void OnEnable() {
		if (m_Button != null) {
			m_Button.onClick.AddListener(HandleButtonOnClick);
		}
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	public void OnDisable() {
		if (m_Button != null) {
			m_Button.onClick.RemoveListener(HandleButtonOnClick);
		}
	}

	/// <summary>
	/// Handles the button on hover.
	/// </summary>
	public void HandleButtonOnHover() {
		// While active, the button stays highlighted and ignores hover and normal events.
		if (!isActive) {
			AudioManager.Instance.PlaySound("ButtonHover");

			ButtonLabel.fontSize += m_HoverFontSize;
			ButtonLabel.color = HoverColor;
		}
	}

	/// <summary>
	/// Handles the button on normal.
	/// </summary>
	public void HandleButtonOnNormal() {
		if (!isActive) {
			ButtonLabel.fontSize = m_NormalFontSize;
			ButtonLabel.color = m_NormalColor;
		}
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	private void HandleButtonOnClick() {
		AudioManager.Instance.PlaySound("ButtonSelect");
	}

	/// <summary>
	/// Disables the hover.
	/// </summary>
	public void DisableHover() {
		isActive = true;
	}

	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name="_value">If set to <c>true</c> value.</param>
	public void SetActive(bool _value) {
		isActive = _value;

		if (isActive) {
			// Set from the normal size, so a hovered label or a second call doesn't grow it further.
			ButtonLabel.fontSize = m_NormalFontSize + m_HoverFontSize;
			ButtonLabel.color = HoverColor;
		} else {
			ButtonLabel.fontSize = m_NormalFontSize;
			ButtonLabel.color = m_NormalColor;
		}
	}
}
