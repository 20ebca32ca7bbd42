using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI blocker.
/// </summary>
public class UIBlocker : UMonoBehaviour {
    /// <summary>
    /// The image covers the screen area behind modals. Enabling it makes that area take raycasts.
    /// </summary>
    [SerializeField] private Image m_Blocker;

    /// <summary>
    /// Show this instance.
    /// </summary>
    public void Show() {
        m_Blocker.enabled = true;
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide() {
		m_Blocker.enabled = false;
	}
}
