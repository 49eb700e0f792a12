/*
 * Extension helpers that read and write fields by name through reflection, including non-public
 * ones. Instance lookups use obj's runtime type. A null object or an unknown name returns null or
 * the default value, or does nothing. The generic getters cast the stored value, so a value of
 * another type throws InvalidCastException.
 */
using System;
using System.Reflection;

using LuaInterface;
using Spark;

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

public static class ReflectionUtils2
{
    public static object GetFieldValue(this object obj, string field_name)
    {
        if (obj != null)
        {
            Type type = obj.GetType();
            // With these flags, private fields declared only on a base class are not found, so
            // such a name returns null.
            FieldInfo fi = type.GetField(field_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (fi != null)
            {
                return fi.GetValue(obj);
            }
        }
        return null;
    }

    public static T GetFieldValue<T>(this object obj, string field_name, T dft_value)
    {
        if (obj != null)
        {
            Type type = obj.GetType();
            FieldInfo fi = type.GetField(field_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (fi != null)
            {
                return (T)fi.GetValue(obj);
            }
        }
        return dft_value;
    }

    public static void SetFieldValue(this object obj, string field_name, object value)
    {
        if (obj != null)
        {
            Type type = obj.GetType();
            FieldInfo fi = type.GetField(field_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (fi != null)
            {
                fi.SetValue(obj, value);
            }
        }
    }

    public static T GetStaticField<T>(Type t, string name, T dft_value)
    {
        // Reads a static field, passing null as the target. t itself must not be null.
        FieldInfo fi = t.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        if (fi != null)
            return (T)fi.GetValue(null);
        return dft_value;
    }
}
