/*
 * Drives groups of child UITweeners that share a tweenGroup number, with names and startup flags
 * for each group set in _tweenGroups. Child tweens are collected once, kept only if their group is
 * configured, and reused unless a reset forces a new search. Playing a group hooks one shared
 * finish delegate onto each of its tweens and records them in _tweenCompleteCount, and the
 * delegate drops each tween as it finishes. Update then reports a group through
 * OnTweenGroupFinished once none of its recorded tweens is still an active, enabled, one-shot
 * tween with positive duration, and stops tracking it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class TweenGroupController : MonoBehaviour
{
    /// <summary>
    /// An inspector entry tying a name to the tweenGroup number used on child tweens;
    /// ActiveOnStartup decides whether Reset leaves that group's tweens enabled.
    /// </summary>
    [Serializable]
    public class TweenGroup
    {
        public string TweenGroupName;
        public int TweenGroupIndex;
        public bool ActiveOnStartup;
        public float DebugTweenProgress;
    }

    [SerializeField]
    private TweenGroup[] _tweenGroups;
    /// <summary>
    /// Children, including inactive ones, whose tweenGroup matches some configured entry.
    /// </summary>
    private UITweener[] _childTweens;

    public Action<int, string> OnTweenGroupFinished;

    private EventDelegate TweenCompleteDelegate;
    /// <summary>
    /// For each playing group, the tweens the finish delegate has not yet removed; a key stays
    /// until Update finds nothing in its list still running.
    /// </summary>
    private Dictionary<int, List<UITweener>> _tweenCompleteCount = new Dictionary<int, List<UITweener>>();
    /// <summary>
    /// Finished keys are buffered here and handled after enumeration, because the dictionary cannot
    /// be changed while Update enumerates it.
    /// </summary>
    private List<int> _keysToRemove = new List<int>();
    public TweenGroupController()
    {
        // A single delegate object is built here so the same instance is added to and removed from
        // every tween; UITweener.current is the tween reporting its finish, and tweens from
        // untracked groups are ignored.
        TweenCompleteDelegate = new EventDelegate(() =>
        {
            if (UITweener.current == null || !_tweenCompleteCount.ContainsKey(UITweener.current.tweenGroup))
                return;

            _tweenCompleteCount[UITweener.current.tweenGroup].Remove(UITweener.current);

            // Unhooking means each tween reports at most once per play until
            // _InternalPlayTweenGroup adds the delegate again.
            UITweener.current.RemoveOnFinished(TweenCompleteDelegate);
        });
    }


    void Awake()
    {
        GetChildTweens();
    }

    public bool DoesGroupExist(string tweenGroupName)
    {
        for (int itr = 0; itr < _tweenGroups.Length; itr++)
        {
            if (_tweenGroups[itr].TweenGroupName.Equals(tweenGroupName))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first matching entry's index; an unknown name logs an error and gives -1, so the
    /// play overloads then find no tweens and report group -1 finished at once, with a null name.
    /// </summary>
    public int GetGroupFromName(string tweenGroupName)
    {
        for (int itr = 0; itr < _tweenGroups.Length; itr++)
        {
            if (_tweenGroups[itr].TweenGroupName.Equals(tweenGroupName))
                return _tweenGroups[itr].TweenGroupIndex;
        }

        Debug.LogError("Could not find tween group with name " + tweenGroupName);
        return -1;
    }

    string GetNameFromGroup(int tweenGroup)
    {
        for (int itr = 0; itr < _tweenGroups.Length; itr++)
        {
            if (_tweenGroups[itr].TweenGroupIndex == tweenGroup)
                return _tweenGroups[itr].TweenGroupName;
        }

        Debug.LogError("Could not find tween group with index " + tweenGroup);
        return null;
    }

    void GetChildTweens(bool force = false)
    {
        // An existing non-empty cache is reused unless force is set; an empty result is searched
        // for again on the next call.
        if(_childTweens != null && _childTweens.Length > 0 && !force)
            return;

        // A tween in group 2 is kept only if some TweenGroup has TweenGroupIndex 2.
        _childTweens = GetComponentsInChildren<UITweener>(true).Where(t => _tweenGroups.Count(tg => tg.TweenGroupIndex == t.tweenGroup) > 0).ToArray();
    }

    /// <summary>
    /// Resets each configured group in list order, and Reset(int) searches the children again for
    /// every group. Unity also calls a parameterless Reset in the editor when the component is
    /// reset.
    /// </summary>
    public void Reset()
    {
        if (_tweenGroups != null)
        {
            for (int itr = 0; itr < _tweenGroups.Length; itr++)
            {
                Reset(_tweenGroups[itr].TweenGroupIndex);
            }
        }
    }

    public void Reset(string defaultGroup)
    {
        Reset(GetGroupFromName(defaultGroup));
    }

    public void Reset(int defaultGroupIndex)
    {
        GetChildTweens(true);
        if (_childTweens == null)
            return;

        for (int itr = 0; itr < _childTweens.Length; itr++)
        {
            if (_childTweens[itr].tweenGroup == defaultGroupIndex)
            {
                // PlayForward sets the direction forward, enabled then follows the group's
                // ActiveOnStartup, and ResetToBeginning puts the tween at its forward start, so an
                // inactive group stays stopped there.
                _childTweens[itr].PlayForward();
                _childTweens[itr].enabled = IsActiveOnStartup(_childTweens[itr].tweenGroup);
                _childTweens[itr].ResetToBeginning();
            }
        }
    }

    bool IsActiveOnStartup(int lTweenGroupIndex)
    {
        for (int itr = 0; itr < _tweenGroups.Length; itr++)
        {
            if (_tweenGroups[itr].TweenGroupIndex == lTweenGroupIndex)
                return _tweenGroups[itr].ActiveOnStartup;
        }

        return false;
    }

    void TweenGroupFinished(int group)
    {
        if (OnTweenGroupFinished != null)
        {
            OnTweenGroupFinished(group, GetNameFromGroup(group));
        }
    }

    public void SetToEnd(string lTweenGroupName)
    {
        SetToEnd(GetGroupFromName(lTweenGroupName));
    }

    public void SetToEnd(int lTweenGroupIndex)
    {
        // Uses the _childTweens filled in Awake, with no new search.
        for (int itr = 0; itr < _childTweens.Length; itr++)
        {
            if (_childTweens[itr].tweenGroup == lTweenGroupIndex)
            {
                // Reversing first makes ResetToBeginning sample the reversed start, which is the
                // forward end; disabling then holds the tween there.
                _childTweens[itr].PlayReverse();
                _childTweens[itr].ResetToBeginning();
                _childTweens[itr].enabled = false;
            }
        }
    }

    public void SetTweenEndToCurrent(string lTweenGroupName)
    {
        SetTweenEndToCurrent(GetGroupFromName(lTweenGroupName));
    }

    public void SetTweenEndToCurrent(int lTweenGroupIndex)
    {
        for (int itr = 0; itr < _childTweens.Length; itr++)
        {
            if (_childTweens[itr].tweenGroup == lTweenGroupIndex)
                _childTweens[itr].SetEndToCurrentValue();
        }
    }

    public void SetTweenStartToCurrent(string lTweenGroupName)
    {
        SetTweenStartToCurrent(GetGroupFromName(lTweenGroupName));
    }

    public void SetTweenStartToCurrent(int lTweenGroupIndex)
    {
        for (int itr = 0; itr < _childTweens.Length; itr++)
        {
            if (_childTweens[itr].tweenGroup == lTweenGroupIndex)
                _childTweens[itr].SetStartToCurrentValue();
        }
    }

    public void PlayTweenGroupForward(string lTweenGroupName, bool lDisableAllOthers)
    {
        PlayTweenGroupForward(GetGroupFromName(lTweenGroupName), lDisableAllOthers);
    }

    public void PlayTweenGroupForward(int lTweenGroupIndex, bool lDisableAllOthers)
    {
        GetChildTweens();
        _InternalPlayTweenGroup(lTweenGroupIndex, lDisableAllOthers, true);
    }

    public void PlayTweenGroupReverse(string lTweenGroupName, bool lDisableAllOthers)
    {
        PlayTweenGroupReverse(GetGroupFromName(lTweenGroupName), lDisableAllOthers);
    }

    public void PlayTweenGroupReverse(int lTweenGroupIndex, bool lDisableAllOthers)
    {
        GetChildTweens();
        _InternalPlayTweenGroup(lTweenGroupIndex, lDisableAllOthers, false);
    }

    void _InternalPlayTweenGroup(int lTweenGroupIndex, bool lDisableAllOthers, bool lPlayForwards)
    {
        List<UITweener> validTweens = new List<UITweener>();
        for (int itr = 0; itr < _childTweens.Length; itr++)
        {
            if (_childTweens[itr] == null)
                continue;

            if (_childTweens[itr].tweenGroup == lTweenGroupIndex)
            {
                // Removing before adding leaves exactly one copy of the delegate on each tween
                // when a group is replayed.
                _childTweens[itr].RemoveOnFinished(TweenCompleteDelegate);
                _childTweens[itr].AddOnFinished(TweenCompleteDelegate);
                if (lPlayForwards)
                {
                    _childTweens[itr].PlayForward();
                }
                else
                {
                    _childTweens[itr].PlayReverse();
                }
                // After the direction is set this starts each tween from that direction's start,
                // factor 0 going forward and 1 in reverse.
                _childTweens[itr].ResetToBeginning();
                validTweens.Add(_childTweens[itr]);
            }
            else if (lDisableAllOthers)
            {
                // Other groups are only disabled, which freezes them where they are; they are
                // neither reset nor reported.
                _childTweens[itr].enabled = false;
            }
        }

        // A group with no tweens is reported finished right away, so OnTweenGroupFinished still
        // fires for it.
        if (validTweens.Count == 0)
        {
            Debug.LogWarning(string.Format("Tween group with index {0} has no valid tweens. Calling complete delegate immediately", lTweenGroupIndex));
            TweenGroupFinished(lTweenGroupIndex);
        }
        else
        {
            // Remove before Add replaces the list from any earlier play of the same group, since
            // Add alone throws on a duplicate key.
            _tweenCompleteCount.Remove(lTweenGroupIndex);
            _tweenCompleteCount.Add(lTweenGroupIndex, validTweens);
        }
    }

    void Update()
    {
        var enu = _tweenCompleteCount.GetEnumerator();
        while(enu.MoveNext())
        {
            var t = enu.Current.Value;
            UITweener tween;
            // Despite its name, this turns true as soon as one tween is still running: active,
            // enabled, Style.Once and with a positive duration. Looping, ping-pong, disabled or
            // zero-length tweens never hold a group open.
            bool allTweensComplete = false;
            for (int itr = 0; itr < t.Count; itr++)
			{
				tween = t[itr];
				if (tween.gameObject.activeInHierarchy == false || tween.enabled == false || tween.style != UITweener.Style.Once || tween.duration <= 0f)
                    continue;

                allTweensComplete = true;
                break;
			}

            if(allTweensComplete == false)
                _keysToRemove.Add(enu.Current.Key);
        }

        // Each finished group is reported with its name and then dropped, so it is reported once
        // per play.
        for (int itr = 0; itr < _keysToRemove.Count; itr++)
        {
            TweenGroupFinished(_keysToRemove[itr]);
            _tweenCompleteCount.Remove(_keysToRemove[itr]);
        }
        _keysToRemove.Clear();
    }
}
