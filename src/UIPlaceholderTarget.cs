/*
 * Lists the labels and sprites on a prefab that a placeholder may customise, matched by GameObject
 * name. OnValidate drops repeated names so each lookup is unambiguous. The Find methods search
 * these lists for UIPlaceholder's mods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Component added to scene objects which are going to be instanced from a 
/// UIPlaceholder prefab. Holds the labels and sprites which a UIPlaceholder 
/// may customise.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class UIPlaceholderTarget : MonoBehaviour
{
    [SerializeField]
    private List<UILabel>  m_CustomisableLabels;
    [SerializeField]
    private List<UISprite> m_CustomisableSprites;

    public List<UILabel> CustomisableLabels
    {
        get { return m_CustomisableLabels; }
    }

    public List<UISprite> CustomisableSprites
    {
        get { return m_CustomisableSprites; }
    }

    #region unity api
    private void OnValidate()
    {
        // Make sure the labels are unique
        for (int i = CustomisableLabels.Count; --i >= 0; )
        {
            // Walking from the end keeps the indices valid after RemoveAt and keeps the earliest
            // entry. For names A, B, A, the A at index 2 is removed, after which each remaining
            // name counts once.
            if (CustomisableLabels.Count(lElem => lElem != null && lElem.name == CustomisableLabels[i].name) > 1)
            {
                Debug.LogError("UIPlaceholderTarget can't have labels with duplicate names:" + CustomisableLabels[i].name, this.gameObject);
                CustomisableLabels.RemoveAt(i);
            }
        }

        // Make sure the sprites are unique
        for (int i = CustomisableSprites.Count; --i >= 0; )
        {
            // Same rule as for the labels: a sprite name found more than once loses its later
            // entries.
            if (CustomisableSprites.Count(lElem => lElem != null && lElem.name == CustomisableSprites[i].name) > 1)
            {
                Debug.LogError("UIPlaceholderTarget can't have labels with duplicate names:" + CustomisableSprites[i].name, this.gameObject);
                CustomisableSprites.RemoveAt(i);
            }
        }
    }
    #endregion

    public UISprite FindCustomisableSprite(string lTransformName)
    {
        // Returns the first entry whose GameObject name matches, or null when none does.
        // UIPlaceholder logs a null result and skips that mod.
        for (int lCount = 0; lCount < m_CustomisableSprites.Count; lCount++)
        {
            if (m_CustomisableSprites[lCount].name == lTransformName)
            {
                return m_CustomisableSprites[lCount];
            }
        }

        return null;
    }

    public UILabel FindCustomisableLabel(string lTransformName)
    {
        for (int lCount = 0; lCount < CustomisableLabels.Count; lCount++)
        {
            if (CustomisableLabels[lCount].name == lTransformName)
            {
                return CustomisableLabels[lCount];
            }
        }

        return null;
    }
}
