/*
 * Keyframes along a path that fire ChaseHandlerPath.PathTrigger as a moving object passes them.
 * Values are never blended and Apply does nothing. Instead UpdateMovingObject keeps a count of
 * passed keyframes in pair.lastIndex and fires each newly passed keyframe once, in order.
 */
using UnityEngine;

using WhiteCat;
using WhiteCat.Paths;
using System;

[System.Serializable]
public class TriggerKeyframe : Path.Keyframe<TriggerKeyStruct>
{

}

public class TriggerKeyframeList : Path.KeyframeList<TriggerKeyStruct, TriggerKeyframe, ChaseHandlerPath>
{
    public override string targetPropertyName { get { return "Event Trigger"; } }

    protected override TriggerKeyStruct defaultKeyValue { get { return new TriggerKeyStruct(); } }

    /// <summary>
    /// Returning the target value unchanged makes keyframe values act as discrete events.
    /// </summary>
    protected override TriggerKeyStruct Lerp(TriggerKeyStruct from, TriggerKeyStruct to, float t)
    {
        return to;
    }

    protected override void Apply(ChaseHandlerPath target, TriggerKeyStruct value, MoveAlongPath movingObject)
    {
    }
    

    

    public override void UpdateMovingObject(KeyframeListTargetComponentPair pair, MoveAlongPath movingObject)
    {
        Path path = this.path;
        int keyframeCount = this._keyframes.Count;
        float pathLength = path.length;
        float distance = movingObject.distance;
        
        if (!this._sorted)
        {
            this.Sort();
        }
        // Keyframes beyond the path length are dropped from consideration. If even the first one
        // lies beyond it, the method returns without firing anything. At least one keyframe must
        // exist.
        while (this._keyframes[keyframeCount - 1].position > pathLength)
        {
            if (keyframeCount == 1)
            {
                return;
            }
            keyframeCount--;
        }
        if (path.circular)
        {
            // This wraps distance into the range 0 up to the path length. With length 10, a
            // distance of -3 becomes 7 and a distance of 23 becomes 3.
            distance = (pathLength + distance % pathLength) % pathLength;
        }
        // Index ends up as the count of keyframes at or before distance. For example, with
        // positions 2, 5, 8, distance 6 and lastIndex 0, it moves forward to 2.
        int index = Mathf.Clamp(pair.lastIndex, 0, keyframeCount - 1);
        while (index >= 0 && this._keyframes[index].position > distance)
        {
            index--;
        }
        if (index >= 0)
        {
            while (index < keyframeCount && this._keyframes[index].position <= distance)
            {
                index++;
            }
        }
        else
        {
            index = 0;
        }
        // Each keyframe from lastIndex up to index - 1 fires once. Moving backwards never lowers
        // lastIndex, so keyframes already passed do not fire again.
        while (pair.lastIndex < index)
        {
            if (pair.lastIndex < this._keyframes.Count)
            {
                (pair.targetComponent as ChaseHandlerPath).PathTrigger(this._keyframes[pair.lastIndex].value, this._keyframes[pair.lastIndex].position);
            }
            pair.lastIndex++;
        }
    }
}
