/*
 * Loads a table of rows from a text asset under Resources into a dictionary keyed by each row's
 * Id, and exposes it as a singleton per table type. LoadCSV skips the first line, reads the second
 * as column names and binds each to a field of the row type by reflection. It then hands every
 * following non-blank line to ParseObj, which converts each comma-separated cell according to that
 * field's type. A subclass calls a loader, as RoleConfig does in its constructor, before rows are
 * read through the indexer or GetAll.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class ConfigTable<T1, T2> : Singleton<T2> where T1 : ConfigRow, new() where T2 : Singleton<T2>, new()
{
    /// <summary>
    /// Rows keyed by Id; a later row with the same Id replaces an earlier one.
    /// </summary>
    protected  Dictionary<string, T1> _confCache = new Dictionary<string, T1>();
    /// <summary>
    /// Returns null for an unknown Id instead of throwing, since T1 is a class.
    /// </summary>
    public T1 this[string conf] => _confCache.TryGetValue(conf,out var result) ? result : default;

    /// <summary>
    /// Returns the cache itself, not a copy, so a caller that changes it changes it for every
    /// reader.
    /// </summary>
    public Dictionary<string,T1> GetAll() => _confCache;

    //加载table
    protected void LoadCSV(string path, string charset = "gb2312")
    {
        // The path is relative to a Resources folder and has no extension; a missing asset leaves
        // the cache unchanged.
        TextAsset ta = Resources.Load<TextAsset>(path);
        if (!ta) { return; }

        // The bytes are decoded with the given charset, gb2312 by default, so the file must be
        // saved in that encoding.
        using(StreamReader sr = new StreamReader(new MemoryStream(ta.bytes), Encoding.GetEncoding(charset)))
        {
            //注释行
            sr.ReadLine();

            //字段行
            string[] fields = sr.ReadLine().Split(',');
            // Each CSV column name is mapped to a public field of T1. A name with no matching
            // field gives a null entry, and that column is skipped.
            FieldInfo[] info = new FieldInfo[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                // GetField finds only public fields and matches case-sensitively, so header names
                // must spell the field names exactly.
                info[i] = typeof(T1).GetField(fields[i]);
            }

            string line = null;
            // Every remaining line that is not blank becomes a row.
            while ((line = sr.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                T1 obj = new T1();
                ParseObj(obj, info, line);
                // The Id column must be present, because a null Id throws here; a repeated Id
                // overwrites the earlier row.
                _confCache[obj.Id] = obj;
            }

        }
    }

    protected void LoadTxt(string path)
    {
        var ta = Resources.Load<TextAsset>(path);
        if (!ta) { return; }
        
        //这样读更优雅些
        string[] lines = ta.text.Split(Environment.NewLine.ToCharArray());

        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i];
        }
    }

    protected void LoadSO(string path)
    {

    }

    /// <summary>
    /// Virtual so a table can parse its own cell formats. Cells are split on every comma with no
    /// quoting, so a cell cannot contain a comma. Cell i goes to column i, so a line must not have
    /// more cells than the header has columns.
    /// </summary>
    protected virtual void ParseObj(T1 obj,FieldInfo[] info, string line)
    {
        string[] propStrs = line.Split(',');
        for (int i = 0; i < propStrs.Length; i++)
        {
            FieldInfo fi = info[i];
            string propStr = propStrs[i];
            if (fi == null)
            { //没有对应字段的列
            }
            else if (fi.FieldType == typeof(string))
            { //字符串
                fi.SetValue(obj, propStr);
            }
            else if (fi.FieldType == typeof(int))
            { //整数
                // int.Parse uses the current culture and throws FormatException on an empty or
                // non-numeric cell.
                fi.SetValue(obj, int.Parse(propStr));
            }
            else if (fi.FieldType == typeof(float))
            { //浮点数
                // Invariant culture, so the decimal separator is always a dot: "1.5" parses to 1.5
                // on any locale.
                fi.SetValue(obj, float.Parse(propStr, CultureInfo.InvariantCulture));
            }
            else if (fi.FieldType == typeof(bool))
            { //布尔
                // bool.Parse accepts True or False in any letter case, such as "true"; "1" or "0"
                // throw.
                fi.SetValue(obj, bool.Parse(propStr));
            }
            else if (fi.FieldType == typeof(List<int>))
            { //Int数组
                // Int lists are dash-separated, so "3-5-8" gives [3, 5, 8]. A dash cannot mark a
                // negative number, and an empty cell throws.
                string[] ss = propStr.Split('-');
                var list = new List<int>(ss.Length);
                foreach(var str in ss)
                {
                    list.Add(int.Parse(str));
                }
                fi.SetValue(obj, list);
            }
            else if (fi.FieldType == typeof(string[]))
            { //字符串数组
            }
            else if (fi.FieldType == typeof(System.Type))
            { //Type,类型
                // Type.GetType needs a name it can resolve, such as an assembly-qualified name;
                // otherwise the field is set to null.
                Type t = Type.GetType(propStr);
                fi.SetValue(obj, t);
            }
        }
    }
}
