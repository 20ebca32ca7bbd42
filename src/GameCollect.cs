/// <summary>
/// Purpose: Game Object collect flush
/// </summary>

using UnityEngine;

public class GameCollect : UMonoBehaviour
{
    private void OnMouseDown()
    {
        // Taps do nothing while a prompt is active.
        if (!UIManager.Instance.ActivePrompt)
        {
            AudioManager.Instance.PlaySound("fart-2", 0f, 1f);
            // Handled by parent objects that implement OnCollected.
            SendMessageUpwards("OnCollected");
        }
    }
}
