using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base scene UI class.
/// </summary>
public class UIScreenBase : MonoBehaviour
{
    public bool m_Popup;
    public Transform m_CameraPosition;
    private UI m_UiInstance;
    private bool m_ScreenActive = false;

    protected delegate void BackButtonCallback();
    /// <summary>
    /// Static, so one back-stack is shared by every screen. The last element is the top.
    /// </summary>
    private static List<UIScreenBase> m_Stack = new List<UIScreenBase>();
    private static UIScreenBase m_ScreenCurrent;

    public enum ScreenShownMode
    {
        MenuForward,
        MenuBack
    }
    private ScreenShownMode _shownMode;

    static void StackPush(UIScreenBase lScreen)
    {
        m_Stack.Add(lScreen);
    }

    static UIScreenBase StackPop()
    {
        if (m_Stack.Count > 0)
        {
            UIScreenBase lScreen = m_Stack[m_Stack.Count - 1];
            m_Stack.RemoveAt(m_Stack.Count - 1);
            return lScreen;
        }
        return null;
    }

    public static void PushWithoutShowing(UIScreenBase lScreen)
    {
        StackPush(lScreen);
    }

    public static void ShowTopStack()
    {
        UIScreenBase lScreen = StackPop();
        if (lScreen != null)
        {
            lScreen.ShowMenu();
        }
    }

    public static void ClearStack(bool lHideActive)
    {
        while (m_Stack.Count > 0)
        {
            UIScreenBase lScreen = StackPop();
            if (lScreen.IsScreenActive)
            {
                lScreen.HideMenu();
            }
        }

        if (lHideActive && m_ScreenCurrent != null)
        {
            m_ScreenCurrent.HideMenu();
        }
    }

    static void StackRemove(UIScreenBase lScreen)
    {
        m_Stack.Remove(lScreen);
    }

    public static bool IsScreenInStack(UIScreenBase lScreen)
    {
        for (int i = 0; i < m_Stack.Count; i++)
        {
            if (m_Stack[i] == lScreen)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Arguably useful global, the screen which is being shown right now.
    /// </summary>
    public static UIScreenBase TopScreen
    {
        get { return m_ScreenCurrent; }
    }

    public UI UiInstance
    {
        get
        {
            // Caches UI.Instance the first time it is used.
            if (m_UiInstance == null) { m_UiInstance = UI.Instance; } return m_UiInstance;
        }
    }

    virtual protected string m_ScreenName { get { return string.Empty; } }
    public string ScreenName { get { return m_ScreenName; } }
    public UIScreenBase.ScreenShownMode ShownMode { get { return _shownMode; } }

    public bool IsScreenActive { get { return m_ScreenActive; } }

    /// <summary>
    /// Returns true if we are currently active and able to accept input, false otherwise.
    /// </summary>
    public bool IsScreenFocus
    {
        get
        {
            if (IsScreenActive && m_ScreenCurrent == this)
            {
                return true;
            }
            return false;
        }
    }

    virtual public void Awake() { }
    virtual public void Start() { }
    virtual public void OnEnable() { }
    virtual public void OnDisable()
    {
        m_ScreenActive = false;
    }

    /// <summary>
    /// Called each time someone wants to show a menu
    /// </summary>
    virtual public void ShowMenu()
    {
        m_ScreenActive = true;

        // Show button should be called before the DisplayPanel
        // to make sure it gets beaten in priority by the panel back button
        SetBackButton(BackButton);

        DisplayPanel(m_ScreenName, true);

        // Move the previous menu to the stack (if there is one)
        if (m_ScreenCurrent != this)
        {
            if (m_ScreenCurrent != null)
            {
                StackPush(m_ScreenCurrent);

                // A popup leaves the previous screen visible and only notifies it through
                // ViewChange(false). A full screen hides the previous one.
                if (!m_Popup)
                {
                    m_ScreenCurrent.HideMenu();
                }
                else
                {
                    m_ScreenCurrent.ViewChange(false);
                }
            }

            m_ScreenCurrent = this;
        }

        // Runs ShowMenu_InvokeNextFrame one frame later. HideMenu and CloseMenu cancel it.
        this.InvokeFrameFF("ShowMenu_InvokeNextFrame", 1);
    }

    /// <summary>
    /// Called after ShowMenu(), because it doesn't always work first go.
    /// </summary>
    virtual public void ShowMenu_InvokeNextFrame() { }

    /// <summary>
    /// Called each time we want to return / hide the menu
    /// </summary>
    virtual public void HideMenu()
    {
        this.CancelInvokeFF("ShowMenu_InvokeNextFrame");
        m_ScreenActive = false;

        _shownMode = ScreenShownMode.MenuForward;

        // Hide this menu
        DisplayPanel(m_ScreenName, false);

        // If we hide a menu that isn't currently being shown
        // remove it from the stack.
        if (m_ScreenCurrent == this)
        {
            // don't do any of this if we are currently re-showing the screen
            if (!m_Stack.Contains(this))
            {
                if (m_Stack.Count == 0)
                {
                    // Stack is empty, we're done
                    m_ScreenCurrent = null;
                }
                else
                {
                    // pop off the top
                    UIScreenBase lPreviousScreen = m_ScreenCurrent;
                    // The screen below becomes current. If the closing screen was not a popup,
                    // that screen is re-shown in MenuBack mode; otherwise it only gets
                    // ViewChange(true).
                    m_ScreenCurrent              = StackPop();

                    // refocus the current one
                    if (m_ScreenCurrent != null)
                    {
                        if (!lPreviousScreen.m_Popup)
                        {
                            m_ScreenCurrent._shownMode = ScreenShownMode.MenuBack;
                            m_ScreenCurrent.ShowMenu();
                        }
                        else
                        {
                            m_ScreenCurrent.ViewChange(true);
                        }
                        SetBackButton(m_ScreenCurrent.BackButton);
                    }
                }
            }
        }
        else if (m_Stack.Contains(this))
        {
            StackRemove(this);
        }
    }

    /// <summary>
    /// Called to close the menu, removing it completely
    /// </summary>
    virtual public void CloseMenu()
    {
        this.CancelInvokeFF("ShowMenu_InvokeNextFrame");
        m_ScreenActive = false;

        // Hide this menu
        DisplayPanel(m_ScreenName, false);

        // Clear it
        if (m_ScreenCurrent == this)
        {
            m_ScreenCurrent = null;
        }
    }

    virtual protected void BackButton()
    {
        HideMenu();
    }

    virtual protected void SetBackButton(BackButtonCallback lBackbutton)
    {
        if (SingletonMonoBehaviour<GameController>.Instance != null)
        {
            SingletonMonoBehaviour<GameController>.Instance.BackButtonFN = lBackbutton.Invoke;
        }
    }

    public virtual void ViewChange(bool lStatus)
    {
    }

    protected UIPanel GetPanel(string lName)
    {
        return UiInstance.GetPanel(lName);
    }

    protected UIPanel DisplayPanel(string lName, bool lShow)
    {
        return UiInstance.DisplayPanel(lName, lShow);
    }

    virtual protected UISprite GetSprite(string lName)
    {
        return UiInstance.GetSprite(lName);
    }

    virtual protected UITexture GetTexture(string lName)
    {
        return UiInstance.GetTexture(lName);
    }

    virtual protected UILabel GetLabel(string lName)
    {
        return UiInstance.GetLabel(lName);
    }

    virtual protected UIButton GetButton(string lName)
    {
        return UiInstance.GetButton(lName);
    }
}
