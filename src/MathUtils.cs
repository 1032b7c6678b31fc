public static class MathUtils {
    /// <summary>
    /// Maps value linearly from [inMin, inMax] onto [outMin, outMax]; values outside extrapolate.
    /// </summary>
    public static float Interpolate(float value, float inMin, float inMax, float outMin, float outMax) {
        return outMin + (value - inMin) / (inMax - inMin) * (outMax - outMin);
    }

    public static float Midpoint(float a, float b) {
        return (a + b) / 2f;
    }
}
