using UnityEngine;

/// <summary>
/// Easing curves for the tweens: maps a progress t in 0..1 to an eased fraction, so t 0 gives the
/// start value and t 1 the end value exactly.
/// </summary>
public static class EasingFunctions
{
    public enum Type
    {
        Regular,
        In,
        Out,
        InOut,
        OutElastic,
        InElasticBig,
        OutElasticBig
    }

    //Eased fraction of t; the elastic ones leave 0..1 on the way
    private static float Fraction(Type type, float t)
    {
        switch (type)
        {
            case Type.In:
                return t * t;
            case Type.Out:
                return t * (2.0f - t);
            case Type.InOut:
                return t < 0.5f ? 2.0f * t * t : 1.0f - 2.0f * (1.0f - t) * (1.0f - t);
            case Type.OutElastic:
                // Overshoots the end by about 30% near t 1/3, then settles.
                return 1.0f - (1.0f - t) * (1.0f - t) * (1.0f - t) * Mathf.Cos(3.0f * Mathf.PI * t);
            case Type.InElasticBig:
                // Mirror of OutElasticBig: winds up about 44% below the start near t 2/3.
                return t * t * Mathf.Cos(3.0f * Mathf.PI * (1.0f - t));
            case Type.OutElasticBig:
                // Overshoots the end by about 44% near t 1/3.
                return 1.0f - (1.0f - t) * (1.0f - t) * Mathf.Cos(3.0f * Mathf.PI * t);
            default:
                return t;
        }
    }

    public static float Ease(Type type, float t, float start, float end)
    {
        float fraction = Fraction(type, t);
        return start * (1.0f - fraction) + end * fraction;
    }

    public static Vector3 Ease(Type type, float t, Vector3 start, Vector3 end)
    {
        float fraction = Fraction(type, t);
        return start * (1.0f - fraction) + end * fraction;
    }

    public static Color Ease(Type type, float t, Color start, Color end)
    {
        float fraction = Fraction(type, t);
        return start * (1.0f - fraction) + end * fraction;
    }

    public static Quaternion Ease(Type type, float t, Quaternion start, Quaternion end)
    {
        return Quaternion.LerpUnclamped(start, end, Fraction(type, t));
    }
}
