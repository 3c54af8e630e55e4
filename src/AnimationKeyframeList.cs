/*
 * Switches a chase handler's animation as an object moves along a path. Keyframe values are never
 * blended: once the moving object passes a keyframe, its AnimationKeyStruct goes to
 * ChaseHandlerPath.PathAnimation. UpdateMovingObject sorts the list if needed and keeps, for each
 * target pair, the index of the next keyframe ahead, firing the keyframe just crossed whenever
 * that index changes.
 */
using System;
using UnityEngine;
using WhiteCat.Paths;

[Serializable]
public class AnimationKeyframe : WhiteCat.Paths.Path.Keyframe<AnimationKeyStruct>
{
    public AnimationKeyframe()
    {
    }
}

public class AnimationKeyframeList : WhiteCat.Paths.Path.KeyframeList<AnimationKeyStruct, AnimationKeyframe, ChaseHandlerPath>
{
    private Animation m_Animation;
    private string[] m_AnimationNames;
    public override string targetPropertyName
    {
        get { return "Animation Trigger"; }
    }
    protected override AnimationKeyStruct defaultKeyValue
    {
        get { return new AnimationKeyStruct() { m_BlendTime = 0.2f }; }
    }

    protected override AnimationKeyStruct Lerp(AnimationKeyStruct from, AnimationKeyStruct to, float t)
    {
        // Returning the destination makes values step from key to key instead of blending between
        // them.
        return to;
    }

    protected override void Apply(ChaseHandlerPath target, AnimationKeyStruct value, WhiteCat.Paths.MoveAlongPath movingObject)
    {
        target.PathAnimation(value);
    }

    public override void UpdateMovingObject(KeyframeListTargetComponentPair pair, WhiteCat.Paths.MoveAlongPath movingObject)
    {
        Path path = this.path;
        int count = this._keyframes.Count;
        float length = path.length;
        float distance = movingObject.distance;
        if (!this._sorted)
        {
            base.Sort();
        }
        // Keyframes placed beyond the path's end are ignored, and if only one keyframe would
        // remain the update does nothing.
        while (this._keyframes[count - 1].position > length)
        {
            if (--count == 1)
            {
                return;
            }
        }
        if (path.circular)
        {
            // Wraps distance into the range 0 to length on circular paths; with length 100, a
            // distance of -30 becomes 70 and 250 becomes 50.
            distance = (length + distance % length) % length;
        }
        // Starts at the last known index, walks back and then forward, so index ends at the first
        // keyframe beyond distance, or at count if there is none.
        int index = Mathf.Clamp(pair.lastIndex, 0, count - 1);
        while (index >= 0 && this._keyframes[index].position > distance)
        {
            index--;
        }
        if (index >= 0)
        {
            while (index < count && this._keyframes[index].position <= distance)
            {
                index++;
            }
        }
        else
        {
            index = 0;
        }
        // Moving from lastIndex 2 to 3 means keyframe 2 was just passed, so its value is applied
        // before the stored index changes; the bounds check uses the untrimmed count.
        if (pair.lastIndex != index)
        {
            if (pair.lastIndex < this._keyframes.Count)
            {
                ((pair.targetComponent as ChaseHandlerPath)).PathAnimation(this._keyframes[pair.lastIndex].value);
            }
            pair.lastIndex = index;
        }
    }
}
