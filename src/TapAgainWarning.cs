/*
 * Guards the Escape key with a two-press confirmation. The first press slides in a warning panel
 * for a few seconds, and a second press while it is still visible performs the action. If the end
 * menu is showing, the action hides it. If a game is running, it ends the game, restarts it and
 * shows the start menu. Otherwise it quits the application. Unless the no-advertisement purchase
 * was bought, a video advertisement plays first and the action runs in its callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TapAgainWarning : MonoBehaviour
{
    [SerializeField]
    private TweenAnimationAnchorTranslation Panel;
    [SerializeField]
    private Text Label;
    [SerializeField]
    private MobilePackage MobilePackage;
    [SerializeField]
    private StartMenuComponent StartMenu;
    [SerializeField]
    private float VisibleTime = 2.0f;
    [SerializeField]
    private float AnimationTime = 0.25f;
    [SerializeField]
    private ChartBoostAdvertisementManager AdvertisementManager;
    [SerializeField]
    private EndMenuComponent EndMenu;
    [SerializeField]
    private AdvertisementTracker AdvertisementTracker;

    // Use this for initialization
    public void Start()
    {
        // The loop inside never exits, so Escape is polled every frame for as long as the
        // component runs.
        StartCoroutine("UpdateInput");
    }

    public void SetText(string text)
    {
        Label.text = text;
    }

    IEnumerator UpdateInput()
    {
        while (true)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // An inactive panel means no warning is pending, so this press is treated as the
                // first one.
                if (Panel.gameObject.activeSelf == false)
                {
                    // Started by name so that the second press can stop it with the string form of
                    // StopCoroutine.
                    StartCoroutine("UpdateShowPanel");

                    // The label names what the second press will do, using the same state checks
                    // as the action branch below.
                    if ((EndMenu.gameObject.activeSelf == true || MobilePackage.GetGame().IsRunning() == true))
                    {
                        SetText("PRESS AGAIN TO GO TO MENU");
                    }
                    else
                    {
                        SetText("PRESS AGAIN TO CLOSE");
                    }
                }
                else
                {
                    // Stopping the coroutine keeps its remaining steps from animating or toggling
                    // the panel after it is hidden here.
                    StopCoroutine("UpdateShowPanel");

                    Panel.gameObject.SetActive(false);
                    if (EndMenu.gameObject.activeSelf == true)
                    {
                        if (AdvertisementTracker.HasNoAdvertisementIAPBought() == false)
                        {
                            // Hiding is deferred until the advertisement callback fires, whatever
                            // result string it passes.
                            AdvertisementManager.ShowAdvertisement("video", (string result) =>
                            {
                                EndMenu.Hide(true);
                            });
                        }
                        else
                        {
                            EndMenu.Hide(true);
                        }
                    }
                    else if (MobilePackage.GetGame().IsRunning() == true)
                    {
                        if (AdvertisementTracker.HasNoAdvertisementIAPBought() == false)
                        {
                            AdvertisementManager.ShowAdvertisement("video", (string result) =>
                            {
                                // This is the same end, restart and show sequence as the
                                // no-advertisement branch, delayed until the advertisement
                                // finishes.
                                MobilePackage.GetGame().SetIsGameOver(true,false);
                                MobilePackage.GetGame().RestartEverything();
                                StartMenu.Show(false);
                            });
                        }
                        else
                        {
                            MobilePackage.GetGame().SetIsGameOver(true,false);
                            MobilePackage.GetGame().RestartEverything();
                            StartMenu.Show(false);
                        }
                    }
                    else
                    {
                        // Neither the end menu nor a game is active, so the confirmed press exits
                        // the application.
                        Application.Quit();
                    }
                }
            }

            // Yielding null resumes on the next frame, and GetKeyUp is true only on the release
            // frame, so each press is handled once.
            yield return null;
        }
    }

    IEnumerator UpdateShowPanel()
    {
        Panel.gameObject.SetActive(true);
        // The panel slides from a quarter of the screen height below its anchor up to the anchor;
        // on a 1920-pixel-high screen it starts 480 units down.
        Panel.StartAnimation(EasingFunctions.Type.OutElastic, Vector3.down * Screen.height * 0.25f, Vector3.zero, AnimationTime);

        yield return new WaitForSeconds(VisibleTime);

        Panel.StartAnimation(EasingFunctions.Type.In, Vector3.zero, Vector3.down * Screen.height * 0.25f, AnimationTime);

        // Waiting out the slide-out before deactivating means the next press counts as a first
        // press again.
        yield return new WaitForSeconds(AnimationTime);

        Panel.gameObject.SetActive(false);
    }
}
