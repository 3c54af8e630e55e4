// Stand-in for WhiteCat's MoveAlongPath component (plugin not shipped): a distance along a Path that places the transform there when set.
using UnityEngine;

namespace WhiteCat.Paths
{
    public class MoveAlongPath : ScriptableComponentWithEditor
    {
        [SerializeField]
        private Path _path;

        [SerializeField]
        private float _distance;

        public Path.Location location;

        public Path GetPath()
        {
            return _path;
        }

        // The distance without the Sync that setting distance does.
        protected float InternalDistance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        public float distance
        {
            get { return _distance; }
            set
            {
                _distance = value;
                Sync();
            }
        }

        // Moves the transform to the distance along the path (clamped to the ends of a path that is not circular).
        public virtual void Sync()
        {
            if (_path)
            {
                if (!_path.circular)
                {
                    _distance = Mathf.Clamp(_distance, 0f, _path.length);
                }
                location = _path.GetLocationByLength(_distance, location.index, Space.World);
                transform.position = _path.GetPoint(location, Space.World);
            }
        }
    }
}
