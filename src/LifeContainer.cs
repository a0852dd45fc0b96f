/*
 * Keeps a row of life icons in step with TapAndDodge's life count by polling it each frame,
 * scaling icons out or in one at a time with a 0.5 s animation each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LifeContainer : MonoBehaviour 
{
    [SerializeField] private TapAndDodge TapAndDodge;
    [SerializeField] private GameObject[] LifeUiTable = new GameObject[0];

    #region MonoBehaviour
    public void OnEnable()
    {
        StartCoroutine("UpdateInterface");
    }
    #endregion

    #region Enumerators
    private IEnumerator UpdateInterface()
    {
        // Starts at -1 so the first poll with a non-negative count syncs every icon.
        int previousLifes = -1;
        while (true)
        {
            if (previousLifes != this.TapAndDodge.GetLives())
            {
                previousLifes = this.TapAndDodge.GetLives();
                for (int lifeUiIndex = 0; lifeUiIndex < LifeUiTable.Length; lifeUiIndex++)
                {
                    GameObject lifeUi = LifeUiTable[lifeUiIndex];
                    // Icons at index >= lives are hidden and those below are shown; lives dropping
                    // from 3 to 1 shrinks icon 1 then icon 2, taking 1 s.
                    if (lifeUi.activeSelf && lifeUiIndex >= previousLifes)
                    {
                        lifeUi.GetComponent<TweenAnimationScaling>().StartAnimation(EasingFunctions.Type.InElasticBig, Vector3.one, Vector3.zero, 0.5f);
                        // Changes to lives during these waits are only noticed after the loop
                        // finishes, because previousLifes was stored before it began.
                        yield return new WaitForSeconds(0.5f);
                        lifeUi.SetActive(false);
                    }
                    else if(!lifeUi.activeSelf && lifeUiIndex < previousLifes)
                    {
                        lifeUi.SetActive(true);
                        lifeUi.GetComponent<TweenAnimationScaling>().StartAnimation(EasingFunctions.Type.OutElasticBig, Vector3.zero, Vector3.one, 0.5f);
                        yield return new WaitForSeconds(0.5f);
                    }                    
                }
            }
            yield return null;
        }
    }
    #endregion
}
