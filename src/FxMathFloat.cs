/*
 * Unity property attribute with no fields, so it only marks a field.
 */
using UnityEngine;

/// <summary>
/// FxMath Float.
/// </summary>
public class FxMathFloat : PropertyAttribute
{
  public FxMathFloat()
  {
  }
}
