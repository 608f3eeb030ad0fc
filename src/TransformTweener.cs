using DG.Tweening;
using System.Globalization;
using UnityEngine;

public class TransformTweener : Singleton<TransformTweener>
{
    /// <summary>
    /// eventKey format is "name;x,y;time". Example: "door;100,0;0.5" moves door by (100, 0) over
    /// 0.5 seconds.
    /// </summary>
    public void MoveBy(ProjBasePanelCtrl ccs, string eventKey)
    {
        MoveBy(ccs, "", null, 0f, eventKey);
    }
    public void MoveBy(ProjBasePanelCtrl ccs, string transName, float[] pos, float time, string eventKey)
    {
        if (!string.IsNullOrEmpty(eventKey))
        {
            string[] array = GameHelpers.NormalizeKey(eventKey).Split(new char[]
            {
                ';'
            });
            transName = array[0].Trim();
            string[] array2 = array[1].Split(new char[]
            {
                ','
            });
            pos = new float[]
            {
                float.Parse(array2[0].Trim(), CultureInfo.InvariantCulture),
                float.Parse(array2[1].Trim(), CultureInfo.InvariantCulture)
            };
            // Missing fields cause index or parse exceptions; nothing in this method catches them.
            time = float.Parse(array[2].Trim(), CultureInfo.InvariantCulture);
        }
        if (pos.Length != 2)
        {
            return;
        }
        // A time of 0 is read as "use the default" of one second.
        if (time == 0f)
        {
            time = 1f;
        }
        Transform transform = ccs.FindChild<Transform>(transName);
        Vector3 vector = new Vector3(pos[0], pos[1], 0f);
        // The movement is relative to the current position, so repeating the event keeps moving
        // the object further.
        Vector3 endValue = transform.localPosition + vector;
        transform.DOLocalMove(endValue, time, false).onComplete = delegate
        {
            // After the tween ends, the final position, rotation and scale are recorded under the
            // panel and object name so they can be restored later.
            GameData.SetChangedObject(ccs.name, transName, "5+" + DescribeTransform(transform));
        };
    }
    public void Rotate(ProjBasePanelCtrl ccs, string eventKey)
    {
        Rotate(ccs, "", null, 0f, eventKey);
    }
    public void Rotate(ProjBasePanelCtrl ccs, string transName, float[] pos, float time, string eventKey)
    {
        if (!string.IsNullOrEmpty(eventKey))
        {
            string[] array = GameHelpers.NormalizeKey(eventKey).Split(new char[]
            {
                ';'
            });
            transName = array[0].Trim();
            string[] array2 = array[1].Split(new char[]
            {
                ','
            });
            pos = new float[]
            {
                float.Parse(array2[0].Trim(), CultureInfo.InvariantCulture),
                float.Parse(array2[1].Trim(), CultureInfo.InvariantCulture),
                float.Parse(array2[2].Trim(), CultureInfo.InvariantCulture),
            };
            time = float.Parse(array[2].Trim(), CultureInfo.InvariantCulture);
        }
        if (pos.Length != 3)
        {
            return;
        }
        if (time == 0f)
        {
            time = 1f;
        }
        Transform transform = ccs.FindChild<Transform>(transName);
        Vector3 vector = new Vector3(pos[0], pos[1], pos[2]);
        // The move is relative to the current world euler angles; RotateMode.Fast takes the
        // shortest path, so turns over 180 degrees go the other way.
        Vector3 endValue = transform.eulerAngles + vector;
        transform.DORotate(endValue, time, RotateMode.Fast).onComplete = delegate
        {
            GameData.SetChangedObject(ccs.name, transName, "5+" + DescribeTransform(transform));
        };
    }

    public void Scale(ProjBasePanelCtrl ccs, string eventKey)
    {
        Scale(ccs, "", null, 0f, eventKey);
    }
    public void Scale(ProjBasePanelCtrl ccs, string transName, float[] pos, float time, string eventKey)
    {
        if (!string.IsNullOrEmpty(eventKey))
        {
            string[] array = GameHelpers.NormalizeKey(eventKey).Split(new char[]
            {
                ';'
            });
            transName = array[0].Trim();
            string[] array2 = array[1].Split(new char[]
            {
                ','
            });
            pos = new float[]
            {
                float.Parse(array2[0].Trim(), CultureInfo.InvariantCulture),
                float.Parse(array2[1].Trim(), CultureInfo.InvariantCulture)
            };
            time = float.Parse(array[2].Trim(), CultureInfo.InvariantCulture);
        }
        if (pos.Length != 2)
        {
            return;
        }
        if (time == 0f)
        {
            time = 1f;
        }
        Transform transform = ccs.FindChild<Transform>(transName);
        // The z scale offset is 0, so only x and y scale change.
        Vector3 vector = new Vector3(pos[0], pos[1]);
        Vector3 endValue = transform.localScale + vector;
        transform.DOScale(endValue, time).onComplete = delegate ()
        {
            GameData.SetChangedObject(ccs.name, transName, "5+" + DescribeTransform(transform));
        };
    }

    private static string DescribeTransform(Transform target)
    {
        return target.localPosition.ToString() + "+" + target.eulerAngles.ToString() + "+" + target.localScale.ToString();
    }
}
