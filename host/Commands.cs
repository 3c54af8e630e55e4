// The host's typed input: a tap on a named object reaches it the way the engine's input would:
// NGUI objects get NGUI's press and click, uGUI objects a pointer click, 3D objects a screen tap
// where the main camera sees them, which the game's own input code raycasts.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Commands
{
    public static void Tap(string lName)
    {
        GameObject lTarget = GameObject.Find(lName);
        if (lTarget == null || !lTarget.activeInHierarchy)
        {
            Console.WriteLine("no active object named " + lName);
            return;
        }

        if (lTarget.GetComponent<UIWidget>() != null || lTarget.GetComponent<UIButton>() != null || lTarget.GetComponent<UIEventTrigger>() != null)
        {
            UICamera.Tap(lTarget);
        }
        else if (lTarget.GetComponent<RectTransform>() != null)
        {
            EventSystem.Tap(lTarget);
        }
        else if (lTarget.GetComponent<Collider>() != null && Camera.main != null)
        {
            Input.QueueTap(Camera.main.WorldToScreenPoint(lTarget.GetComponent<Collider>().bounds.center));
        }
        else
        {
            UICamera.Tap(lTarget);
        }
    }
}
