using System;
using UnityEngine;
/// <summary>
/// Because changing Mathf.cs could cause serialization issues.
/// Because the fx should only be used where needed. Not everywhere.
/// 
/// Fixed point math library for unity.
/// To test, see: Assets/AssemblyCSharp/Scripts/Fixed/Tests/FxMathTest.cs
/// Strange syntax is to keep the code "readable", and make it easier to 
/// 
/// Following the strict fixed point arthimatic method.
/// CTRL+H REPLACE:
/// 	*	for Mul
/// 	/	for Div
/// 	+	for Add
/// 	-	for Sub
///     
///   Should Try refactoring and create a mathematical operator
///   (See C#: http://msdn.microsoft.com/en-us/library/ms229032.aspx )
/// 
/// W.I.P.:
/// The Sine wave generation is slightly off (see unit test)
/// Square root method isn't super robust with direct Mathf.Sqrt().
/// </summary>
public class FxMath
{
  // Converting between fixed points and floats: fx / four or fx * 4
  public const int SHIFT = 12;
  public const int Two = (1 << (SHIFT + 1)); // 2 << SHIFT
  public const int One = (1 << SHIFT);
  public const int Half = (1 << (SHIFT - 1));
  public const int Quarter = (1 << (SHIFT - 2));
  public const int Eighth = (1 << (SHIFT - 3));
  public const int Zero = 0x0;
  public const int MaxValueFx = 0x7FFFEFFF;  // Max un-overflowed value can be stored in a fx.
  public const float MaxValueFloat = 524287.0f;  // Not 100%sure this is overflow safe
  public const int MinValueFx = -0x7FFFF000;// Min un-overflowed value can be stored in a fx
  public const float MinValueFloat = -524287.0f;
  public const int RadToDeg = 234683;
  public const int PI = 12868;
  public const int PI_Half = 6434;
  public const int PI_2 = 25736;
  private const int PI_OneDotHalf = 19302;

  // Converting to and from floats with fixed point
  public static float ToFloat(int fx)
  {
    return (float)(fx / (double)One);
  }

  public static int ToInt(int fx)
  {
    return fx >> SHIFT;
  }

  public static int ToFixed(float fl)
  {
    return (int)Math.Round(fl * (double)One);
  }

  // Converting to and from Radians to Degrees with fixed point
  public static int DegToRadians(int degreesFx)
  {
    return Div(degreesFx, RadToDeg);
  }

  public static int RadToDegrees(int radiansFx)
  {
    return Mul(radiansFx, RadToDeg);
  }

  public static int FromParts(int PreDecimal, int PostDecimal)
  {
    // in try to write fixed point, in terms of ints only.
    int whole = ToFixed(PreDecimal);

    if (PostDecimal != 0)
    {
      whole += ToFixed(PostDecimal) / 1000; // currently hard coded to three digits.
    }
    return whole;
  }

  // Operator Integer Methods
  public static int Mul(int a, int b)
  {
    return (int)((long)a * (long)b >> SHIFT);
  }

  public static int Div(int a, int divisor)
  {
    return (int)(((long)a << SHIFT) / divisor);
  }

  // Misc Integer Math functions
  public static int Sqrt(int a, int numberOfIterations)
  {
    if (a < 0)
    {
      throw (new ArithmeticException("Input Error - less than zero"));
    }
    else if (a == 0)
    {
      return 0;
    }
    else
    {
      int result = (a + One) >> 1;
      for (int i = 0; i < numberOfIterations; i++)
        result = (result + Div(a, result)) >> 1;
      if (a < 0)
      {
        throw (new ArithmeticException("Overflow"));
      }
      else return result;
    }
  }

  public static int Sqrt(int a)
  {
    byte iterations = 8;
    if (a > 409600) iterations = 12; // 409600 is the fixed version of 400 
    if (a > 4096000) iterations = 16;

    return Sqrt(a, iterations);
  }

  public static int Sin(int i)
  {
    int fromTable = 0;
    while (i < 0)
      i += PI_2;
    if (i > PI_2)
    {
      i %= PI_2;
    }

    int tablePosition = Mul(i * 10, (int)(5.7295779513 * One)) >> SHIFT;
    if (i != 0 && i != PI_Half && i != PI && i != PI_OneDotHalf && i != PI_2)
    {
      fromTable = (Mul(i * 100, ((int)(5.7295779513 * One))) >> SHIFT) - tablePosition * 10;
    }

    if (tablePosition <= 90)
    {
      return sin_lookup(tablePosition, fromTable);
    }
    else if (tablePosition <= 180)
    {
      return sin_lookup(180 - tablePosition, -fromTable);
    }

    else if (tablePosition <= 270)
    {
      return -sin_lookup(tablePosition - 180, fromTable);
    }
    else
      return -sin_lookup(360 - tablePosition, -fromTable);
  }

  // (i= 0 - 90; j = tenths of a degree past i, before i when negative)
  private static int sin_lookup(int i, int j)
  {
    if (j != 0 && j < 10 && i < 90)
    {
      return (SIN_TABLE[i] + Mul(Div(SIN_TABLE[i + 1] - SIN_TABLE[i], 10), j));
    }

    else return SIN_TABLE[i];
  }

  public static int Cos(int i)
  {
    return Sin(i + PI_Half);
  }

  [Obsolete("This is WIP")]
  public static int Tan(int i)
  {
    int cos = Cos(i);

    if (cos == 0)
    {
      return (MinValueFx);
    }

    return Div(Sin(i), cos);
  }

  public static int Asin(int F)
  {
    bool isNegative = F < 0;
    F = Mathf.Abs(F);

    if (F > One)
    {
      throw (new System.ArithmeticException("Bad Asin Input:" + ToFloat(F)));
    }

    int v1 = (F * 35);
    v1 = ((v1 - 599880) >> SHIFT) * F;
    v1 = ((v1 + 1420468) >> SHIFT) * F;
    v1 = ((v1 - 3592413) >> SHIFT) * F;
    v1 = (v1 + 26353447) >> SHIFT;

    int result = PI_Half - FxMath.Mul(FxMath.Sqrt(One - F), v1);

    return isNegative ? -result : result;
  }

  public static int Atan(int F)
  {
    return Asin(FxMath.Div(F, Sqrt(One + Mul(F, F))));
  }

  public static int Atan2(int F1, int F2)
  {
    if (F2 == 0 && F1 == 0)
    {
      return 0;
    }

    int tempAtan = F2 == 0 ? 0 : FxMath.Div(F1, F2);
    int result = 0;
    if (F2 > 0)
    {
      result = Atan(tempAtan);
    }
    else if (F2 < 0)
    {
      // Use Atan of the inverse for tan > 45
      if (F1 >= 0)
      { // Left half incl. 0deg
        result = PI - Atan(Mathf.Abs(tempAtan));
      }
      else
      { // Right half
        result = -(PI - Atan(Mathf.Abs(tempAtan)));
      }
    }
    else if (F1 >= 0)
      result = PI_Half;
    else
      result = -PI_Half;

    return result;
  }

  // Sine of 0 to 90 degrees, in fixed point.
  private static int[] SIN_TABLE = { 0, 71, 142, 214, 285, 357, 428, 499, 570, 641, 711, 781, 851, 921, 990, 1060, 1128, 1197, 1265, 1333, 1400, 1468, 1534, 1600, 1665, 1730, 1795, 1859, 1922, 1985, 2048, 2109, 2170, 2230, 2290, 2349, 2407, 2464, 2521, 2577, 2632, 2686, 2740, 2793, 2845, 2896, 2946, 2995, 3043, 3091, 3137, 3183, 3227, 3271, 3313, 3355, 3395, 3434, 3473, 3510, 3547, 3582, 3616, 3649, 3681, 3712, 3741, 3770, 3797, 3823, 3849, 3872, 3895, 3917, 3937, 3956, 3974, 3991, 4006, 4020, 4033, 4045, 4056, 4065, 4073, 4080, 4086, 4090, 4093, 4095, 4096 };
}
