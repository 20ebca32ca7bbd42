using UnityEngine;

/// <summary>
/// Base behaviour with shortcuts to the transform's position and rotation and to the object's collider.
/// </summary>
public abstract class UMonoBehaviour : MonoBehaviour
{
    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Quaternion rotation
    {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }

    public Collider collider
    {
        get { return GetComponent<Collider>(); }
    }
}
