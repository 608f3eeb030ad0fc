/*
 * Role table, loaded from the Config/csv/Role CSV when the singleton is constructed.
 */
using UnityEngine;

public class RoleConfig : ConfigTable<RoleRow, RoleConfig>
{
    public RoleConfig()
    {
        LoadCSV("Config/csv/Role");
    }
}
