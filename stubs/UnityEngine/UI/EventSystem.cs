// Stand-in for the Unity engine's UnityEngine.EventSystems.EventSystem (engine not shipped): delivers the host's taps and drags to pointer handlers frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The scene's event system. There is no screen to ray-cast against, so the host names the
    /// object it touches: Tap and Drag (stand-in only) queue a gesture on the current event system,
    /// which plays it out in its Update over the next frames, as Unity's input module does for a
    /// finger: press on one frame, moves on the following ones, release on the last.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Frames over which Drag moves the finger from its start to its end point.
        /// </summary>
        private const int k_DragMoveFrames = 4;

        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        private readonly List<IEnumerator> m_Gestures = new List<IEnumerator>();

        // Pointer ids of the fingers down now; a new finger takes the lowest free one, as touches do.
        private readonly List<int> m_FingersDown = new List<int>();

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
        }

        /// <summary>
        /// Stand-in only: a finger taps target at screenPosition. On the next frame the press
        /// goes to the nearest IPointerDownHandler at or above target; on the frame after, the
        /// release goes to the pressed object and, if it is also target's nearest
        /// IPointerClickHandler, a click follows (so a Button runs its onClick listeners).
        /// Makes an event system if the scene has none.
        /// </summary>
        public static void Tap(GameObject target, Vector2 screenPosition)
        {
            EventSystem lSystem = CurrentOrNew();
            lSystem.m_Gestures.Add(lSystem.Gesture(target, screenPosition, screenPosition, 0));
        }

        /// <summary>
        /// Stand-in only: Tap at target's position, which is its screen position for an object
        /// on a screen-space canvas.
        /// </summary>
        public static void Tap(GameObject target)
        {
            Vector3 lPosition = target.transform.position;
            Tap(target, new Vector2(lPosition.x, lPosition.y));
        }

        /// <summary>
        /// Stand-in only: a finger presses target at from, moves in equal steps over the next
        /// frames to to, and lifts there. The nearest IDragHandler at or above target gets
        /// OnBeginDrag and OnDrag as the finger moves and OnEndDrag after the release. As in
        /// Unity, when the pressed object is not the dragged one it gets its release as the drag
        /// starts and no click follows.
        /// </summary>
        public static void Drag(GameObject target, Vector2 from, Vector2 to)
        {
            EventSystem lSystem = CurrentOrNew();
            lSystem.m_Gestures.Add(lSystem.Gesture(target, from, to, k_DragMoveFrames));
        }

        private static EventSystem CurrentOrNew()
        {
            EventSystem lSystem = current;
            if (lSystem == null)
            {
                GameObject lObject = new GameObject("EventSystem");
                DontDestroyOnLoad(lObject);
                lSystem = lObject.AddComponent<EventSystem>();
            }
            return lSystem;
        }

        private void OnEnable()
        {
            s_EventSystems.Add(this);
        }

        private void OnDisable()
        {
            s_EventSystems.Remove(this);
        }

        private void Update()
        {
            if (current != this)
            {
                return;
            }

            // Gestures queued while these run start on the next frame.
            foreach (IEnumerator lGesture in m_Gestures.ToArray())
            {
                if (!lGesture.MoveNext())
                {
                    m_Gestures.Remove(lGesture);
                }
            }
        }

        private IEnumerator Gesture(GameObject target, Vector2 from, Vector2 to, int moveFrames)
        {
            PointerEventData lData = new PointerEventData();
            int lFinger = 0;
            while (m_FingersDown.Contains(lFinger))
            {
                lFinger++;
            }
            m_FingersDown.Add(lFinger);
            lData.pointerId = lFinger;
            lData.pointerCurrentRaycast = new RaycastResult { screenPosition = from };

            // Press.
            GameObject lPress = ExecuteHierarchy<IPointerDownHandler>(target, lData, (h, d) => h.OnPointerDown(d));
            if (lPress == null)
            {
                lPress = GetEventHandler<IPointerClickHandler>(target);
            }
            GameObject lDrag = GetEventHandler<IDragHandler>(target);
            bool lEligibleForClick = true;
            bool lDragging = false;
            Vector2 lLast = from;
            yield return null;

            // Moves.
            for (int i = 1; i <= moveFrames; i++)
            {
                Vector2 lPosition = Vector2.Lerp(from, to, (float)i / moveFrames);
                lData.pointerCurrentRaycast = new RaycastResult { screenPosition = lPosition };
                if (lDrag != null && lPosition != lLast)
                {
                    if (!lDragging)
                    {
                        Execute<IBeginDragHandler>(lDrag, lData, (h, d) => h.OnBeginDrag(d));
                        lDragging = true;
                    }
                    if (lPress != lDrag)
                    {
                        if (lPress != null)
                        {
                            Execute<IPointerUpHandler>(lPress, lData, (h, d) => h.OnPointerUp(d));
                        }
                        lEligibleForClick = false;
                        lPress = null;
                    }
                    Execute<IDragHandler>(lDrag, lData, (h, d) => h.OnDrag(d));
                }
                lLast = lPosition;
                yield return null;
            }

            // Release.
            m_FingersDown.Remove(lFinger);
            if (lPress != null)
            {
                Execute<IPointerUpHandler>(lPress, lData, (h, d) => h.OnPointerUp(d));
                if (lEligibleForClick && lPress == GetEventHandler<IPointerClickHandler>(target))
                {
                    Execute<IPointerClickHandler>(lPress, lData, (h, d) => h.OnPointerClick(d));
                }
            }
            if (lDragging && lDrag != null)
            {
                Execute<IEndDragHandler>(lDrag, lData, (h, d) => h.OnEndDrag(d));
            }
        }

        /// <summary>
        /// Calls T on every component of target that implements it and, if it is a Behaviour, is
        /// active and enabled. An exception in a handler is logged and the others still run.
        /// </summary>
        private static bool Execute<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> functor) where T : class, IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }
            bool lHandled = false;
            foreach (Component lComponent in target.GetComponents<Component>())
            {
                T lHandler = lComponent as T;
                if (lHandler != null && ShouldSendTo(lComponent))
                {
                    try
                    {
                        functor(lHandler, data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    lHandled = true;
                }
            }
            return lHandled;
        }

        /// <summary>
        /// Runs T on the nearest object at or above target that handles it; returns that object.
        /// </summary>
        private static GameObject ExecuteHierarchy<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> functor) where T : class, IEventSystemHandler
        {
            GameObject lHandler = GetEventHandler<T>(target);
            Execute(lHandler, data, functor);
            return lHandler;
        }

        /// <summary>
        /// The nearest object at or above target with a component that would take T, or null.
        /// </summary>
        private static GameObject GetEventHandler<T>(GameObject target) where T : class, IEventSystemHandler
        {
            if (target == null)
            {
                return null;
            }
            for (Transform lTransform = target.transform; lTransform != null; lTransform = lTransform.parent)
            {
                foreach (Component lComponent in lTransform.GetComponents<Component>())
                {
                    if (lComponent is T && ShouldSendTo(lComponent))
                    {
                        return lTransform.gameObject;
                    }
                }
            }
            return null;
        }

        private static bool ShouldSendTo(Component component)
        {
            Behaviour lBehaviour = component as Behaviour;
            return lBehaviour == null || lBehaviour.isActiveAndEnabled;
        }
    }
}
