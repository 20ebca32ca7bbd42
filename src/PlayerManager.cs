/*
 * Singleton that holds the player's Transform, set through SetPlayer.
 */
using UnityEngine;

public class PlayerManager : USingleton<PlayerManager>
{
    protected Transform m_Player;

    protected PlayerManager() { }

    public void SetPlayer(Transform playerTransform)
    {
        m_Player = playerTransform;
    }
}
