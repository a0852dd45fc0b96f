// Stand-in for the runtime curve editor component: draws nothing; keeps the added curves and a selection the start makes.
using System.Collections.Generic;
using UnityEngine;

public class RTAnimationCurve : MonoBehaviour
{
    private List<AnimationCurve> Curves = new List<AnimationCurve>();
    private AnimationCurve SelectedCurve;
    private int SelectedKeyframeIndex = -1;

    public void ShowCurveEditor()
    {
        Debug.Log("Curve editor shown");
    }

    public void CloseCurveEditor()
    {
        Debug.Log("Curve editor closed");
    }

    public void Add(ref AnimationCurve curve)
    {
        if (!Curves.Contains(curve))
        {
            Curves.Add(curve);
        }
    }

    public AnimationCurve GetSelectedCurve()
    {
        return SelectedCurve;
    }

    public int GetSelectedKeyframeIndex()
    {
        return SelectedKeyframeIndex;
    }

    // As a click in the editor would: keyIndex -1 selects the curve alone; out-of-range indexes select nothing.
    public void Select(int curveIndex, int keyIndex)
    {
        bool found = curveIndex >= 0 && curveIndex < Curves.Count && keyIndex >= -1 && keyIndex < Curves[curveIndex].length;
        SelectedCurve = found ? Curves[curveIndex] : null;
        SelectedKeyframeIndex = found ? keyIndex : -1;
    }
}
