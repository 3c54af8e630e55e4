public class MotionCubic : Motion {

    float a, b, c;

    /// <summary>
    /// When used for a normalized distance {0->1} on a distance
    /// versus time parabola, initialNormalizedVelocity lets you say
    /// what the first derivative of the parabola is at distance 0.
    /// Use values less than one this means the movement will start slow
    /// and speed up to account for the velocity moving through the distance.
    /// </summary>
    /// <param name="initialNormalizedVelocity"></param>
    public MotionCubic(float initialNormalizedVelocity) {
        // Solves f(0) = 0, f(1) = 1, f'(0) = v and f'(1) = v. For v = 0 this gives 3t² − 2t³, the
        // smoothstep curve.
        a = -2.0f + 2.0f * initialNormalizedVelocity;
        b = 3.0f - 3.0f * initialNormalizedVelocity;
        c = initialNormalizedVelocity;
    }

    public override float Get(float t) {
        if( t > 1.0f) t = 1.0f;
        else if( t< 0.0f ) t = 0.0f;

        float tsqr, tcube;
        tsqr = t * t;
        tcube = tsqr * t;
        return a * tcube + b * tsqr + c * t;
    }

    public override float GetVelocity (float t)
    {
        if (t > 1.0f) t = 1.0f;
        else if( t<0.0f) t = 0.0f;

        // This is the derivative of Get. At t = 0 and t = 1 it equals initialNormalizedVelocity.
        return 3.0f * a * t * t + 2 * b * t + c;
    }

}
