// Stand-in for WhiteCat's Path component (plugin not shipped): a Catmull-Rom spline through its nodes, with real lengths, locations by length and points, plus its keyframe lists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WhiteCat.Paths
{
    public class Path : ScriptableComponentWithEditor
    {
        // Samples per segment used to measure lengths.
        private const int Samples = 16;

        // Stand-in only: the points the path runs through, in the path's local space.
        public List<Vector3> nodes = new List<Vector3>();

        public bool circular;

        // A place on the path: segment index (from node index to the next node) and time 0..1 within it.
        public struct Location
        {
            public int index;
            public float time;
        }

        private int SegmentCount
        {
            get
            {
                if (nodes.Count < 2)
                {
                    return 0;
                }
                return circular ? nodes.Count : nodes.Count - 1;
            }
        }

        // World-space length.
        public float length
        {
            get
            {
                float total = 0f;
                for (int i = 0; i < SegmentCount; i++)
                {
                    total += SegmentLength(i, Space.World);
                }
                return total;
            }
        }

        // The location the given length along the path reaches (wrapped on a circular path, clamped otherwise).
        // startIndex is only where the old code began its search; the result does not depend on it.
        public Location GetLocationByLength(float length, int startIndex, Space space)
        {
            Location location = new Location();
            int count = SegmentCount;
            if (count == 0)
            {
                return location;
            }

            float[] lengths = new float[count];
            float total = 0f;
            for (int i = 0; i < count; i++)
            {
                lengths[i] = SegmentLength(i, space);
                total += lengths[i];
            }

            if (circular && total > 0f)
            {
                length = (total + length % total) % total;
            }
            else
            {
                length = Mathf.Clamp(length, 0f, total);
            }

            int segment = 0;
            while (segment < count - 1 && length > lengths[segment])
            {
                length -= lengths[segment];
                segment++;
            }

            location.index = segment;
            location.time = TimeInSegment(segment, Mathf.Min(length, lengths[segment]), space);
            return location;
        }

        public Vector3 GetPoint(Location location, Space space)
        {
            Vector3 point = SegmentCount == 0
                ? (nodes.Count > 0 ? nodes[0] : Vector3.zero)
                : LocalPoint(location.index, location.time);
            return space == Space.World ? transform.TransformPoint(point) : point;
        }

        private Vector3 Node(int index)
        {
            int count = nodes.Count;
            if (circular)
            {
                return nodes[(index % count + count) % count];
            }
            return nodes[Mathf.Clamp(index, 0, count - 1)];
        }

        // Uniform Catmull-Rom between node index and node index + 1.
        private Vector3 LocalPoint(int index, float t)
        {
            Vector3 p0 = Node(index - 1);
            Vector3 p1 = Node(index);
            Vector3 p2 = Node(index + 1);
            Vector3 p3 = Node(index + 2);
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * ((2f * p1)
                + (p2 - p0) * t
                + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2
                + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        private Vector3 Point(int index, float t, Space space)
        {
            Vector3 point = LocalPoint(index, t);
            return space == Space.World ? transform.TransformPoint(point) : point;
        }

        private float SegmentLength(int index, Space space)
        {
            float total = 0f;
            Vector3 previous = Point(index, 0f, space);
            for (int i = 1; i <= Samples; i++)
            {
                Vector3 next = Point(index, (float)i / Samples, space);
                total += Vector3.Distance(previous, next);
                previous = next;
            }
            return total;
        }

        // The time within a segment at which the given length along it is reached, along the sampled chords.
        private float TimeInSegment(int index, float length, Space space)
        {
            Vector3 previous = Point(index, 0f, space);
            for (int i = 1; i <= Samples; i++)
            {
                Vector3 next = Point(index, (float)i / Samples, space);
                float chord = Vector3.Distance(previous, next);
                if (length <= chord)
                {
                    float fraction = chord > 0f ? length / chord : 0f;
                    return (i - 1 + fraction) / Samples;
                }
                length -= chord;
                previous = next;
            }
            return 1f;
        }

        [Serializable]
        public class Keyframe<T>
        {
            // Length along the path at which the key sits.
            public float position;
            public T value;
        }

        [Serializable]
        public class Vector3Keyframe : Keyframe<Vector3>
        {
        }

        [Serializable]
        public class FloatKeyframe : Keyframe<float>
        {
        }

        // A track of keyframes along the Path on the same GameObject, driving one property of a target component.
        public abstract class KeyframeList : ScriptableComponentWithEditor
        {
            public Path path
            {
                get { return GetComponent<Path>(); }
            }

            public abstract Type targetComponentType { get; }

            public abstract string targetPropertyName { get; }

            public abstract void UpdateMovingObject(KeyframeListTargetComponentPair pair, MoveAlongPath movingObject);
        }

        public abstract class KeyframeList<V, K, T> : KeyframeList where K : Keyframe<V> where T : Component
        {
            [SerializeField]
            protected List<K> _keyframes = new List<K>();

            [NonSerialized]
            protected bool _sorted;

            public override Type targetComponentType
            {
                get { return typeof(T); }
            }

            // The value when the list has no keyframes.
            protected abstract V defaultKeyValue { get; }

            protected abstract V Lerp(V from, V to, float t);

            protected abstract void Apply(T target, V value, MoveAlongPath movingObject);

            protected void Sort()
            {
                _keyframes.Sort((a, b) => a.position.CompareTo(b.position));
                _sorted = true;
            }

            // Applies the value at the mover's distance: blended between the keys around it, held before the first and after the last.
            public override void UpdateMovingObject(KeyframeListTargetComponentPair pair, MoveAlongPath movingObject)
            {
                Apply(pair.targetComponent as T, ValueAt(movingObject.distance), movingObject);
            }

            private V ValueAt(float distance)
            {
                if (_keyframes.Count == 0)
                {
                    return defaultKeyValue;
                }
                if (!_sorted)
                {
                    Sort();
                }

                Path owner = path;
                float pathLength = owner.length;
                if (owner.circular && pathLength > 0f)
                {
                    distance = (pathLength + distance % pathLength) % pathLength;
                }

                if (distance <= _keyframes[0].position)
                {
                    return _keyframes[0].value;
                }
                for (int i = 1; i < _keyframes.Count; i++)
                {
                    K after = _keyframes[i];
                    if (distance < after.position)
                    {
                        K before = _keyframes[i - 1];
                        return Lerp(before.value, after.value, (distance - before.position) / (after.position - before.position));
                    }
                }
                return _keyframes[_keyframes.Count - 1].value;
            }
        }
    }

    public abstract class FloatKeyframeList<T> : Path.KeyframeList<float, Path.FloatKeyframe, T> where T : Component
    {
        protected override float defaultKeyValue
        {
            get { return 0f; }
        }

        protected override float Lerp(float from, float to, float t)
        {
            return from + (to - from) * t;
        }
    }

    // Which keyframe list drives which component, and how far along that list's keys the mover has got.
    [Serializable]
    public class KeyframeListTargetComponentPair
    {
        public Path.KeyframeList keyframeList;
        public Component targetComponent;
        public int lastIndex;
    }
}
