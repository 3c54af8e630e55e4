using UnityEngine;
using WhiteCat.Paths;

/// <summary>
/// Path keyframes that drive local scale.
/// </summary>
public class ScaleKeyframeList : Path.KeyframeList<Vector3, Path.Vector3Keyframe, Transform> {
	public override string targetPropertyName {
		get { return "Scale"; }
	}

	protected override Vector3 defaultKeyValue
	{
            // Keys with no value default to unit scale.
            get { return Vector3.one; }
    }
	
	protected override Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
		return Vector3.Lerp(from, to, t);
	}

	protected override void Apply(Transform target, Vector3 value, MoveAlongPath movingObject) {
		target.localScale = value;
	}
}
