/*
 * Role row; Values is filled from a dash-separated CSV cell such as 1-2-3.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleRow : ConfigRow
{
    public string Remark;
    public List<int> Values;

    public override string ToString()
    {
        return $"ID-{Id}, Name-{Name},TmpList-{Values.Count}";
    }
}
