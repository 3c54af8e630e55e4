using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class UIStyleManager : SingletonMonoBehaviour<UIStyleManager>
{
    [Serializable]
    public class UILabelStyleSettings
    {
        public bool m_Gradient = false;
        public UILabel.Effect m_effectStyle;

        public string m_StyleName = string.Empty;
        public Color m_GradientTop = Color.white;
        public Color m_GradientBottom = Color.white;
        public Color m_Tint = Color.white;
        public Color m_EffectColor = Color.white;
    }

    public List<UILabelStyleSettings> m_LabelStylesList;

    /// <summary>
    /// Per-channel difference limit for CheckColour, in 0..255 steps.
    /// </summary>
    [SerializeField, Range( 0, 255 )]
    private int m_Tolerance = 5;

    public string[] StyleList 
    { 
        get
        {
            List<string> names = new List<string>();
            // "No Style" occupies index 0, so m_LabelStylesList[i] appears at index i + 1.
            names.Add("No Style");
            for(int i = 0; i < m_LabelStylesList.Count; i++)
            {
                names.Add( m_LabelStylesList[i].m_StyleName );
            }

            return names.ToArray();
        }
    }

    public bool m_Debug = false;

    public void CreateStyle( UILabel lLabel )
    {
        UILabelStyleSettings _NewStyle = new UILabelStyleSettings();
        // Names come from the current count. With three styles, the new one is "Style 4".
        _NewStyle.m_StyleName = "Style " + (m_LabelStylesList.Count+1);
        _NewStyle.m_GradientTop = lLabel.gradientTop;
        _NewStyle.m_GradientBottom = lLabel.gradientBottom;
        _NewStyle.m_Gradient = lLabel.applyGradient;
        _NewStyle.m_Tint = lLabel.color;
        _NewStyle.m_EffectColor = lLabel.effectColor;
        _NewStyle.m_effectStyle = lLabel.effectStyle;

        if ( CheckStyle( _NewStyle ) ) 
        {
            Debug.Log("Style already exists, skipping this one.");
            return;
        }
        AddStyle( _NewStyle );
        Debug.Log("Created New Style");
    }

    public bool CheckStyle( UILabelStyleSettings lStyle )
    {
        foreach( UILabelStyleSettings _Style in m_LabelStylesList )
        {
            // The branch follows only the new style's m_Gradient. For a gradient style, tint is
            // ignored; for a non-gradient style, the gradient colours are ignored. The stored
            // style's gradient flag is not compared.
            if ( lStyle.m_Gradient )
            {
                if ( lStyle.m_GradientTop == _Style.m_GradientTop && lStyle.m_GradientBottom == _Style.m_GradientBottom && lStyle.m_effectStyle == _Style.m_effectStyle && lStyle.m_EffectColor == _Style.m_EffectColor )
                {
                    Debug.LogError("There is already a style associated with this configuration at '" + _Style.m_StyleName + "'. A new style will not be created.");
                    return true;
                }
            }
            else
            {
                if ( lStyle.m_Tint == _Style.m_Tint && lStyle.m_effectStyle == _Style.m_effectStyle && lStyle.m_EffectColor == _Style.m_EffectColor )
                {
                    Debug.LogError("There is already a style associated with this configuration at '" + _Style.m_StyleName + "'. A new style will not be created.");
                    return true;
                }
            }
        }
        return false;
    }

    public void CheckSimilarStyles()
    {
        // A removal steps the indices back, so the item after a removed one is checked too.
        for (int S = 0; S < m_LabelStylesList.Count; S++)
        {
            for (int i = 0; i < m_LabelStylesList.Count; i++)
            {
                // The test uses S's gradient flag. Gradients and effect colour are compared within
                // m_Tolerance, while effect style must be equal.
                if (m_LabelStylesList[S].m_Gradient)
                {
                    if (CheckColour(m_LabelStylesList[S].m_GradientTop, m_LabelStylesList[i].m_GradientTop, m_Tolerance) && CheckColour(m_LabelStylesList[S].m_GradientBottom, m_LabelStylesList[i].m_GradientBottom, m_Tolerance)&& m_LabelStylesList[S].m_effectStyle == m_LabelStylesList[i].m_effectStyle && CheckColour(m_LabelStylesList[S].m_EffectColor, m_LabelStylesList[i].m_EffectColor, m_Tolerance) )
                    {

                        Debug.Log(m_LabelStylesList[i].m_StyleName + " is similar to " + m_LabelStylesList[S].m_StyleName);
                        if (m_LabelStylesList[S].m_StyleName != m_LabelStylesList[i].m_StyleName)
                        {
                            // Always removes the inner item i, so style S is the one kept.
                            m_LabelStylesList.Remove(m_LabelStylesList[i]);
                            // Keeps S on the same style after the shift. For example, with S = 3
                            // and i = 1 removed, that style moves to index 2 and S becomes 2.
                            if (i < S) S--;
                            // Repeats index i, which now holds the next style.
                            i--;
                        }
                    }
                }
                else
                {
                    // In this branch, tint must match through Color ==, and only the effect colour
                    // gets the tolerance.
                    if (m_LabelStylesList[S].m_Tint == m_LabelStylesList[i].m_Tint && m_LabelStylesList[S].m_effectStyle == m_LabelStylesList[i].m_effectStyle && CheckColour(m_LabelStylesList[S].m_EffectColor, m_LabelStylesList[i].m_EffectColor, m_Tolerance))
                    {
                        Debug.Log(m_LabelStylesList[i].m_StyleName + " is similar to " + m_LabelStylesList[S].m_StyleName);
                        if (m_LabelStylesList[S].m_StyleName != m_LabelStylesList[i].m_StyleName)
                        {
                            m_LabelStylesList.Remove(m_LabelStylesList[i]);
                            if (i < S) S--;
                            i--;
                        }
                    }
                }
            }
        }
    }

    public void AddStyle( UILabelStyleSettings lStyle )
    {
        this.m_LabelStylesList.Add( lStyle );
    }

    public void GenerateAllStyles()
    {
        UILabel[] labels = Resources.FindObjectsOfTypeAll(typeof(UILabel)) as UILabel[];

        for (int i = 0; i < labels.Length; i++)
        {
            CreateStyle(labels[i]);
        }
    }

    /// <summary>
    /// A strict less-than test on r, g and b in 0..255 steps; alpha is ignored.
    /// </summary>
    public bool CheckColour(Color lColour, Color lOtherColour, int lTolerance)
    {
        // Each channel difference is compared with m_Tolerance / 255. With a tolerance of 5 the
        // limit is about 0.0196, so 0.50 and 0.51 count as similar. A tolerance of 0 never
        // matches, even for identical colours.
        if ( Mathf.Abs( lColour.r - lOtherColour.r ) < lTolerance / 255f && Mathf.Abs( lColour.g - lOtherColour.g ) < lTolerance / 255f  && Mathf.Abs( lColour.b - lOtherColour.b ) < lTolerance / 255f  )
        {
           return true;
        }
        return false;
    }

    public void ApplyStyle(int lStyleIndex, UILabel lLabel)
    {
        // An out-of-range index logs an error and leaves the label unchanged.
        if (lStyleIndex < 0 || lStyleIndex >= m_LabelStylesList.Count)
        {
            Debug.LogError(string.Format(@"UIStyleManager: Unknown StyleIndex:{0}", lStyleIndex, lLabel ? lLabel.gameObject : null));
            return;
        }

        ApplyStyle(m_LabelStylesList[lStyleIndex], lLabel);
    }

    public void ApplyStyle(UILabelStyleSettings lStyle, UILabel lLabel)
    {
        lLabel.applyGradient = lStyle.m_Gradient;

        // Only r, g and b are replaced below, so the label keeps its current alpha.
        Color lColor = lLabel.color;

        // Reads the singleton's m_Debug, not this instance's, so the call depends on
        // UIStyleManager.Instance existing.
        if ( SingletonMonoBehaviour<UIStyleManager>.Instance.m_Debug )
        {
            // In debug mode both gradient ends and the tint are magenta, whatever the preset
            // holds. Effect style and effect colour still come from the preset.
            lLabel.gradientTop = lLabel.gradientBottom = Color.magenta;
            lColor.r = lLabel.gradientBottom.r;
            lColor.g = lLabel.gradientBottom.g;
            lColor.b = lLabel.gradientBottom.b;
        }
        else
        {
            lLabel.gradientTop = lStyle.m_GradientTop;
            lLabel.gradientBottom = lStyle.m_GradientBottom;

            lColor.r = lStyle.m_Tint.r;
            lColor.g = lStyle.m_Tint.g;
            lColor.b = lStyle.m_Tint.b;
        }
    
        lLabel.color = lColor;
        lLabel.effectStyle = lStyle.m_effectStyle;
        lLabel.effectColor = lStyle.m_EffectColor;
    }

    void Start()
    {
        // Clears a debug flag set in the inspector whenever Start runs.
        m_Debug = false;
    }

    void Update()
    {
    }
}
