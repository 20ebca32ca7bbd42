// Builds scene objects in code, as the editor's scene files would: components are added to objects that
// are not yet active, and each serialized reference still null gets a blank placeholder named after its field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
    /// <summary>
    /// DeclaredOnly makes GetField and GetFields see only the fields declared on the one type
    /// asked, so Field and Fill climb BaseType themselves, and that climb is also what reaches
    /// private fields of base classes.
    /// </summary>
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    /// <summary>
    /// Roots made by Root that are still inactive. The list is static and shared, so everything
    /// built since the last Activate, by any caller, is switched on together.
    /// </summary>
    private static readonly List<GameObject> s_Roots = new List<GameObject>();

    /// <summary>A new root object of the scene, inactive until Activate.</summary>
    public static GameObject Root(string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Child(null, name, x, y, z);
        // Kept inactive so that components added to it or its children do not wake until Activate,
        // after Add has set and filled their fields.
        go.SetActive(false);
        s_Roots.Add(go);
        return go;
    }

    /// <summary>Activates the roots made since the last call, in the order they were made.</summary>
    public static void Activate()
    {
        GameObject[] roots = s_Roots.ToArray();
        // The list is copied and emptied before any root is switched on. A root made while another
        // wakes lands in the emptied list and waits for the next Activate, instead of changing the
        // loop.
        s_Roots.Clear();
        foreach (GameObject root in roots) root.SetActive(true);
    }

    public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A prefab: built like a scene object, then kept out of the scene.</summary>
    public static GameObject Prefab(string name, Action<GameObject> build)
    {
        GameObject go = Child(null, name);
        // Never added to s_Roots, so Activate leaves the prefab and everything build puts under it
        // inactive.
        go.SetActive(false);
        build(go);
        Engine.MakeAsset(go);
        return go;
    }

    /// <summary>Adds T, sets the given fields, then fills every serialized reference still null.</summary>
    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        // Given fields are set before Fill, which skips any that are no longer null, so explicit
        // references are kept and a value passed as null is left for Fill.
        foreach ((string field, object value) in fields) Set(component, field, value);
        Fill(component, 0);
        return component;
    }

    public static void Set(object target, string field, object value) { Field(target.GetType(), field).SetValue(target, value); }

    public static T Get<T>(object target, string field) { return (T)Field(target.GetType(), field).GetValue(target); }

    private static FieldInfo Field(Type type, string name)
    {
        // The first type up the chain that declares the name wins, so a derived field hides a base
        // field of the same name.
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, Fields);
            if (field != null) return field;
        }
        throw new ArgumentException(type.Name + " has no field " + name);
    }

    private static void Fill(Component component, int depth)
    {
        for (Type t = component.GetType(); t != typeof(Component) && t != typeof(UnityEngine.Object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(Fields))
            {
                bool serialized = field.IsPublic || field.GetCustomAttribute<SerializeField>() != null;
                // Mirrors Unity's serialization: public or SerializeField, not NonSerialized, not
                // readonly. Value-type fields box to a non-null value and so are always skipped,
                // as is any reference already set.
                if (!serialized || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || field.GetValue(component) != null) continue;
                Type type = field.FieldType;
                // Only T[] and List<T> give an element type. Any other collection gives null, then
                // fails the single-reference test and stays null.
                Type element = type.IsArray ? type.GetElementType()
                    : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                if (element != null && typeof(UnityEngine.Object).IsAssignableFrom(element))
                {
                    // Three placeholders named by field and index, so a field m_Items gets
                    // m_Items0, m_Items1 and m_Items2. An array is made full length and indexed; a
                    // list is made empty and appended to.
                    IList items = type.IsArray ? Array.CreateInstance(element, 3) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < 3; i++)
                    {
                        object item = Placeholder(component.gameObject, field.Name + i, element, depth);
                        if (type.IsArray) items[i] = item; else items.Add(item);
                    }
                    field.SetValue(component, items);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                {
                    field.SetValue(component, Placeholder(component.gameObject, field.Name, type, depth));
                }
            }
        }
    }

    private static object Placeholder(GameObject parent, string name, Type type, int depth)
    {
        if (type == typeof(GameObject)) return Child(parent, name);
        if (!typeof(Component).IsAssignableFrom(type))
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        GameObject child = Child(parent, name);
        // Every GameObject already has a Transform, so a Transform field takes the child's own
        // instead of adding one.
        if (typeof(Transform).IsAssignableFrom(type)) return child.transform;
        Component component = child.AddComponent(type);
        // The placeholder's own null references are filled in turn, up to depth 4. Add fills at 0,
        // so placeholders made at depth 4 are left unfilled, which stops types that refer to
        // themselves from recursing forever.
        if (depth < 4) Fill(component, depth + 1);
        return component;
    }
}
