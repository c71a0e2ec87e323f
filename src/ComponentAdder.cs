using UnityEngine;

public static class ComponentAdder
{
    /// <summary>
    /// Copies the declared properties and fields of the other component into this component
    /// </summary>
    public static T GetCopyOf<T>(this Component comp, T other) where T : Component
    {       
        System.Type type = comp.GetType();
        if (type != other.GetType()) return null; // type mis-match
        System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Default | System.Reflection.BindingFlags.DeclaredOnly;

        System.Reflection.PropertyInfo[] pinfos = type.GetProperties(flags);
        foreach (var pinfo in pinfos)
        {
            if (pinfo.CanWrite)
            {
                try
                {
                    pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                }
                catch {
                }
            }
        }

        System.Reflection.FieldInfo[] finfos = type.GetFields(flags);
        foreach (var finfo in finfos)
        {
            finfo.SetValue(comp, finfo.GetValue(other));
        }

        return comp as T;
    }

    /// <summary>
    /// Adds a new component to the game object and copies the given component's values into it
    /// </summary>
    public static T AddComponent<T>(this GameObject gameObject, T toAdd) where T : Component
    {
        return gameObject.AddComponent<T>().GetCopyOf(toAdd);
    }
}
