/*
 * Keeps one path, an enemy object and a list pairing keyframe lists of that path with the
 * components they drive. AddMovingObject accepts a pair only if it belongs to the current path and
 * the component has the list's target type. Assigning a different path clears every pair, so pairs
 * never outlive their path.
 */
using System.Collections.Generic;
using WhiteCat;
using WhiteCat.Paths;
using UnityEngine;

[AddComponentMenu("White Cat/Path/Move Along Path/Move Along Path")]
[DisallowMultipleComponent]
public class PathHandler : ScriptableComponentWithEditor
{

	[SerializeField]
	GameObject m_Enemy;

	[SerializeField]
	Path _path;

	[SerializeField]
	List<KeyframeListTargetComponentPair> _pairs = new List<KeyframeListTargetComponentPair>(4);

	public Path GetPath
	{
		get
		{
			return _path;
		}
		set
		{
			// Reassigning the same path keeps the pairs; only a real change discards them.
			if (_path != value)
			{
				_path = value;
				_pairs.Clear();
			}
		}
	}

	public GameObject Enemy
	{
		get
		{
			return m_Enemy;
		}
	}

	public List<KeyframeListTargetComponentPair> GetPairs
	{
		get
		{
			return _pairs;
		}
	}

	public bool AddMovingObject(Path.KeyframeList keyframeList, Component target)
	{
		// Each keyframe list appears at most once, so a second add for it returns false even with
		// another target.
		if (_path && keyframeList && target && keyframeList.path == _path && keyframeList.targetComponentType.IsInstanceOfType(target) &&
			!_pairs.Exists(item => item.keyframeList == keyframeList)
		)
		{
			_pairs.Add(new KeyframeListTargetComponentPair { keyframeList = keyframeList, targetComponent = target });
			return true;
		}

		return false;
	}

	public void RemoveMovingObject(Path.KeyframeList keyframeList)
	{
		_pairs.RemoveAll(item => item.keyframeList == keyframeList);
	}

	public void RemoveMovingObject(Component target)
	{
		_pairs.RemoveAll(item => item.targetComponent == target);
	}
}
