// Stand-in of the Unity engine: plain 2D physics. Box colliders send OnTriggerEnter2D when their
// world boxes start to overlap and one of them is a trigger; nothing is simulated beyond that.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset = Vector2.zero;

        /// <summary>The world box around the collider's four corners (min x, min y, max x, max y).</summary>
        internal (float, float, float, float) WorldBox()
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            for (int i = 0; i < 4; i++)
            {
                Vector2 corner = offset + new Vector2(size.x * (i % 2 - 0.5f), size.y * (i / 2 - 0.5f));
                Vector3 p = transform.TransformPoint(corner);
                minX = Math.Min(minX, p.x);
                minY = Math.Min(minY, p.y);
                maxX = Math.Max(maxX, p.x);
                maxY = Math.Max(maxY, p.y);
            }
            return (minX, minY, maxX, maxY);
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] edgePoints = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        // As in the engine, reading or writing the points copies the array.
        public Vector2[] points
        {
            get => (Vector2[])edgePoints.Clone();
            set => edgePoints = (Vector2[])value.Clone();
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask
    {
        private static readonly List<string> layerNames = new List<string> { "Default" };

        /// <summary>
        /// Unlike Unity, where a name that is not a defined layer adds no bit to the mask, this
        /// stub turns each new name into the next layer, so every name gets a bit.
        /// </summary>
        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string layer in names)
            {
                if (!layerNames.Contains(layer))
                    layerNames.Add(layer);
                mask |= 1 << layerNames.IndexOf(layer);
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        // Rays are not cast in this stand-in: every ray reports no hit.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => new RaycastHit2D();

        /// <summary>
        /// Unlike Unity, which sends trigger messages only when at least one of the two colliders
        /// has a Rigidbody2D, this stub ignores rigidbodies and checks only enabled box colliders
        /// on active objects.
        /// </summary>
        internal static void SendTriggerMessages()
        {
            List<BoxCollider2D> boxes = EngineHost.FindAll<BoxCollider2D>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
            List<(float minX, float minY, float maxX, float maxY)> worldBoxes = boxes.Select(b => b.WorldBox()).ToList();
            HashSet<(int, int)> touching = new HashSet<(int, int)>();
            List<(BoxCollider2D, BoxCollider2D)> entered = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = worldBoxes[i];
                    var b = worldBoxes[j];
                    if (!(boxes[i].isTrigger || boxes[j].isTrigger) || a.maxX < b.minX || b.maxX < a.minX || a.maxY < b.minY || b.maxY < a.minY)
                        continue;
                    (int, int) pair = (Math.Min(boxes[i].id, boxes[j].id), Math.Max(boxes[i].id, boxes[j].id));
                    touching.Add(pair);
                    if (!Engine.contacts.Contains(pair))
                        entered.Add((boxes[i], boxes[j]));
                }
            }
            Engine.contacts = touching;
            foreach ((BoxCollider2D a, BoxCollider2D b) in entered)
            {
                foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Call(mb, "OnTriggerEnter2D", b);
                foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Call(mb, "OnTriggerEnter2D", a);
            }
        }
    }
}
