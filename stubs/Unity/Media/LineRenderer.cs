// Stand-in for Unity's LineRenderer (UnityEngine): keeps its width and points; draws nothing.
namespace UnityEngine
{
    public class LineRenderer : Component
    {
        public float widthMultiplier = 1f;
        /// <summary>
        /// A public field here; Unity has no positions member.
        /// </summary>
        public Vector3[] positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

        public int positionCount
        {
            get => positions.Length;
            set
            {
                var next = new Vector3[value < 0 ? 0 : value];
                System.Array.Copy(positions, next, System.Math.Min(positions.Length, next.Length));
                positions = next;
            }
        }

        public void SetPositions(Vector3[] points)
        {
            System.Array.Copy(points, positions, System.Math.Min(points.Length, positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.GetPosition index out of bounds!"); return new Vector3(0f, 0f, 0f); }
            return positions[index];
        }
    }
}
