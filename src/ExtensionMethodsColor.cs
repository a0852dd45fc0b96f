/*
 * Returns a copy of a colour with only its alpha replaced.
 */
using UnityEngine;

public static class ExtensionMethodsColor
{
    public static Color ReplaceAlpha(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

}
