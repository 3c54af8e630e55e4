// The host's typed input: a tap on a named object reaches it the way the engine's input would.
using System;
using UnityEngine;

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
        lTarget.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
