/*
 * Tweens a named child of a panel by a relative offset in position, rotation or scale using
 * DOTween. When each tween finishes, it stores the child's full transform in GameData under the
 * panel and child names. Each operation takes its arguments either directly or from an eventKey,
 * which is normalised and split into a name, comma-separated amounts and a duration. A zero
 * duration becomes one second.
 */
using DG.Tweening;
using System.Globalization;
using UnityEngine;

public class TransformTweener : Singleton<TransformTweener>
{
    public void MoveBy(ProjBasePanelCtrl panel, string eventKey)
    {
        // Short form: all arguments come from eventKey, which must therefore be non-empty.
        MoveBy(panel, "", null, 0f, eventKey);
    }
    public void MoveBy(ProjBasePanelCtrl panel, string transName, float[] pos, float time, string eventKey)
    {
        if (!string.IsNullOrEmpty(eventKey))
        {
            string[] parts = GameHelpers.NormalizeKey(eventKey).Split(Separators.Semicolon);
            transName = parts[0].Trim();
            string[] values = parts[1].Split(Separators.Comma);
            // Parsed with the invariant culture, so a '.' decimal point works whatever the device
            // locale.
            pos = new float[]
            {
                float.Parse(values[0].Trim(), CultureInfo.InvariantCulture),
                float.Parse(values[1].Trim(), CultureInfo.InvariantCulture)
            };
            time = float.Parse(parts[2].Trim(), CultureInfo.InvariantCulture);
        }
        // Move and scale take exactly two amounts, x and y; any other length does nothing.
        if (pos.Length != 2)
        {
            return;
        }
        if (time == 0f)
        {
            time = 1f;
        }
        Transform transform = panel.FindChild<Transform>(transName);
        Vector3 vector = new Vector3(pos[0], pos[1], 0f);
        // Relative to where the child is now, so repeating the same event keeps moving it further.
        Vector3 endValue = transform.localPosition + vector;
        // The record is written only on completion, so a tween that is killed early leaves the
        // previous record in GameData.
        transform.DOLocalMove(endValue, time, false).onComplete = delegate
        {
            // The stored value is NumericCodes.ValueFive, then Separators.Plus, then the transform
            // description.
            GameData.SetChangedObject(panel.name, transName, NumericCodes.ValueFive + Separators.Plus + DescribeTransform(transform));
        };
    }
    public void Rotate(ProjBasePanelCtrl panel, string eventKey)
    {
        Rotate(panel, "", null, 0f, eventKey);
    }
    public void Rotate(ProjBasePanelCtrl panel, string transName, float[] pos, float time, string eventKey)
    {
        if (!string.IsNullOrEmpty(eventKey))
        {
            string[] parts = GameHelpers.NormalizeKey(eventKey).Split(Separators.Semicolon);
            transName = parts[0].Trim();
            string[] values = parts[1].Split(Separators.Comma);
            pos = new float[]
            {
                float.Parse(values[0].Trim(), CultureInfo.InvariantCulture),
                float.Parse(values[1].Trim(), CultureInfo.InvariantCulture),
                float.Parse(values[2].Trim(), CultureInfo.InvariantCulture),
            };
            time = float.Parse(parts[2].Trim(), CultureInfo.InvariantCulture);
        }
        // Rotation takes three Euler amounts.
        if (pos.Length != 3)
        {
            return;
        }
        if (time == 0f)
        {
            time = 1f;
        }
        Transform transform = panel.FindChild<Transform>(transName);
        Vector3 vector = new Vector3(pos[0], pos[1], pos[2]);
        // Added to the world eulerAngles; RotateMode.Fast takes the shortest path, so an extra 360
        // degrees gives no visible turn.
        Vector3 endValue = transform.eulerAngles + vector;
        transform.DORotate(endValue, time, RotateMode.Fast).onComplete = delegate
        {
            GameData.SetChangedObject(panel.name, transName, NumericCodes.ValueFive + Separators.Plus + DescribeTransform(transform));
        };
    }

    public void Scale(ProjBasePanelCtrl panel, string eventKey)
    {
        Scale(panel, "", null, 0f, eventKey);
    }
    public void Scale(ProjBasePanelCtrl panel, string transName, float[] pos, float time, string eventKey)
    {
        if (!string.IsNullOrEmpty(eventKey))
        {
            string[] parts = GameHelpers.NormalizeKey(eventKey).Split(Separators.Semicolon);
            transName = parts[0].Trim();
            string[] values = parts[1].Split(Separators.Comma);
            pos = new float[]
            {
                float.Parse(values[0].Trim(), CultureInfo.InvariantCulture),
                float.Parse(values[1].Trim(), CultureInfo.InvariantCulture)
            };
            time = float.Parse(parts[2].Trim(), CultureInfo.InvariantCulture);
        }
        if (pos.Length != 2)
        {
            return;
        }
        if (time == 0f)
        {
            time = 1f;
        }
        Transform transform = panel.FindChild<Transform>(transName);
        // z is 0 here, so the z scale never changes: (1,1,1) plus (0.5,0.5) ends at (1.5,1.5,1).
        Vector3 vector = new Vector3(pos[0], pos[1]);
        Vector3 endValue = transform.localScale + vector;
        transform.DOScale(endValue, time).onComplete = delegate ()
        {
            GameData.SetChangedObject(panel.name, transName, NumericCodes.ValueFive + Separators.Plus + DescribeTransform(transform));
        };
    }

    private static string DescribeTransform(Transform target)
    {
        // Joins local position, world Euler angles and local scale with Separators.Plus, using
        // Vector3's default text format.
        return target.localPosition.ToString() + Separators.Plus + target.eulerAngles.ToString() + Separators.Plus + target.localScale.ToString();
    }
}
