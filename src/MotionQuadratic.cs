public class MotionQuadratic : Motion {

    float a,b;

    /// <summary>
    /// When used for a normalized distance {0->1} on a distance
    /// versus time parabola, initialNormalizedVelocity lets you say
    /// what the first derivative of the parabola is.  Use values less
    /// than one this means the movement will start slow and speed up to account
    /// for the velocity moving through the distance.
    /// </summary>
    /// <param name="initialNormalizedVelocity"></param>
    public MotionQuadratic(float initialNormalizedVelocity) {
        b = initialNormalizedVelocity;
        // a + b = 1 keeps Get(1) at exactly 1. For example, b = 0.5 gives 0.5t² + 0.5t.
        a = 1.0f - b;
    }

    public override float Get(float t) {
        if( t > 1.0f) t = 1.0f;
        else if( t< 0.0f ) t = 0.0f;

        float tsqr = t * t;
        return a * tsqr + b * t;
    }

    public override float GetVelocity (float t)
    {
        if( t > 1.0f) t = 1.0f;
        else if( t< 0.0f ) t = 0.0f;

        // The speed starts at b and rises linearly to 2 − b at t = 1.
        return 2.0f * a * t + b;
    }

}
