using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Shows the key the player must mash and blinks it between pressed and released sprites.
/// </summary>
public class KeySpamController : UMonoBehaviour 
{
	//Serialized Private Variables
	[SerializeField] TextMeshProUGUI	m_KeyLabel;
	[SerializeField] RectTransform	    m_LabelRectTransform;
	[SerializeField] Image				m_Key;
	[SerializeField] Sprite				m_KeyUp;
	[SerializeField] Sprite				m_KeyDown;
	
	//Private Local Variables
	Coroutine							m_AnimateKey;
	
	//Public Local Variables
	string								m_CurrentKeyLabel;
	bool								m_ChangeKey;
	public bool							isActive;
	float m_KeySpeed;

	/// <summary>
	/// MonoBehaviour Methods
	/// </summary>
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		UIManager.Instance.KeySpamController = this;
		DisableKey();
	}


	/// <summary>
	/// Public Methods
	/// </summary>
	/// <summary>
	/// Enables the key.
	/// </summary>
	/// <param name="key">Key.</param>
	public void EnableKey( string key = "", float keySpeed = 0.05f)
	{
		m_KeySpeed = keySpeed;

		// An empty key means pick a random action key; a given key is shown as written but SPAM
		// stays unchanged.
		if( key == string.Empty)
		{
			m_CurrentKeyLabel = GetNewKey();
		}
		else
		{
			m_CurrentKeyLabel = key;
		}
		
		// Starting again without DisableKey leaves the old blink coroutine running; ResetKey
		// disables first for that reason.
		m_AnimateKey = StartCoroutine( AnimateKey());
	}
	
	
	/// <summary>
	/// Disables the key.
	/// </summary>
	public void DisableKey()
	{
		if( m_AnimateKey != null)
		{
			StopCoroutine( m_AnimateKey);
		}

		// Clearing SPAM means no key counts as the mash key while the prompt is hidden.
		KeyBindings.SPAM = KeyCode.None;
		m_AnimateKey = null;

		isActive = false;
		m_Key.enabled = false;
		m_KeyLabel.text = string.Empty;
	}

	public void ResetKey()
	{
		DisableKey();
		EnableKey( string.Empty);
	}
	
	
	/// <summary>
	/// Private Methods
	/// </summary>
	/// <summary>
	/// Gets the new key.
	/// </summary>
	/// <returns>The new key.</returns>
	string GetNewKey()
	{
		switch(Random.Range( 0, 4))
		{
			case 0:
	            KeyBindings.SPAM = KeyBindings.SWAT;
	            break;
	        case 1:
	            KeyBindings.SPAM = KeyBindings.SPRAY;
	            break;
			case 2:
	            KeyBindings.SPAM = KeyBindings.PUNCH;
	            break;
			case 3:
	            KeyBindings.SPAM = KeyBindings.CODE;
	            break;
		}

		// The label is the KeyCode name, not a localised string.
		return KeyBindings.SPAM.ToString();
	}
	
	
	/// <summary>
	/// Animates the key.
	/// </summary>
	/// <returns>The key.</returns>
	IEnumerator AnimateKey()
	{
		// The key appears a quarter second after being enabled.
		yield return new WaitForSeconds( 0.25f);

		m_Key.enabled = true;
		m_KeyLabel.text = m_CurrentKeyLabel;
		isActive = true;
		
		while( isActive)
		{
			m_ChangeKey = !m_ChangeKey;
			
			m_Key.sprite = m_ChangeKey ? m_KeyUp : m_KeyDown;
			
			// The label height changes with the sprite so the text appears pressed down along with
			// the key.
			float heightValue = m_ChangeKey ? 100.0f : 75.0f;
			m_LabelRectTransform.sizeDelta = new Vector2( 100.0f, heightValue);

			// One blink per m_KeySpeed seconds, 0.05 s by default, which gives 10 full up-down
			// cycles a second.
			yield return new WaitForSeconds( m_KeySpeed);
		}
	}
}
