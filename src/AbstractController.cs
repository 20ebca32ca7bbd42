/// <summary>
/// Purpose: Abstract class for for custom self distroying module
/// </summary>
using UnityEngine;

public abstract class AbstractController : UMonoBehaviour
{
    private bool m_IsDestroyed;
    private bool m_IsManuallyDestroyed = false;

    /// <summary>
    /// Sets the flag first so OnDestroy won't call back in, and skips Destroy if already destroyed.
    /// </summary>
    public virtual void DestroySelf()
    {
        m_IsManuallyDestroyed = true;

        if (!m_IsDestroyed)
        {
            Destroy(gameObject);
        }
           
    }

    /// <summary>
    /// An outside destroy still goes through DestroySelf, so overrides always run.
    /// </summary>
    public void OnDestroy()
    {
        m_IsDestroyed = true;

        if (!m_IsManuallyDestroyed)
        {
            DestroySelf();
        }
    }
}
