/*
 * Copies object graphs by reflection. CloneObject builds a deep copy of a reference object through
 * its public fields and its settable, non-indexed properties, recursing into each value. It tracks
 * already-copied objects by reference, so shared and cyclic references are copied only once. List
 * and dictionary contents are copied after the members. CopyMembers copies into an existing
 * object, possibly of another type, matching members by name and exact type and passing each value
 * through CloneObject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class CloneUtil : MonoBehaviour
{
    /// <summary>
    /// 克隆某个对象.克隆对象中的所有Public字段。自定义的类需要有[Serializable]属性。
    /// </summary>
    /// <param name="obj">需要克隆的对象</param>
    /// <param name="cloned">已克隆的对象，互相引用的对象只克隆一次</param>
    /// <returns>克隆后的对象</returns>
    public static object CloneObject(object obj, Dictionary<object, object> cloned = null)
    {
        // Null members of a cloned object also come back as null through this check.
        if (obj == null)
            return null;
        object res;
        System.Type type = obj.GetType();
        //如果是字符串或值类型则直接返回
        if (type.IsValueType || type == typeof(string))
        {
            // Strings are immutable and value types are stored by value when set into a field, so
            // no copy is made here.
            res = obj;
        }
        else
        {
            // The map compares keys by reference identity, so objects that override Equals are
            // still told apart; one map is passed down the whole recursion.
            cloned = cloned ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (cloned.TryGetValue(obj, out res))
                return res;
            // Needs a public parameterless constructor; types without one, such as arrays, make
            // Activator throw.
            res = Activator.CreateInstance(type);
            // The copy is recorded before its members are filled, so a cycle back to obj finds it.
            // Example: if A.next is B and B.next is A, cloning A makes A', recurses into B to make
            // B', and B'.next gets A' from the map instead of recursing forever.
            cloned[obj] = res;
            MemberInfo[] infos = obj.GetType().GetMembers();
            foreach (MemberInfo mi in infos)
            {
                if (mi.MemberType == MemberTypes.Field)
                {
                    FieldInfo fi = (FieldInfo)mi;
                    object val = fi.GetValue(obj);
                    // ICloneable values use their own Clone and bypass the map, so that type
                    // decides how deep they are copied.
                    if (val is ICloneable)
                    {
                        fi.SetValue(res, ((ICloneable)val).Clone());
                    }
                    else
                    {
                        fi.SetValue(res, CloneObject(val, cloned));
                    }
                }
                else if (mi.MemberType == MemberTypes.Property)
                {
                    PropertyInfo pi = (PropertyInfo)mi;
                    // Indexers such as a list's Item are skipped. For a List<T>, Capacity is
                    // copied here and the items are added afterwards; Count has no setter.
                    if (pi.GetSetMethod(false) != null && pi.GetIndexParameters().Length == 0)
                    {
                        object val = pi.GetValue(obj, null);
                        if (val is ICloneable)
                        {
                            pi.SetValue(res, ((ICloneable)val).Clone(), null);
                        }
                        else
                        {
                            pi.SetValue(res, CloneObject(val, cloned), null);
                        }
                    }
                }
            }
            //列表和字典的元素不在公共字段中，逐个克隆
            if (obj is IList list)
                foreach (object item in list)
                    ((IList)res).Add(CloneObject(item, cloned));
            else if (obj is IDictionary dict)
                foreach (DictionaryEntry entry in dict)
                    ((IDictionary)res).Add(CloneObject(entry.Key, cloned), CloneObject(entry.Value, cloned));
        }
        // Example: a List<int> holding 3 items yields a new list whose Capacity was set first,
        // then the 3 copied items were added.
        return res;
    }
    /// <summary>
    /// 克隆。有相同名称和类型都会克隆
    /// </summary>
    /// <param name="obj">克隆对象</param>
    /// <param name="target">克隆的对象</param>
    public static void CopyMembers(object obj, object target)
    {
        // target must be non-null; its runtime type decides which members can receive values.
        Type type = target.GetType();
        if (type == null)
        {
            type = obj.GetType();
        }
        //如果是字符串或值类型则直接返回
        if (type.IsValueType)
        {
            target = obj;
            return;
        }
        if (obj == null)
            return;
        // Members are read from obj's own type and looked up on the target type by name.
        MemberInfo[] infos = obj.GetType().GetMembers();
        foreach (MemberInfo mi in infos)
        {
            if (mi.MemberType == MemberTypes.Field)
            {
                FieldInfo fi = (FieldInfo)mi;
                FieldInfo to = type.GetField(fi.Name);
                // Example: a field that is int in obj and long in target is skipped.
                if (to == null || to.FieldType != fi.FieldType)
                    continue;
                object val = fi.GetValue(obj);
                if (val is ICloneable)
                {
                    to.SetValue(target, ((ICloneable)val).Clone());
                }
                else
                {
                    // CloneObject gets no map here, so each member starts a fresh one: two members
                    // pointing to the same object end up with two separate copies.
                    to.SetValue(target, CloneObject(val));
                }
            }
            else if (mi.MemberType == MemberTypes.Property)
            {
                PropertyInfo pi = (PropertyInfo)mi;
                // Indexed properties on the source never get a match.
                PropertyInfo to = pi.GetIndexParameters().Length == 0 ? type.GetProperty(pi.Name) : null;
                // Both sides need a public setter and the same property type.
                if (pi.GetSetMethod(false) != null && to != null && to.PropertyType == pi.PropertyType && to.GetSetMethod(false) != null)
                {
                    object val = pi.GetValue(obj, null);
                    if (val is ICloneable)
                    {
                        to.SetValue(target, ((ICloneable)val).Clone(), null);
                    }
                    else
                    {
                        to.SetValue(target, CloneObject(val), null);
                    }
                }
            }
        }
    }
}
