using UnityEngine;

/// <summary>
/// Inspector hint for a curve field: the colour to draw the curve in, and the box of time and
/// value it is edited within. Without a colour the curve is green; without ranges the box is
/// empty, which leaves the curve unbounded.
/// </summary>
public class IntegerAnimCurveAttribute : PropertyAttribute
{
    public readonly Color color = Color.green;
    /// <summary>
    /// x, y: the lowest time and value; width, height: how far time and value reach above them.
    /// </summary>
    public readonly Rect ranges;

    public IntegerAnimCurveAttribute(float r, float g, float b)
    {
        color = new Color(r, g, b);
    }

    public IntegerAnimCurveAttribute(float rangeTimeMin, float rangeTimeMax, float rangeValueMin, float rangeValueMax)
    {
        ranges = new Rect(rangeTimeMin, rangeValueMin, rangeTimeMax - rangeTimeMin, rangeValueMax - rangeValueMin);
    }

    public IntegerAnimCurveAttribute(float r, float g, float b, float rangeTimeMin, float rangeTimeMax, float rangeValueMin, float rangeValueMax)
    {
        color = new Color(r, g, b);
        ranges = new Rect(rangeTimeMin, rangeValueMin, rangeTimeMax - rangeTimeMin, rangeValueMax - rangeValueMin);
    }
}
