// Stand-in for the Unity engine's legacy Animation, AnimationState and AnimationClip (engine not shipped): clips play for their length in game time (Time.time), with per-state time, speed and wrap mode; no curves are applied.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        float m_Length;
        WrapMode m_WrapMode = WrapMode.Default;

        public AnimationClip() { }

        /// <summary>Seconds. Unity works it out from the curves; none ship, so the host and tests set it (stand-in only setter).</summary>
        public float length { get { return m_Length; } set { m_Length = value; } }

        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
    }

    public sealed class AnimationState
    {
        readonly Animation m_Owner;
        readonly AnimationClip m_Clip;
        readonly string m_Name;

        bool m_Enabled;
        // Time at the moment m_Stamp (Time.time); while enabled it moves on at speed.
        float m_Time;
        float m_Stamp;
        float m_Speed = 1f;
        WrapMode m_WrapMode;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_Owner = owner;
            m_Clip = clip;
            m_Name = name;
            m_WrapMode = clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode;
        }

        public string name { get { return m_Name; } }
        public AnimationClip clip { get { return m_Clip; } }
        public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }

        public float time
        {
            get { m_Owner.Advance(); return RawTime; }
            set { m_Time = value; m_Stamp = Time.time; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Time = RawTime; m_Stamp = Time.time; m_Speed = value; }
        }

        /// <summary>True while the state plays.</summary>
        public bool enabled
        {
            get { m_Owner.Advance(); return m_Enabled; }
            set
            {
                m_Owner.Advance();
                if (value == m_Enabled)
                    return;
                m_Time = RawTime;
                m_Stamp = Time.time;
                m_Enabled = value;
            }
        }

        internal bool Playing { get { return m_Enabled; } }

        internal float RawTime { get { return m_Enabled ? m_Time + (Time.time - m_Stamp) * m_Speed : m_Time; } }

        internal void Start(float stamp)
        {
            m_Time = m_Enabled ? m_Time + (stamp - m_Stamp) * m_Speed : m_Time;
            m_Stamp = stamp;
            m_Enabled = true;
        }

        internal void StopAndRewind()
        {
            m_Enabled = false;
            m_Time = 0f;
            m_Stamp = Time.time;
        }

        /// <summary>For a clip that ends (Once, Clamp, Default), the game time at which it reaches its end; otherwise infinity.</summary>
        internal float EndStamp
        {
            get
            {
                if (!m_Enabled || m_Speed <= 0f || m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong || m_WrapMode == WrapMode.ClampForever)
                    return float.PositiveInfinity;
                return m_Stamp + Mathf.Max(0f, length - m_Time) / m_Speed;
            }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        // Serialised settings (Unity's "Animation" and "Animations" fields).
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
        [SerializeField] bool m_PlayAutomatically = true;
        [SerializeField] WrapMode m_WrapMode = WrapMode.Default;

        // Runtime states, made on first use; a clone gets its own.
        [NonSerialized] List<AnimationState> m_States;
        [NonSerialized] List<string> m_Queue = new List<string>();
        [NonSerialized] bool m_AutoPlayChecked;

        /// <summary>The default clip.</summary>
        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    if (m_Animations != null)
                    {
                        foreach (AnimationClip lClip in m_Animations)
                        {
                            if (lClip != null && Find(lClip.name) == null)
                                m_States.Add(new AnimationState(this, lClip, lClip.name));
                        }
                    }
                    if (m_Animation != null && Find(m_Animation.name) == null)
                        m_States.Add(new AnimationState(this, m_Animation, m_Animation.name));
                }
                return m_States;
            }
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState lState in m_States)
            {
                if (lState.name == name)
                    return lState;
            }
            return null;
        }

        public AnimationState this[string name] { get { Advance(); return Find(name); } }

        public AnimationClip GetClip(string name)
        {
            AnimationState lState = this[name];
            return lState != null ? lState.clip : null;
        }

        /// <summary>Adds a state for the clip; the clip joins the serialised list, so clones have it too (under the clip's own name).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState(this, clip, newName));
            List<AnimationClip> lClips = new List<AnimationClip>(m_Animations ?? new AnimationClip[0]);
            if (!lClips.Contains(clip))
            {
                lClips.Add(clip);
                m_Animations = lClips.ToArray();
            }
        }

        public bool isPlaying
        {
            get
            {
                Advance();
                foreach (AnimationState lState in m_States)
                {
                    if (lState.Playing)
                        return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState lState = this[name];
            return lState != null && lState.Playing;
        }

        /// <summary>Plays the default clip.</summary>
        public bool Play()
        {
            return m_Animation != null && Play(m_Animation.name);
        }

        /// <summary>Stops the other states; a state already playing keeps its time.</summary>
        public bool Play(string animation)
        {
            Advance();
            m_AutoPlayChecked = true;
            AnimationState lState = Find(animation);
            if (lState == null || !isActiveAndEnabled)
            {
                if (lState == null)
                    Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
                return false;
            }
            m_Queue.Clear();
            foreach (AnimationState lOther in m_States)
            {
                if (lOther != lState && lOther.Playing)
                    lOther.StopAndRewind();
            }
            lState.Start(Time.time);
            return true;
        }

        /// <summary>No blending is shown, so a cross-fade plays the clip as Play does.</summary>
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        /// <summary>Plays the clip once the states playing now have finished (at once when none plays).</summary>
        public AnimationState PlayQueued(string animation)
        {
            Advance();
            m_AutoPlayChecked = true;
            AnimationState lState = Find(animation);
            if (lState == null)
                return null;
            m_Queue.Add(animation);
            Advance();
            return lState;
        }

        /// <summary>Stops and rewinds every state and drops the queue.</summary>
        public void Stop()
        {
            Advance();
            m_AutoPlayChecked = true;
            m_Queue.Clear();
            foreach (AnimationState lState in m_States)
                lState.StopAndRewind();
        }

        public void Stop(string name)
        {
            Advance();
            AnimationState lState = Find(name);
            if (lState != null)
                lState.StopAndRewind();
        }

        public void Rewind()
        {
            Advance();
            foreach (AnimationState lState in m_States)
                lState.time = 0f;
        }

        /// <summary>Poses the object at the states' times in Unity; no curves ship, so nothing moves.</summary>
        public void Sample() { }

        public IEnumerator GetEnumerator()
        {
            return States.ToArray().GetEnumerator();
        }

        // Brings the states up to Time.time: clips that reached their end stop (and rewind), then
        // queued clips start from the moment the last one ended. The default clip starts on the
        // first look when playAutomatically is set (no activation hook reaches this component).
        internal void Advance()
        {
            List<AnimationState> lStates = States;
            if (!m_AutoPlayChecked)
            {
                m_AutoPlayChecked = true;
                if (m_PlayAutomatically && m_Animation != null && isActiveAndEnabled)
                {
                    AnimationState lDefault = Find(m_Animation.name);
                    if (lDefault != null)
                        lDefault.Start(Time.time);
                }
            }

            float lNow = Time.time;
            float lLastEnd = float.NegativeInfinity;
            while (true)
            {
                bool lAnyPlaying = false;
                foreach (AnimationState lState in lStates)
                {
                    if (!lState.Playing)
                        continue;
                    float lEnd = lState.EndStamp;
                    if (lEnd <= lNow)
                    {
                        lState.StopAndRewind();
                        lLastEnd = Mathf.Max(lLastEnd, lEnd);
                    }
                    else
                    {
                        lAnyPlaying = true;
                    }
                }
                if (lAnyPlaying || m_Queue.Count == 0)
                    return;

                AnimationState lNext = Find(m_Queue[0]);
                m_Queue.RemoveAt(0);
                if (lNext != null)
                {
                    lNext.StopAndRewind();
                    lNext.Start(float.IsNegativeInfinity(lLastEnd) ? lNow : lLastEnd);
                }
            }
        }
    }
}
