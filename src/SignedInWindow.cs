using UnityEngine;
using TMPro;
using UnityEngine.UI;
using GameJolt.API.Objects;

/// <summary>
/// Signed in window.
/// </summary>
public class SignedInWindow : MonoBehaviour {
	[SerializeField] private TextMeshProUGUI m_NameLbl;
	[SerializeField] private Image m_Avatar;

	/// <summary>
	/// Init the specified user.
	/// </summary>
	/// <param name="user">User.</param>
	public void Init(User user) {
		// The greeting is shown at once. The avatar is filled in only if the download succeeds,
		// and otherwise keeps its existing sprite.
		m_NameLbl.text = "Hi, " + user.Name + "!";

		user.DownloadAvatar(delegate(bool success) {
			if (success) {
				m_Avatar.sprite = user.Avatar;
			}
		});
	}
}
