/// <summary>
/// The base class for representing a motion equation.
/// </summary>
public class Motion {
    protected Motion() {}

    /// <summary>
    /// Given t, a value from 0 to 1 corresponding to the beginning and end of a motion,
    /// this function will return a new t that should be used for that motion.  This function
    /// can be used to create ease out, ease in, ease in out, and bouncing motions.
    /// </summary>
    public virtual float Get(float t) {
        if (t > 1.0f) t = 1.0f;
        else if (t < 0.0f) t = 0.0f;
        return t;
    }

    /// <summary>
    /// If used for a normalized distance on a distance versus time parabola, gets how fast you're traversing
    /// the positive y-axis
    /// </summary>
    public virtual float GetVelocity(float t) {
        // A linear motion moves at a constant normalized speed of 1.
        return 1.0f;
    }

}
