/*
 * Turns swatch textures into color grids, caches them by texture, and keeps one mutable current
 * grid that other components read each frame. Each grid row is a pixel row (y) and each column a
 * pixel (x). PreloadTextures must run before LoadColorSwatch or LerpToColorSwatch, and
 * LoadColorSwatch must run before any lerp. A lerp runs as a coroutine on the single instance: it
 * eases every cell from a snapshot of the current grid toward the target, then replaces the grid
 * with a copy of the target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorSwatchManager : MonoBehaviour {
    public static Color[][] CurrentSwatchTable = null;
    public static Dictionary<Texture2D,Color[][]> SwatchMap = new Dictionary<Texture2D, Color[][]>();
    public static ColorSwatchManager Instance = null;

    public ColorSwatchManager() {
        // The static lerp runs its coroutine on this instance, so the last constructed component
        // is the one used.
        Instance = this;
    }

    public static void LerpToColorSwatch(Texture2D texture, float time) {
        if(CurrentSwatchTable == null) {
            throw new Exception("Can't lerp, No original color swatch loaded");
        }
        // Stopping any running lerp first means the new one starts from the partly blended colors
        // it left behind.
        Instance.StopAllCoroutines();
        Instance.StartCoroutine("UpdateLerp", new object[] { SwatchMap[texture], time });
    }

    public static void LoadColorSwatch(Texture2D swatchTexture) {
        // The grid is copied so that lerps writing into CurrentSwatchTable never alter the cached
        // grid in SwatchMap.
        CurrentSwatchTable = CopySwatchTable(SwatchMap[swatchTexture]);
    }

    public static void PreloadTextures(Texture2D[] textureTable) {
        foreach(Texture2D texture in textureTable) {
            // Dictionary.Add throws if a texture has already been preloaded.
            SwatchMap.Add(texture, ParseSwatchTexture(texture));
        }
    }

    public static Color[][] GetCurrentSwatchTable() {
        return CurrentSwatchTable;
    }

	private static Color[][] ParseSwatchTexture(Texture2D swatchTexture) {
        Color[][] swatchTable = new Color[swatchTexture.height][];
        for(int y = 0; y < swatchTexture.height; y++) {
            swatchTable[y] = new Color[swatchTexture.width];
            for(int x = 0; x < swatchTexture.width; x++) {
                // Unity's GetPixel has its origin at the bottom left, so row 0 is the bottom pixel
                // row.
                swatchTable[y][x] = swatchTexture.GetPixel(x, y);
            }
        }
        return swatchTable;
    }

    private static Color[][] CopySwatchTable(Color[][] originalTable) {
        Color[][] newSwatchTable = new Color[originalTable.Length][];
        for (int y = 0; y < originalTable.Length; y++) {
            newSwatchTable[y] = new Color[originalTable[y].Length];
            for (int x = 0; x < originalTable[y].Length; x++) {
                newSwatchTable[y][x] = originalTable[y][x];
            }
        }
        return newSwatchTable;
    }

	private IEnumerator UpdateLerp(object[] parameterTable) {
        float timer = 0;
        Color[][] endSwatchTable = (Color[][])parameterTable[0];
        float time = (float)parameterTable[1];
        Color[][] startSwatchTable = CopySwatchTable(CurrentSwatchTable);

        while (timer < time) {
            // For example, with time 2 and timer 0.5 this is 0.25.
            float timerNormalized = timer / time;
            // The loops follow the current grid's size, so the target grid needs rows at least as
            // long.
            for(int y = 0; y < CurrentSwatchTable.Length; y++) {
                for(int x = 0; x < CurrentSwatchTable[y].Length; x++) {
                    CurrentSwatchTable[y][x] = EasingFunctions.Ease(EasingFunctions.Type.Regular, timerNormalized, startSwatchTable[y][x], endSwatchTable[y][x]);
                }
            }
            yield return null;
            // The timer advances after the yield, so the first frame uses 0. If time is zero or
            // less, the loop never runs.
            timer += Time.deltaTime;
        }

        // The loop can stop before reaching 1, so the exact target colors are set here.
        CurrentSwatchTable = CopySwatchTable(endSwatchTable);
    }
}
