using UnityEngine;

/// <summary>
/// Where the screen's shape lies between the two layouts the game is tuned for.
/// </summary>
public class AspectControl
{
    private const float c_Aspect_4_3 = 4f / 3f;
    private const float c_Aspect_16_9 = 16f / 9f;

    private static AspectControl s_Instance;

    public static AspectControl Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new AspectControl();
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// 0 on a 4:3 screen, 1 on a 16:9 screen, in between for the shapes between, clamped to 0..1.
    /// The long side over the short side, so portrait and landscape read the same.
    /// </summary>
    public float AspectDelta
    {
        get
        {
            float lLong = Mathf.Max(Screen.width, Screen.height);
            float lShort = Mathf.Max(1f, Mathf.Min(Screen.width, Screen.height));
            return Mathf.InverseLerp(c_Aspect_4_3, c_Aspect_16_9, lLong / lShort);
        }
    }
}
