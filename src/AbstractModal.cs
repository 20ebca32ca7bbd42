/*
 * Modal base class whose DestroySelf destroys the modal's whole GameObject, overridable for
 * cleanup.
 */
using UnityEngine;

public abstract class AbstractModal : UMonoBehaviour
{
    protected AbstractModal() { }

    public virtual void DestroySelf()
    {
        Destroy(this.gameObject);
    }
}
