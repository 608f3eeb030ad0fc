using UnityEngine;
using System;
using System.Reflection;

public class CloneUtil : MonoBehaviour
{
    /// <summary>
    /// 克隆某个对象.克隆对象中的所有Public字段。自定义的类需要有[Serializable]属性。
    /// </summary>
    /// <param name="obj">需要克隆的对象</param>
    /// <returns>克隆后的对象</returns>
    public static object CloneObject(object obj)
    {
        if (obj == null)
            return null;
        object res;
        System.Type type = obj.GetType();
        //如果是字符串或值类型则直接返回
        if (type.IsValueType || type == typeof(string))
        {
            res = (object)obj;
        }
        else
        {
            res = Activator.CreateInstance(type);
            MemberInfo[] infos = obj.GetType().GetMembers();
            foreach (MemberInfo mi in infos)
            {
                if (mi.MemberType == MemberTypes.Field)
                {
                    FieldInfo fi = (FieldInfo)mi;
                    object val = fi.GetValue(obj);
                    if (val is ICloneable)
                    {
                        fi.SetValue(res, ((ICloneable)val).Clone());
                    }
                    else
                    {
                        fi.SetValue(res, CloneObject(val));
                    }
                }
                else if (mi.MemberType == MemberTypes.Property)
                {
                    PropertyInfo pi = (PropertyInfo)mi;
                    if (pi.GetSetMethod(false) != null)
                    {
                        object val = pi.GetValue(obj, null);
                        if (val is ICloneable)
                        {
                            pi.SetValue(res, ((ICloneable)val).Clone(), null);
                        }
                        else
                        {
                            pi.SetValue(res, CloneObject(val), null);
                        }
                    }
                }
            }
        }
        return res;
    }
    /// <summary>
    /// 克隆。有相同名称和类型都会克隆
    /// </summary>
    /// <param name="obj">克隆对象</param>
    /// <param name="obj1">克隆的对象</param>
    public static void CopyMembers(object obj, object obj1)
    {
        Type type = obj1.GetType();
        if (type == null)
        {
            type = obj.GetType();
        }
        //如果是字符串或值类型则直接返回
        if (type.IsValueType)
        {
            obj1 = (object)obj;
            return;
        }
        if (obj == null)
            return;
        MemberInfo[] infos = obj.GetType().GetMembers();
        foreach (MemberInfo mi in infos)
        {
            if (mi.MemberType == MemberTypes.Field)
            {
                FieldInfo fi = (FieldInfo)mi;
                object val = fi.GetValue(obj);
                if (val is ICloneable)
                {
                    fi.SetValue(obj1, ((ICloneable)val).Clone());
                }
                else
                {
                    fi.SetValue(obj1, CloneObject(val));
                }
            }
            else if (mi.MemberType == MemberTypes.Property)
            {
                PropertyInfo pi = (PropertyInfo)mi;
                if (pi.GetSetMethod(false) != null)
                {
                    object val = pi.GetValue(obj, null);
                    if (val is ICloneable)
                    {
                        pi.SetValue(obj1, ((ICloneable)val).Clone(), null);
                    }
                    else
                    {
                        pi.SetValue(obj1, CloneObject(val), null);
                    }
                }
            }
        }
    }
}
