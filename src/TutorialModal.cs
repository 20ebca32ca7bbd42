using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// Tutorial modal.
/// </summary>
public class TutorialModal : MonoBehaviour {
	[SerializeField, Header("Images")] private Image m_Bg;
	[SerializeField] private Image m_CloseImg;

	[SerializeField, Header("TextMeshProUGUIs")] private TextMeshProUGUI m_TutorialLabel;

	[SerializeField, Header("Buttons")] public Button CloseButton;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake() {
		// Yoyo with -1 loops pulses the close icon between its alpha and 0.75 until CloseModal
		// kills it.
		m_CloseImg.DOFade(0.75f, 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	/// <summary>
	/// Sets the label.
	/// </summary>
	/// <param name="_label">Label.</param>
	public void SetLabel(string _label) {
		m_TutorialLabel.text = _label;
	}

	/// <summary>
	/// Closes the modal.
	/// </summary>
	/// <param name="onComplete">On complete.</param>
	public void CloseModal(System.Action onComplete) {
		m_CloseImg.DOKill();
		// A zero-duration fade hides the close icon at once, while the background and label take
		// 0.5 s.
		m_CloseImg.DOFade(0f, 0f);

		m_Bg.DOFade(0f, 0.5f);

		float alpha = m_TutorialLabel.alpha;

		// The label's alpha is tweened through a local value. The null check covers a label
		// destroyed before the tween ends.
		DOTween.To(() => alpha, value => alpha = value, 0f, 0.5f).OnUpdate(delegate () {
			if (m_TutorialLabel != null) {
				m_TutorialLabel.alpha = alpha;
			}
		}).OnComplete(delegate () {
			// The callback runs before the modal is deactivated, after the 0.5 s fade.
			if (onComplete != null) {
				onComplete();
			}

			gameObject.SetActive(false);
		});
	}
}
