// Stand-in for Unity's CanvasGroup (UnityEngine): alpha, interactable and raycast blocking for a subtree.
using System;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups = false;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }

        // True unless an enabled group on t or its parents fails the check; a group with ignoreParentGroups ends the walk.
        internal static bool AllowedBy(Transform t, Func<CanvasGroup, bool> check)
        {
            for (; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var g in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!g || !g.enabled) continue;
                    if (!check(g)) return false;
                    if (g.ignoreParentGroups) stop = true;
                }
                if (stop) break;
            }
            return true;
        }
    }
}
