/*
 * Uses reflection to copy every writable property value and every instance field value from one
 * component onto another of the same runtime type. It returns the target component, or logs an
 * error and returns null when the two types differ.
 */
using System.Reflection;
using UnityEngine;

public static class ComponentExtensions
{
    public static T GetCopyOf<T>(this T comp, T other) where T : Component
    {
        var type = comp.GetType();
        var otherType = other.GetType();
        // Compares the actual runtime types, not T, so two components that only share a base type
        // are rejected.
        if (type != otherType)
        {
            Debug.LogError(string.Format("The type \"{0}\" of \"{1}\" does not match the type \"{2}\" of \"{3}\"!", type.AssemblyQualifiedName, comp, otherType.AssemblyQualifiedName, other));
            return null;
        }
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default;
        var properties = type.GetProperties(flags);
        foreach (var property in properties)
        {
            if (property.CanWrite)
            {
                try
                {
                    property.SetValue(comp, property.GetValue(other, null), null);
                }
                catch { }
            }
        }

        var fields = type.GetFields(flags);
        foreach (var field in fields)
        {
            field.SetValue(comp, field.GetValue(other));
        }

        return comp;
    }
}
