/*
 * Holds a separate static grid of swatch colors read from one texture (one row per pixel row) and
 * hands out a random row.
 */
using UnityEngine;

public static class ColorSwatches {
	public static Color[][] Swatches = null;

    public static Color[] RandomColors {
        get {
            // The integer Random.Range excludes its maximum, so any row can be returned.
            // LoadSwatches must run first.
            return Swatches[Random.Range(0, Swatches.Length)];
            }
        }

    public static void LoadSwatches(Texture2D swatchTexture) {
        Swatches = new Color[swatchTexture.height][];
        for(int y = 0; y < swatchTexture.height; y++) {
            Swatches[y] = new Color[swatchTexture.width];
            for(int x = 0; x < swatchTexture.width; x++) {
                Swatches[y][x] = swatchTexture.GetPixel(x, y);
            }
        }
    }
}
