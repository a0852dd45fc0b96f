/*
 * Tints this object's sprite renderer, or else its UI graphic, with one cell of the manager's
 * current swatch grid.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSwatchUsage : MonoBehaviour {

    [SerializeField]
    private bool ItNeedsUpdating = true;

    [SerializeField]
    private int SwatchRow;
    [SerializeField]
    private int SwatchColumn;

    private SpriteRenderer SpriteRenderer = null;
    private Graphic Graphic = null;

    private bool ItIsInitialized = false;

    public void Start() {
        SpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        Graphic = gameObject.GetComponent<Graphic>();
    }

    public void Update() {
        // Once colored, the object is only recolored while ItNeedsUpdating is set. Setting it lets
        // lerps show.
        if (ItIsInitialized && !ItNeedsUpdating) {
            return;
        }

        if (ColorSwatchManager.GetCurrentSwatchTable() == null) {
            return;
        }

        ItIsInitialized = true;
        // SwatchRow selects the texture's pixel row and SwatchColumn the pixel within it.
        Color color = ColorSwatchManager.GetCurrentSwatchTable()[SwatchRow][SwatchColumn];
        if (SpriteRenderer != null) {
            SpriteRenderer.color = color;
        } else if (Graphic != null) {
            Graphic.color = color;
        }
    }
}
