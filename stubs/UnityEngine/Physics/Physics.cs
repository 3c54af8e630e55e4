// Stand-in for the Unity engine's Physics queries (engine not shipped): rays and sweeps against the live enabled colliders' world bounding boxes, nearest first.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(ray.origin, ray.direction, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        /// <summary>A sphere swept along the direction; colliders it already overlaps at the start are not found, as in Unity.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, direction, Vector3.one * radius, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        /// <summary>
        /// A capsule (point1 to point2, radius) swept along the direction; every collider it meets, nearest first.
        /// Colliders it overlaps at the start come with distance 0, point zero and the normal against the sweep, as in Unity.
        /// </summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 lHalfSegment = point2 - point1;
            lHalfSegment = new Vector3(Mathf.Abs(lHalfSegment.x), Mathf.Abs(lHalfSegment.y), Mathf.Abs(lHalfSegment.z)) * 0.5f;
            Vector3 lExpand = lHalfSegment + Vector3.one * radius;
            return Cast((point1 + point2) * 0.5f, direction, lExpand, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> lFound = new List<Collider>();
            foreach (Collider lCollider in LiveColliders(layerMask, queryTriggerInteraction))
            {
                if (lCollider.bounds.SqrDistance(position) <= radius * radius)
                    lFound.Add(lCollider);
            }
            return lFound.ToArray();
        }

        /// <summary>Fills results with the colliders whose boxes meet the box around the oriented box; answers how many.</summary>
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation = default(Quaternion), int mask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            if (orientation.x == 0f && orientation.y == 0f && orientation.z == 0f && orientation.w == 0f)
                orientation = Quaternion.identity;
            Bounds lBox = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 lCorner = new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x, (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z);
                lBox.Encapsulate(center + orientation * lCorner);
            }
            int lCount = 0;
            foreach (Collider lCollider in LiveColliders(mask, queryTriggerInteraction))
            {
                if (lCount >= results.Length)
                    break;
                if (lCollider.bounds.Intersects(lBox))
                    results[lCount++] = lCollider;
            }
            return lCount;
        }

        // The enabled colliders on active objects whose layer is in the mask (triggers too,
        // unless the query ignores them).
        static List<Collider> LiveColliders(int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            List<Collider> lColliders = new List<Collider>();
            foreach (Collider lCollider in Object.FindObjectsOfType<Collider>())
            {
                if (!lCollider.enabled)
                    continue;
                if ((layerMask & (1 << lCollider.gameObject.layer)) == 0)
                    continue;
                if (lCollider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                    continue;
                lColliders.Add(lCollider);
            }
            return lColliders;
        }

        // Sweeps a box of half size expand from origin along direction against each collider's box
        // (the collider's box grown by expand; a ray when expand is zero). Sorted nearest first.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, Vector3 expand, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction, bool reportStartOverlaps)
        {
            List<RaycastHit> lHits = new List<RaycastHit>();
            Vector3 lDirection = direction.normalized;
            if (lDirection == Vector3.zero)
                return lHits;
            foreach (Collider lCollider in LiveColliders(layerMask, queryTriggerInteraction))
            {
                Bounds lBounds = lCollider.bounds;
                Bounds lGrown = lBounds;
                lGrown.extents += expand;
                float lDistance;
                Vector3 lNormal;
                bool lInside;
                if (!PhysicsShapes.RayBox(origin, lDirection, lGrown, out lDistance, out lNormal, out lInside))
                    continue;
                if (lInside)
                {
                    if (reportStartOverlaps)
                        lHits.Add(new RaycastHit(lCollider, Vector3.zero, -lDirection, 0f));
                    continue;
                }
                if (lDistance > maxDistance)
                    continue;
                Vector3 lCenterAtHit = origin + lDirection * lDistance;
                Vector3 lPoint = expand == Vector3.zero ? lCenterAtHit : lBounds.ClosestPoint(lCenterAtHit);
                lHits.Add(new RaycastHit(lCollider, lPoint, lNormal, lDistance));
            }
            lHits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return lHits;
        }

        static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }
    }

    internal static class PhysicsShapes
    {
        /// <summary>Ray against a box; a ray starting inside the box finds nothing.</summary>
        public static bool RayBox(Vector3 origin, Vector3 direction, Bounds box, out float distance, out Vector3 normal)
        {
            bool lInside;
            return RayBox(origin, direction, box, out distance, out normal, out lInside) && !lInside;
        }

        /// <summary>
        /// Slab test of a ray (unit direction) against a box: the distance to where it enters and that
        /// face's normal; inside tells that the origin is already in the box (distance is then negative).
        /// </summary>
        public static bool RayBox(Vector3 origin, Vector3 direction, Bounds box, out float distance, out Vector3 normal, out bool inside)
        {
            distance = 0f;
            normal = Vector3.zero;
            inside = false;
            Vector3 lMin = box.min, lMax = box.max;
            float lEnter = float.NegativeInfinity, lExit = float.PositiveInfinity;
            int lAxis = -1;
            float lSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = Axis(origin, i), d = Axis(direction, i), mn = Axis(lMin, i), mx = Axis(lMax, i);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < mn || o > mx)
                        return false;
                    continue;
                }
                float t1 = (mn - o) / d, t2 = (mx - o) / d;
                if (t1 > t2)
                {
                    float lSwap = t1; t1 = t2; t2 = lSwap;
                }
                if (t1 > lEnter)
                {
                    lEnter = t1;
                    lAxis = i;
                    lSign = d > 0f ? -1f : 1f;
                }
                lExit = Mathf.Min(lExit, t2);
                if (lEnter > lExit)
                    return false;
            }
            if (lExit < 0f)
                return false;
            inside = lEnter < 0f;
            distance = lEnter;
            if (lAxis >= 0)
                normal = new Vector3(lAxis == 0 ? lSign : 0f, lAxis == 1 ? lSign : 0f, lAxis == 2 ? lSign : 0f);
            return true;
        }

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : (i == 1 ? v.y : v.z); }
    }
}
