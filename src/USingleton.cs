using UnityEngine;

/// <summary>
/// Behaviour that exists once: Instance makes it on first use, or again after it was destroyed, on its own
/// object that is kept across scene loads.
/// </summary>
public abstract class USingleton<T> : UMonoBehaviour where T : USingleton<T>
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject singleton = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(singleton);
                m_Instance = singleton.AddComponent<T>();
                m_Instance.Init();
            }

            return m_Instance;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void Clear()
    {
    }
}
