/*
 * Shows a local and a remote cloud document side by side so the player can choose one when they
 * conflict. Initialise must run before ShowMenu, which formats both timestamps and fills each grid
 * with one instantiated panel per known content key. The chosen document goes to the stored accept
 * callback, and HideMenu then clears the documents, the callback and the spawned panels. Back
 * presses are ignored, so the player has to pick a side.
 */
using UnityEngine;

using EvneDor.CloudDocument.Core;
using EvneDor;
using System;

public class CloudConflictScreen : UISingletonScreen<CloudConflictScreen>
{
    public GameObject m_DataPanel;

    public UIGrid m_LocalGrid;
    public UIGrid m_CloundGrid;

    Action<EvneDor.CloudDocument.Core.CloudDocument> m_AcceptState;

    EvneDor.CloudDocument.Core.CloudDocument m_LocalCloudDocument;
    EvneDor.CloudDocument.Core.CloudDocument m_RemoteCloudDocument;

    bool m_DisplayDate = true;

    protected override string m_ScreenName
    {
        get
        {
            return "CloudConflict";
        }
    }

    public override void ShowMenu()
    {
        // When both timestamps fall on the same calendar day, only the times are shown, because
        // the dates would not tell the documents apart; on different days the dates are shown
        // instead.
        if (FuzzNetTime.EpochToDateTime(m_LocalCloudDocument.Timestamp, true).ToShortDateString().Equals(FuzzNetTime.EpochToDateTime(m_RemoteCloudDocument.Timestamp, true).ToShortDateString()))
        {
            m_DisplayDate = false;
        }
        else
        {
            m_DisplayDate = true;
        }

        // Each grid's parent is the root used to look up its timestamp label.
        Populate(m_LocalGrid.transform.parent, m_LocalGrid, m_LocalCloudDocument);
        Populate(m_CloundGrid.transform.parent, m_CloundGrid, m_RemoteCloudDocument);
        base.ShowMenu();
    }

    public override void HideMenu()
    {
        m_LocalCloudDocument = null;
        m_RemoteCloudDocument = null;
        m_AcceptState = null;

        // The spawned panels are destroyed here so that the next ShowMenu does not add to the old
        // rows.
        Generic.DestroyChildren(m_LocalGrid.transform);
        Generic.DestroyChildren(m_CloundGrid.transform);

        base.HideMenu();
    }

    public void Initialise(EvneDor.CloudDocument.Core.CloudDocument local, EvneDor.CloudDocument.Core.CloudDocument remote, Action<EvneDor.CloudDocument.Core.CloudDocument> acceptState)
    {
        m_LocalCloudDocument = local;
        m_RemoteCloudDocument = remote;
        m_AcceptState = acceptState;
    }

    public void UseLocal_Callback()
    {
        if (m_LocalCloudDocument != null)
        {
            // The callback receives the document before HideMenu nulls it; HideMenu still runs if
            // no document was set.
            m_AcceptState(m_LocalCloudDocument);
        }
        HideMenu();
    }

    public void UseCloud_Callback()
    {
        if (m_RemoteCloudDocument != null)
        {
            m_AcceptState(m_RemoteCloudDocument);
        }
        HideMenu();
    }

    void Populate(Transform lRoot, UIGrid lGrid, EvneDor.CloudDocument.Core.CloudDocument lDoc)
    {
        if (lRoot != null && lGrid != null && lDoc != null)
        {
            // Populate Timestamp
            DateTime timestamp = FuzzNetTime.EpochToDateTime(lDoc.Timestamp, true);
            if (m_DisplayDate)
            {
                // Both sides look up the same child path, so the remote grid's parent also needs a
                // LocalDateTimePanel.
                lRoot.Find("LocalDateTimePanel/Time Label").GetComponent<UILabel>().text = timestamp.ToShortDateString();
            }
            else
            {
                lRoot.Find("LocalDateTimePanel/Time Label").GetComponent<UILabel>().text = timestamp.ToShortTimeString();
            }


            // Now Populate the Grid with whatever data is relevant
            if (lDoc.Content.ContainsKey("Currency_Coins"))
            {
                DisplayItem(lGrid.transform, "Icon_Graphic_Coin", ((int)lDoc.Content["Currency_Coins"]).ToString());
            }
            if (lDoc.Content.ContainsKey("Currency_Gems"))
            {
                DisplayItem(lGrid.transform, "Icon_Graphic_Gem", ((int)lDoc.Content["Currency_Gems"]).ToString());
            }
            if (lDoc.Content.ContainsKey("BestScore"))
            {
                DisplayItem(lGrid.transform, "Icon_Graphic_Score", ((int)lDoc.Content["BestScore"]).ToString());
            }
            if (lDoc.Content.ContainsKey("MissionLevel"))
            {
                DisplayItem(lGrid.transform, "quests_icon", "x" + ((int)lDoc.Content["MissionLevel"]).ToString());
            }
            if (lDoc.Content.ContainsKey("OwnedItems"))
            {
                // OwnedItems is a comma-separated string, and the number shown is the count of its
                // pieces, e.g. "a,b,c" gives 3.
                DisplayItem(lGrid.transform, "Icon_Shop", ((string)lDoc.Content["OwnedItems"]).Split(',').Length.ToString());
            }

            // Asks the grid to lay out the panels that were just added.
            lGrid.repositionNow = true;
        }
        else
        {
            Debug.LogError("CloudConflictScreen - Populate Has NULL Data");
        }
    }

    void DisplayItem(Transform lGrid, string lSpriteName, string lAmount)
    {
        // Each call clones the data panel, attaches it under the grid and sets its Sprite and
        // Amount children.
        GameObject item = UnityEngine.Object.Instantiate(m_DataPanel) as GameObject;
        Generic.ObjectAttach(item.transform, lGrid);
        UI.Instance.SetSprite(item.transform.Find("Sprite").GetComponent<UISprite>(), lSpriteName);
        item.transform.Find("Amount").GetComponent<UILabel>().text = lAmount;
    }

    protected override void BackButton()
    {
        MoonBug.Log("Ignored back button in " + ScreenName);
    }
}
