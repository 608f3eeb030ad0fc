using UnityEngine;

public class DirectionUtil
{
    public static GameObject DirectionIndicater = new GameObject("DirectionIndicater");

    /// <summary>
    /// 计算方向向量,第一个减第二个
    /// </summary>
    /// <param name="v3_1"></param>
    /// <param name="v3_2"></param>
    /// <returns></returns>
    public static Vector3 GetFlatDirection(Vector3 v3_1, Vector3 v3_2)
    {
        v3_1.z = v3_2.z;
        return v3_1 - v3_2;
    }

    /// <summary>
    /// 计算V2方向向量,第一个减第二个
    /// </summary>
    /// <param name="v3_1"></param>
    /// <param name="v3_2"></param>
    /// <returns></returns>
    public static Vector2 ToVector2Direction(Vector3 v3_1, Vector3 v3_2)
    {
        return (Vector2)(v3_1 - v3_2);
    }

    /// <summary>
    /// 方向为参数2-参数1
    /// </summary>
    /// <param name="pos1"></param>
    /// <param name="pos2"></param>
    /// <returns></returns>
    public static Quaternion GetIndicatorRotation(Vector3 pos1, Vector3 pos2)
    {
        DirectionIndicater.transform.up = GetFlatDirection(pos2, pos1);
        return DirectionIndicater.transform.rotation;
    }

    /// <summary>
    /// 判断目标是否有出现在transform前面10度角中
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="tr"></param>
    /// <returns></returns>
    public static bool IsFacing(Transform transform, Vector3 tr)
    {
        float angle = Vector3.Angle(GetFlatDirection(tr, transform.position).normalized, transform.up);
        //判断目标是否有出现在前面10度角中
        if (angle < 5)
        {
            return true;
        }
        return false;
    }
}
