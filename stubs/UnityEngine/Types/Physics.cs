// Stand-in for UnityEngine.Physics, Ray, RaycastHit, LayerMask, Collider and BoxCollider (Unity engine, not available here). There is no physics here: casts hit nothing.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public struct LayerMask
    {
        // The engine's built-in layers; no project layers are defined here.
        private static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < Names.Length; i++)
                if (Names[i] != null && Names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, -5);

        /// <summary>
        /// This and Linecast always report no hit and leave hitInfo at its default, whereas Unity
        /// tests them against the scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        /// <summary>
        /// Always empty here, whereas Unity returns the colliders touching or inside the sphere.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Array.Empty<Collider>();
    }
}
