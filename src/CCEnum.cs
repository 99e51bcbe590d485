/*
 * Returns the description strings that EnumDesc attributes attach to a value's fields, matched by
 * the value's ToString name. The first request for a type scans its public fields once by
 * reflection and stores a field-name-to-descriptions map in a static cache. Later calls read only
 * that cache. A value whose field has no EnumDesc logs an error and returns an empty string.
 */
#region Includes

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

#endregion Includes

public class CCEnum
{
    #region Public Method

    static Dictionary<Type, Dictionary<string, List<string>>> cache = new Dictionary<Type, Dictionary<string, List<string>>>();

    public static string Get(object p, int index = 0)
    {
        Type type = p.GetType();
        if (!cache.ContainsKey(type))
        {
            Cache(type);
        }
        Dictionary<string, List<string>> dict = cache[type];
        string key = p.ToString();
        if (!dict.ContainsKey(key))
        {
            Debug.LogError((string.Format("Can not found such desc for field `{0}` in type `{1}`", key, type.Name)));
            return string.Empty;
        }
        // index picks one of the attribute's descriptions; an index past the list's end throws.
        return dict[key][index];
    }

    static void Cache(Type type)
    {
        Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();
        cache.Add(type, dict);
        FieldInfo[] fields = type.GetFields();
        foreach (var item in fields)
        {
            object[] attrs = item.GetCustomAttributes(typeof(EnumDesc), true);
            if (attrs.Length > 0)
            {
                EnumDesc _enumDesc = (EnumDesc)attrs[0];
                List<string> _descList = new List<string>(_enumDesc.DescList.ToArray());
                dict.Add(item.Name, _descList);
            }
        }
    }

    #endregion Public Method
}
