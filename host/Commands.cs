// The host's typed input: a tap on a named object reaches it the way the engine's input would: NGUI objects get
// NGUI's press and click, uGUI objects a pointer click, 3D objects a finger on the screen where an enabled camera sees
// them (the game's InputManager turns it into a touch and the game's own code raycasts); drags and swipes are a finger
// moving on the InputManager's surface, which the swipe interpreter and the ship camera read.
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UIManager = ZenveVio.UI.UIManager;

public static class Commands
{
    public static void Tap(string lName)
    {
        GameObject lTarget = Find(lName);
        if (lTarget == null)
        {
            Console.WriteLine("no active object named " + lName);
            return;
        }

        Collider lCollider = lTarget.GetComponent<Collider>();
        if (lTarget.GetComponent<UIWidget>() != null || lTarget.GetComponent<UIButton>() != null || lTarget.GetComponent<UIEventTrigger>() != null)
        {
            UICamera.Tap(lTarget);
        }
        else if (lTarget.GetComponent<RectTransform>() != null)
        {
            EventSystem.Tap(lTarget);
        }
        else if (lCollider != null)
        {
            Vector3 lScreen;
            if (!OnScreen(lCollider, out lScreen))
            {
                Console.WriteLine("no camera sees " + lName);
                return;
            }
            Finger(lScreen, lScreen);
        }
        else
        {
            UICamera.Tap(lTarget);
        }
    }

    /// <summary>Sets the named uGUI slider's value, as a drag would (its onValueChanged runs).</summary>
    public static void Slide(string lName, float lValue)
    {
        GameObject lTarget = Find(lName);
        UnityEngine.UI.Slider lSlider = lTarget != null ? lTarget.GetComponent<UnityEngine.UI.Slider>() : null;
        if (lSlider == null)
        {
            Console.WriteLine("no active slider named " + lName);
            return;
        }
        lSlider.value = lValue;
    }

    /// <summary>The app losing (lPause) or regaining the foreground: Unity sends the focus before a pause and after a resume.</summary>
    public static void Pause(bool lPause)
    {
        if (lPause)
        {
            EngineLoop.SendApplicationMessage("OnApplicationFocus", false);
        }
        EngineLoop.SendApplicationMessage("OnApplicationPause", lPause);
        if (!lPause)
        {
            EngineLoop.SendApplicationMessage("OnApplicationFocus", true);
        }
    }

    /// <summary>A finger moving from one screen point to another.</summary>
    public static void Drag(Vector2 lFrom, Vector2 lTo)
    {
        Finger(lFrom, lTo);
    }

    /// <summary>A swipe from the screen's centre a fifth of its height up, down, left or right.</summary>
    public static bool Swipe(string lDirection)
    {
        Vector2 lCentre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        float lLength = Screen.height * 0.2f;
        switch (lDirection.ToLowerInvariant())
        {
            case "up": Finger(lCentre, lCentre + Vector2.up * lLength); return true;
            case "down": Finger(lCentre, lCentre + Vector2.down * lLength); return true;
            case "left": Finger(lCentre, lCentre + Vector2.left * lLength); return true;
            case "right": Finger(lCentre, lCentre + Vector2.right * lLength); return true;
        }
        return false;
    }

    /// <summary>Shows the NGUI screen of this class, as its scene button would; false when the UI root has none.</summary>
    public static bool Show(string lName)
    {
        GameObject lUIRoot = GameObject.Find("UI Root");
        foreach (UIScreenBase lScreen in lUIRoot != null ? lUIRoot.GetComponentsInChildren<UIScreenBase>(true) : new UIScreenBase[0])
        {
            if (lScreen.GetType().Name == lName)
            {
                lScreen.ShowMenu();
                return true;
            }
        }
        return false;
    }

    /// <summary>The game state and the UI stack, bottom to top.</summary>
    public static string State()
    {
        StringBuilder lText = new StringBuilder("state: ");
        GameController lGame = SingletonMonoBehaviour<GameController>.Instance;
        lText.Append(lGame != null ? lGame.state.ToString() : "(no game)");
        lText.Append("; panels:");
        UIManager lUIManager = SingletonMonoBehaviour<UIManager>.Instance;
        if (lUIManager != null)
        {
            foreach (ZenveVio.UI.UIPanel lPanel in (IList)Build.Get(lUIManager, "m_Stack"))
            {
                lText.Append(' ').Append(lPanel.GetType().Name);
            }
            // What the top panel shows.
            if (lUIManager.TopPanel != null)
            {
                foreach (UnityEngine.UI.Text lShown in lUIManager.TopPanel.GetComponentsInChildren<UnityEngine.UI.Text>())
                {
                    if (!string.IsNullOrEmpty(lShown.text))
                    {
                        lText.Append(" | ").Append(lShown.name).Append(": ").Append(lShown.text.Replace("\n", " "));
                    }
                }
            }
        }
        // A toast showing over them: its texts.
        Toaster lToaster = UnityEngine.Object.FindObjectOfType<Toaster>();
        if (lToaster != null)
        {
            lText.Append("; toast:");
            foreach (UILabel lLabel in lToaster.GetComponentsInChildren<UILabel>())
            {
                if (!string.IsNullOrEmpty(lLabel.text))
                {
                    lText.Append(' ').Append(lLabel.text);
                }
            }
        }
        // The NGUI screens shown, bottom to top, and the texts of the top one.
        lText.Append("; screens:");
        foreach (UIScreenBase lScreen in (IList)typeof(UIScreenBase).GetField("m_Stack", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
        {
            lText.Append(' ').Append(lScreen.GetType().Name);
        }
        if (UIScreenBase.TopScreen != null)
        {
            lText.Append(' ').Append(UIScreenBase.TopScreen.GetType().Name);
            foreach (UILabel lShown in UIScreenBase.TopScreen.GetComponentsInChildren<UILabel>())
            {
                if (!string.IsNullOrEmpty(lShown.text))
                {
                    lText.Append(" | ").Append(lShown.name).Append(": ").Append(lShown.text.Replace("\n", " "));
                }
            }
        }
        return lText.ToString();
    }

    // The named object, looked for first on the shown NGUI screen (a row's control also by the row's text: "TEXT/NAME")
    // and the UI stack's top panel (so their buttons win), then anywhere.
    static GameObject Find(string lName)
    {
        if (UIScreenBase.TopScreen != null)
        {
            foreach (Transform lChild in UIScreenBase.TopScreen.GetComponentsInChildren<Transform>())
            {
                Transform lControl = lChild.Find(lName.Substring(lName.LastIndexOf('/') + 1));
                if (lChild.name == lName)
                {
                    return lChild.gameObject;
                }
                if (lControl != null && Array.Exists(lChild.GetComponentsInChildren<UILabel>(), lLabel => lName == lLabel.text + "/" + lControl.name))
                {
                    return lControl.gameObject;
                }
            }
        }
        UIManager lUIManager = SingletonMonoBehaviour<UIManager>.Instance;
        if (lUIManager != null && lUIManager.TopPanel != null)
        {
            foreach (Transform lChild in lUIManager.TopPanel.GetComponentsInChildren<Transform>())
            {
                if (lChild.name == lName)
                {
                    return lChild.gameObject;
                }
            }
        }
        return GameObject.Find(lName);
    }

    // Where an enabled camera that renders the object's layer sees the collider's centre.
    static bool OnScreen(Collider lCollider, out Vector3 lScreen)
    {
        foreach (Camera lCamera in UnityEngine.Object.FindObjectsOfType<Camera>())
        {
            if (!lCamera.enabled || (lCamera.cullingMask & (1 << lCollider.gameObject.layer)) == 0)
            {
                continue;
            }
            lScreen = lCamera.WorldToScreenPoint(lCollider.bounds.center);
            if (lScreen.z > 0f && lScreen.x >= 0f && lScreen.y >= 0f && lScreen.x <= Screen.width && lScreen.y <= Screen.height)
            {
                return true;
            }
        }
        lScreen = Vector3.zero;
        return false;
    }

    // A finger on the game's input surface (the InputManager), or on the screen when there is none.
    static void Finger(Vector2 lFrom, Vector2 lTo)
    {
        InputManager lInput = SingletonMonoBehaviour<InputManager>.Instance;
        if (lInput == null)
        {
            Input.QueueTap(lFrom);
        }
        else if (lFrom == lTo)
        {
            EventSystem.Tap(lInput.gameObject, lFrom);
        }
        else
        {
            EventSystem.Drag(lInput.gameObject, lFrom, lTo);
        }
    }
}
