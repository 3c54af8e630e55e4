/*
 * Property attributes for fixed-point fields. FxMathRange keeps a float min and max in leftValue
 * and rightValue, and FxMathAnimCurveAttribute passes its r, g, b values and its time and value
 * ranges to IntegerAnimCurveAttribute.
 */
using UnityEngine;

/// <summary>
/// FxMath Range.
/// </summary>
public class FxMathRange : PropertyAttribute
{
  public float leftValue = 0.0f;
  public float rightValue = 0.0f;

  /// <summary>
  /// Initializes a new instance of the <see cref="FxMathRange"/> class.
  /// </summary>
  /// <param name="min">Minimum.</param>
  /// <param name="max">Max.</param>
  public FxMathRange(float min, float max)
  {
    leftValue = min;
    rightValue = max;
  }
}

/// <summary>
/// Adds nothing to IntegerAnimCurveAttribute. Each constructor forwards its arguments in the same
/// order.
/// </summary>
public class FxMathAnimCurveAttribute : IntegerAnimCurveAttribute
{
  public FxMathAnimCurveAttribute(float r, float g, float b) : base(r, g, b)
  {
  }
  public FxMathAnimCurveAttribute(float rangeTimeMin, float rangeTimeMax, float rangeValueMin, float rangeValueMax) : base(rangeTimeMin, rangeTimeMax, rangeValueMin, rangeValueMax)
  {
  }
  public FxMathAnimCurveAttribute(float r, float g, float b, float rangeTimeMin, float rangeTimeMax, float rangeValueMin, float rangeValueMax) : base(r, g, b, rangeTimeMin, rangeTimeMax, rangeValueMin, rangeValueMax)
  {
  }
}
