// Stand-in for Unity's Collider and BoxCollider (UnityEngine): data only; there is no physics, the player delivers OnTriggerEnter.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }
}
