/*
 * Customises the UIPlaceholderTarget that the base class instantiates, through UpdateInstance,
 * which CreatePrefab calls right after instancing. Each serialized label mod and sprite mod names
 * a transform, which is looked up among the target's customisable labels or sprites. That element
 * then has its text, style, colour, gradient or sprite overwritten. Mods with an empty name or no
 * matching element are logged and skipped, so one bad entry doesn't stop the others.
 */
using System;
using UnityEngine;

/// <summary>
/// Specialized UIPlaceholder for modifying UIWidget objects.
/// </summary>
[RequireComponent(typeof(UIWidget)),
ExecuteInEditMode()]
public class UIPlaceholder : UIPlaceholderBase<UIPlaceholderTarget>
{
    /// <summary>
    /// Properties for customising an instance of a UIPlaceholderTarget
    /// </summary>
    [Serializable]
    class SpriteMod
    {
        /// <summary>
        /// Matched against the GameObject name of an entry in the target's customisable sprites.
        /// </summary>
        public string TransformName;

        public bool ModifyColor;
        public Color Color;

        public bool ModifyGradient;
        public Color GradientTop;
        public Color GradientBottom;

        public bool ModifySprite;
        public string SpriteName;
    }

    [Serializable]
    class LabelMod
    {
        [HideInInspector]
        public string TransformName;
        [UILocalisation(null)]
        public string LabelTextLocalised;
        public string LabelText;
        public bool ModifyStyle;
        /// <summary>
        /// Index into UIStyleManager's m_LabelStylesList, read only when ModifyStyle is set.
        /// </summary>
        [LabelStyle(false)]
        public int Style;
        /// <summary>
        /// When true, LabelTextLocalised is a key passed to LocalisationManager and LabelText is
        /// ignored. When false, LabelText is used as it stands.
        /// </summary>
        public bool IsLocalised = true;
    }

    [SerializeField, HideInInspector]
    private LabelMod[]  m_LabelMods;
    [SerializeField, HideInInspector]
    private SpriteMod[] m_SpriteMods;

    /// <summary>
    /// Virtual function, overriden from UIPlaceholderBase to allow customisation.
    /// </summary>
    public override void UpdateInstance()
    {
        // Label mods are applied before sprite mods, each in array order. A mod whose name is
        // empty or isn't found on Instance is logged and the loop moves on.
        for (int lCount = 0; lCount < m_LabelMods.Length; lCount++)
        {
            LabelMod lMod = m_LabelMods[lCount];
            
            if (string.IsNullOrEmpty(lMod.TransformName))
            {
                Debug.LogError(string.Format("Empty TransformName field on UIPlaceholder: {0} Using prefab: {1}", name, Prefab.name), gameObject);
                continue;
            }

            UILabel lLabel = Instance.FindCustomisableLabel(lMod.TransformName);
            if (lLabel == null)
            {
                Debug.LogError(string.Format("Expected UILabel with name: {0} on Prefab Instance: {1}", lMod.TransformName, Prefab.name), gameObject);
                continue;
            }

            ApplyLabelMod(lMod, lLabel);
        }

        for (int lCount = 0; lCount < m_SpriteMods.Length; lCount++)
        {
            SpriteMod lMod = m_SpriteMods[lCount];

            if (string.IsNullOrEmpty(lMod.TransformName))
            {
                Debug.LogError(string.Format("Empty TransformName field on UIPlaceholder: {0} Using prefab: {1}", name, Prefab.name), gameObject);
                continue;
            }

            UISprite lSprite = Instance.FindCustomisableSprite(lMod.TransformName);
            if (lSprite == null)
            {
                Debug.LogError(string.Format("Expected UISprite with name: {0} on Prefab Instance: {1}", lMod.TransformName, Prefab.name), gameObject);
                continue;
            }

            ApplySpriteMod(lMod, lSprite);
        }
    }

    private void ApplyLabelMod(LabelMod lMod, UILabel lLabel)
    {
        if (lMod.IsLocalised)
        {
            lLabel.text = ZenveVio.LocalisationManager.Instance.GetLocalisation(lMod.LabelTextLocalised);
        }
        else
        {
            lLabel.text = lMod.LabelText;
        }


        // Set after the text is written, whether or not that text was localised, and only if the
        // label carries a UILocalisation component.
        UILocalisation localObj = lLabel.GetComponent<UILocalisation>();  
        if (localObj)
        {
            localObj.m_notLocalised = true;
        }

        if (lMod.ModifyStyle)
        {
            UIStyleManager.UILabelStyleSettings lLabelStyle = UIStyleManager.Instance.m_LabelStylesList[lMod.Style];
            UIStyleManager.Instance.ApplyStyle(lLabelStyle, lLabel);
        }
    }

    private void ApplySpriteMod(SpriteMod lMod, UISprite lSprite)
    {
        if (lMod.ModifyColor)
        {
            lSprite.color = lMod.Color;
        }

        if (lMod.ModifyGradient)
        {
            lSprite.gradientTop    = lMod.GradientTop;
            lSprite.gradientBottom = lMod.GradientBottom;
            // applyGradient is switched on together with both colours. When ModifyGradient is off,
            // any gradient the sprite already has stays untouched.
            lSprite.applyGradient  = true;
        }

        if (lMod.ModifySprite)
        {
            // The atlas comes from a lookup on UI.Instance by sprite name. When none is returned,
            // the error is logged and the sprite keeps its current atlas and name.
            UIAtlas lAtlas = UI.Instance.FindSpriteAtlas(lMod.SpriteName);
            if (lAtlas == null)
            {
                Debug.LogError(string.Format("UIPlaceholderButton {0} has unknown sprite: '{1}'", name, lMod.SpriteName), gameObject);
            }
            else
            {
                lSprite.atlas      = lAtlas;
                lSprite.spriteName = lMod.SpriteName;
            }
        }
    }
}
