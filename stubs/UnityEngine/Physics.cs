// Stand-in for the Unity engine: 2D physics as the scripts use it. Axis-aligned boxes centred on their
// objects; OverlapPoint and Raycast find the box that holds a point, and the frame loop sends the
// trigger messages of boxes that overlap.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Holds(Vector2 point)
        {
            Vector3 centre = transform.position;
            return Math.Abs(point.x - centre.x) <= size.x / 2 && Math.Abs(point.y - centre.y) <= size.y / 2;
        }

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 &&
                   Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        private static readonly string[] layers =
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Brick" };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) =>
            Engine.Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Holds(point));

        /// <summary>The box at the origin, whatever the direction.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = OverlapPoint(origin) };
    }
}
