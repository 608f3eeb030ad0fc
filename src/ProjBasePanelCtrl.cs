/*
 * Base for the game's panels. On Start it links Pre, Next and Parent to panels that PanelManager
 * finds or creates from this panel's PanelCO row. It can toggle an optional child named tip. It
 * also replays the change records GameData keeps for the panel. Each record, keyed by child name,
 * either strips a played effect's components, destroys the child when that effect destroys itself
 * on completion, or puts a tweened child at its saved end transform.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// 项目面板基类：上下级面板、阅读提示、记录的物体变化的恢复
/// </summary>
public class ProjBasePanelCtrl : BasePanelCtrl
{
    private const string TipName = "tip";

    /// <summary>
    /// Pre, Next and Parent come from the panel's PanelCO row.
    /// </summary>
    public virtual void Start()
    {
        if (Singleton<PuzzleDataStore>.Instance.TryGetPanel(name, out PanelCOData row))
        {
            var panelManager = Singleton<PanelManager>.Instance;
            // GetPanelCtrl gives null for an empty name, so an unset link stays null. A named
            // panel that does not exist yet is instantiated here.
            Pre = panelManager.GetPanelCtrl(row.Pre, PanelLayer.Message);
            Next = panelManager.GetPanelCtrl(row.Next, PanelLayer.Message);
            Parent = panelManager.GetPanelCtrl(row.Parent, PanelLayer.Message);
        }
    }

    /// <summary>
    /// Shows the child "tip", which OpenPanel and HidePanel leave alone.
    /// </summary>
    public virtual void Reading()
    {
        SetTipActive(true);
    }

    public virtual void RmReading()
    {
        SetTipActive(false);
    }

    private void SetTipActive(bool active)
    {
        Transform tip = transform.Find(TipName);
        if (tip)
        {
            tip.gameObject.SetActive(active);
        }
    }

    public void DoExit()
    {
        Close(false, false);
    }

    /// <summary>
    /// Reapplies this panel's recorded object changes: "1" is an effect that has played (AnimObjCtrl),
    /// "5+position+euler+scale" the end state of a tween (TransformTweener).
    /// </summary>
    public void RestoreChangedObjects()
    {
        var changes = GameData.GetChangedObject(name);
        if (changes == null)
        {
            return;
        }
        foreach (var change in changes)
        {
            // A record whose child cannot be found is skipped.
            Transform target = FindChild<Transform>(change.Key);
            if (!target)
            {
                continue;
            }
            // A tween record such as 5+(1, 2, 0)+(0, 90, 0)+(1, 1, 1) splits into four parts. Any
            // other length or code is ignored.
            string[] parts = change.Value.Split(Separators.Plus);
            if (parts[0] == NumericCodes.ValueOne)
            {
                var effect = target.GetComponent<AnimObjCtrl>();
                if (effect && effect.DestroyOnComplete)
                {
                    Destroy(target.gameObject);
                    continue;
                }
                Destroy(effect);
                Destroy(target.GetComponent<Animation>());
                Destroy(target.GetComponent<Animator>());
                Destroy(target.GetComponent<AudioSource>());
            }
            else if (parts[0] == NumericCodes.ValueFive && parts.Length == 4)
            {
                target.localPosition = ParseVector3(parts[1]);
                target.eulerAngles = ParseVector3(parts[2]);
                target.localScale = ParseVector3(parts[3]);
            }
        }
    }

    private static Vector3 ParseVector3(string text)
    {
        // For "(1.5, -2, 0)", trimming leaves "1.5, -2, 0". Splitting gives "1.5", " -2" and " 0",
        // and float.Parse accepts the leading spaces. Invariant culture keeps the dot as the
        // decimal separator under every locale.
        string[] xyz = text.Trim('(', ')', ' ').Split(Separators.Comma);
        return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture),
            float.Parse(xyz[2], CultureInfo.InvariantCulture));
    }
}
