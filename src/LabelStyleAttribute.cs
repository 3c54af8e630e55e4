/*
 * A Unity property attribute that carries one read-only flag, AllowIntFieldFallback, set by its
 * constructor and false unless passed.
 */
using UnityEngine;

public class LabelStyleAttribute : PropertyAttribute
{
    private bool m_AllowIntFieldFallback;

    public LabelStyleAttribute(bool lIntFieldFallback = false)
    {
        m_AllowIntFieldFallback = lIntFieldFallback;
    }

    public bool AllowIntFieldFallback { get { return m_AllowIntFieldFallback; } }
}
