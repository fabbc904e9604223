/// <summary>
/// Easing curves over 0..1.
/// </summary>
public static class Easing
{
    /// <summary>
    /// Quintic ease in and out: slow at both ends, 0.5 at the middle.
    /// </summary>
    public static float QuinticLerpInOut(float t)
    {
        if (t < 0.5f)
        {
            return 16 * t * t * t * t * t;
        }
        float f = 2 * t - 2;
        return 1 + f * f * f * f * f / 2;
    }
}
