using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Custom base class for UI objects which aims to make the UI setup independent and easy to rewrite.
/// </summary>
public class UIBase<T> : SingletonMonoBehaviour<T> where T : UIBase<T>
{
    /// <summary>
    /// Signature shared by OnPanelEnabled and OnPanelDisabled; the argument is the panel that
    /// changed.
    /// </summary>
    public delegate void PanelChanged(UIPanel pPanel);

    /// <summary>
    /// Called when a panel has been shown.
    /// </summary>
    public event PanelChanged OnPanelEnabled;
    /// <summary>
    /// Called when a panel has been disabled.
    /// </summary>
    public event PanelChanged OnPanelDisabled;

    public UIAtlas[] m_AtlasList;

    protected Dictionary<string, UIPanel> m_PanelList;
    private Dictionary<string, UISprite>  m_SpriteList;
    private Dictionary<string, UITexture> m_TextureList;
    private Dictionary<string, UILabel>   m_LabelList;
    private Dictionary<string, UIButton>  m_ButtonList;

    /// <summary>
    /// Keyed by panel name, in the order the panels were shown. GetActivePanels hands out this same
    /// list, so callers' edits change the tracking.
    /// </summary>
    private List<string> m_ActivePanelList; //!< Editable list, which tracks the active panels

    /// <summary>
    /// Subclasses return false to keep panels in their scene state after Init instead of hiding
    /// every registered panel.
    /// </summary>
    protected virtual bool DisablePanelsOnInit
    {
        get { return true; }
    }

    /// <summary>
    /// Override of the default Unity function.
    /// Makes sure the singleton instance isn't overwritten when this instance is created.
    /// Calls Init() which handles initialization of panels and 
    /// tracking lists. Then finally disables the GUI system to preserve input.
    /// </summary>
    public override void Awake()
    {
        // Must run before Init so the singleton instance is in place before panels are collected.
        base.Awake();

        Init();
        // Turns off the immediate-mode GUI so it does not take input alongside NGUI.
        GUI.enabled = false;
    }

    /// <summary>
    /// Init function, Called by Awake()
    /// Populates a dictionary of UIPanel found in the scene.
    /// Creates tracking lists for controls found within the panels.
    /// </summary>
    private void Init()
    {
        m_PanelList       = new Dictionary<string, UIPanel>();
        m_ActivePanelList = new List<string>();

        // Searches from the parent and includes inactive objects, so sibling hierarchies and
        // panels that are hidden at load are also registered.
        UIPanel[] lPanelList = transform.parent.GetComponentsInChildren<UIPanel>(true);
        UIPanel   lPanel     = null;
        for (int lCount = 0; lCount < lPanelList.Length; lCount++)
        {
            lPanel = lPanelList[lCount];
            // Panels tagged IgnorePanel are never registered, so GetPanel and DisplayPanel cannot
            // reach them by name.
            if (lPanel.gameObject.tag != "IgnorePanel")
            {
                // The first panel found under a name wins. Later panels with that name are only
                // logged and are never disabled here.
                if (m_PanelList.ContainsKey(lPanel.name))
                {
                    // duplicate panel found!!!
                    if (lPanel.gameObject != m_PanelList[lPanel.name].gameObject)
                    {
                        Debug.LogError(string.Format("Duplicate panel:{0}\nOriginal - {1}\nDuplicate - {2}", lPanel.name, Generic.GameObjectPath(m_PanelList[lPanel.name].gameObject), Generic.GameObjectPath(lPanel.gameObject)), lPanel);
                    }
                }
                else
                {
                    m_PanelList.Add(lPanel.name, lPanel);

                    if (DisablePanelsOnInit)
                    {
                        lPanel.gameObject.SetActive(false);
                    }
                }
            }
        }

        m_SpriteList  = CollectManagedUI<UISprite>();
        m_TextureList = CollectManagedUI<UITexture>();
        m_LabelList   = CollectManagedUI<UILabel>();
        m_ButtonList  = CollectManagedUI<UIButton>();
    }

    /// <summary>
    /// Only components whose object name starts with "Managed" are registered, keyed by that full
    /// name. The first one found wins, and other objects with the same name are logged.
    /// </summary>
    private Dictionary<string, T2> CollectManagedUI<T2>() where T2 : Component
    {
        // List to return
        Dictionary<string, T2> lReturn = new Dictionary<string, T2>();

        // Find all components of this type
        T2[] lList = transform.parent.GetComponentsInChildren<T2>(true);

        // Did we get any?
        if (lList != null)
        {
            // Add them to the list
            for (int lCount = 0; lCount < lList.Length; lCount++)
            {
                // The match is case-sensitive. An object named "managedTitle" is not registered.
                if (lList[lCount].name.StartsWith("Managed"))
                {
                    // Don't add duplicates
                    if (!lReturn.ContainsKey(lList[lCount].name))
                    {
                        lReturn.Add(lList[lCount].name, lList[lCount]);
                    }
                    else if (lList[lCount].gameObject != lReturn[lList[lCount].name].gameObject)
                    {
                        Debug.LogError(string.Format("({0})" + "Duplicate Name = {1}\nOriginal = {2}", lList.GetType().ToString(), Generic.GameObjectPath(lList[lCount].gameObject), Generic.GameObjectPath(lReturn[lList[lCount].name].gameObject)));
                    }
                }
            }
        }
        return lReturn;
    }

    /// <summary>
    /// Returns true if the named panel is currently active.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool IsPanelActive(string name)
    {
        // Reflects only panels shown through DisplayPanel, not panels activated directly on their
        // GameObject.
        return m_ActivePanelList.Contains(name);
    }

    public UIPanel[] GetAllPanels()
    {
        List<UIPanel> lPanelList = new List<UIPanel>();

        lPanelList.AddRange(m_PanelList.Values);

        return lPanelList.ToArray();
    }

    /// <summary>
    /// Returns null for unknown or ignored names rather than throwing. All Get* lookups below
    /// behave the same way.
    /// </summary>
    public virtual UIPanel GetPanel(string lName)
    {
        if (m_PanelList.ContainsKey(lName))
        {
            return m_PanelList[lName];
        }
        return null;
    }

    /// <summary>
    /// Shows or hides a UIPanel. Returns the UIPanel that was found, 
    /// </summary>
    /// <param name="lName"></param>
    /// <param name="lShow"></param>
    /// <returns></returns>
    public virtual UIPanel DisplayPanel(string lName, bool lShow)
    {
        UIPanel lPanel = GetPanel(lName);
        if (lPanel != null)
        {
            MoonBug.Log(string.Format("[UI]DisplayPanel {0} = {1}", lName, lShow.ToString()), false);
            lPanel.gameObject.SetActive(lShow);

            // Call events
            if (lShow)
            {
                // Guards against firing OnPanelEnabled twice for a panel that is already tracked
                // as shown.
                if (!m_ActivePanelList.Contains(lName))
                {
                    if (OnPanelEnabled != null)
                        OnPanelEnabled(lPanel);
                    m_ActivePanelList.Add(lName);
                }
            }
            else
            {
                if (OnPanelDisabled != null)
                    OnPanelDisabled(lPanel);
                m_ActivePanelList.Remove(lName);
            }
        }
        return lPanel;
    }

    /// <summary>
    /// Returns a list of the currently active panels.
    /// To find out if a specific panel is active, use IsPanelActive(string name);
    /// This function returns editable list of the actvie UI panels.
    /// </summary>
    /// <returns></returns>
    public List<string> GetActivePanels()
    {
        return m_ActivePanelList;
    }

    public void DisableAllPanels()
    {
        while (m_ActivePanelList.Count > 0)
        {
            DisplayPanel(m_ActivePanelList[0], false);
        }
    }

    public virtual UISprite GetSprite(string lName)
    {
        if (m_SpriteList.ContainsKey(lName))
        {
            return m_SpriteList[lName];
        }
        return null;
    }

    public virtual UITexture GetTexture(string lName)
    {
        if (m_TextureList.ContainsKey(lName))
        {
            return m_TextureList[lName];
        }
        return null;
    }

    public virtual UILabel GetLabel(string lName)
    {
        if (m_LabelList.ContainsKey(lName))
        {
            return m_LabelList[lName];
        }
        return null;
    }

    public virtual UIButton GetButton(string lName)
    {
        if (m_ButtonList.ContainsKey(lName))
        {
            return m_ButtonList[lName];
        }
        return null;
    }

    /// <summary>
    /// Meant as an NGUI event target. It hides the panel that contains whichever tweener, button or
    /// trigger is currently dispatching.
    /// </summary>
    public void DisablePanelCallback()
    {
        // Disable on tween end
        if (UITweener.current != null)
        {
            UITweener.current.GetComponentInParent<UIPanel>().gameObject.SetActive(false);
        }

        // Disable on button end
        if (UIButton.current != null)
        {
            UIButton.current.GetComponentInParent<UIPanel>().gameObject.SetActive(false);
        }

        // Disable on trigger end
        if (UIEventTrigger.current != null)
        {
            UIEventTrigger.current.GetComponentInParent<UIPanel>().gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the active panel with the highest depth. Overlay-style panels named here, and any
    /// whose name starts with "Window0", are excluded. If two panels share a depth, the first one
    /// met in dictionary order is kept.
    /// </summary>
    public UIPanel GetTopPanel()
    {
        int     lBestDepth = int.MinValue;
        UIPanel lTopPanel = null;

        foreach (var lItem in m_PanelList)
        {
            // The strict greater-than means int.MinValue itself can never win. A panel with that
            // depth is never returned.
            if (lItem.Value.gameObject.activeInHierarchy && lItem.Value.depth > lBestDepth && lItem.Value.name != "Fade" && lItem.Value.name != "PurchaseTutorial" &&
                lItem.Value.name != "ToastMessage" && lItem.Value.name != "TapInstruction" && !lItem.Value.name.StartsWith("Window0"))
            {
                lTopPanel = lItem.Value;
                lBestDepth = lItem.Value.depth;
            }
        }

        return lTopPanel;
    }

    public void DestroyItemNGUI(GameObject lGo)
    {
        lGo.SetActive(false);
        // Deactivating and unparenting first removes the object from NGUI layout and child
        // searches right away. Destroy itself only takes effect at the end of the frame.
        lGo.GetComponent<Transform>().parent = null;

        Destroy(lGo); 
    }

    public void DestroyItemNGUI(Transform lTransfrom)
    {
        GameObject go = lTransfrom.gameObject;
        go.SetActive(false);
        lTransfrom.parent = null;

        Destroy(go);
    }

    public UIAtlas FindSpriteAtlas(string lName)
    {
        for (int lCount = 0; lCount < m_AtlasList.Length; lCount++)
        {
            UISpriteData data = m_AtlasList[lCount].GetSprite(lName);

            if (data != null)
            {
                return m_AtlasList[lCount];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true only when the sprite switched to an atlas from m_AtlasList. A name found in the
    /// sprite's current atlas is applied but returns false.
    /// </summary>
    public bool SetSprite(UISprite lSprite, string lName)
    {
        if (lSprite == null)
        {
            Debug.LogError(string.Format("UI.SetSprite() Did not expect null UISprite to apply sprite name: {0}", lName));
            return false;
        }

        UISpriteData lData = null;
        if (lSprite.atlas != null)
        {
            lData = lSprite.atlas.GetSprite(lName);
        }

        // Falls back to scanning m_AtlasList in order, so the first atlas containing the name
        // wins.
        if (lData == null)
        {
            for (int lCount = 0; lCount < m_AtlasList.Length; lCount++)
            {
                if (m_AtlasList[lCount] == null)
                {
                    Debug.LogError("Did not expect an empty Atlas at index: " + lCount, this.gameObject);
                }
                else
                {
                    lData = m_AtlasList[lCount].GetSprite(lName);

                    // Found it, set it!
                    if (lData != null)
                    {
                        // Skips the assignment when nothing would change, avoiding an NGUI widget
                        // refresh.
                        if (lSprite.spriteName != lName || lSprite.atlas != m_AtlasList[lCount])
                        {
                            lSprite.atlas      = m_AtlasList[lCount];
                            lSprite.spriteName = lName;

                            return true;
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            lSprite.spriteName = lName;
        }
        return false;
    }
}
