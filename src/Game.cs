/*
 * Holds the round state (running, game over, score, high score) and runs two endless coroutines
 * started on enable. One publishes a per-frame time delta that is zero while not running, and also
 * applies a slow-motion effect to Time.timeScale after a break-through. The other counts queued
 * points into the score one at a time. Other components call Pause/Resume, AddPoints and
 * BreakThroughHappened. Game over pauses, resets the time scale and can notify the MobilePackage,
 * which must have been set through SetMobilePackage before a callback is requested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    private bool ItIsGameOver;
    private bool ItIsRunning;
    /// <summary>
    /// Points queued by AddPoints but not yet counted into Score; UpdateScore drains this.
    /// </summary>
    private int PointsToAdd;
    private int HighScore;
    private int Score;

    /// <summary>
    /// Time.timeScale captured when a break-through starts, used as the starting value of the ease
    /// into slow motion.
    /// </summary>
    private float StartBrokenThroughModifier = 1.0f;
    /// <summary>
    /// Counts down from BrokenThroughTime to 0 while slow motion is active; 0 means no slow motion
    /// is running.
    /// </summary>
    private float BrokenThroughTimer;
    private float BrokenThroughSlowTime = 0.75f;
    private float BrokenThroughtEndSlowTime = 1.0f;
    [SerializeField] private float BreakThroughMinimumModifier = 0.25f;
    [SerializeField] private float BrokenThroughTime = 2.0f;

    private MobilePackage MobilePackage;

    [SerializeField] private MusicMgr MusicMgr;
    [SerializeField] private GameObject ScoreLabel;

    #region Setters
    public void SetHighScore(int highScore) { this.HighScore = highScore; }

    #endregion

    #region Getters
    /// <summary>
    /// Static, so it is read through GetTimeDelta without an instance; it is 0 whenever the game is
    /// not running, which freezes anything that scales its motion by it.
    /// </summary>
    static float TimeDelta = 0;
    public int GetHighScore() { return this.HighScore; }
    public static float GetTimeDelta() { return TimeDelta; }
    public bool IsRunning() { return this.ItIsRunning; }
    public bool IsGameOver() { return this.ItIsGameOver; }
    public void SetIsGameOver(bool itIsGameOver, bool useCallback)
    {
        // Only a change from not-over to over runs these steps; setting true twice, or setting
        // false, skips them.
        if (this.ItIsGameOver != itIsGameOver && itIsGameOver)
        {
            if (useCallback)
            {
                this.MobilePackage.GameOver();
            }
            Pause();
            // Pause leaves the time scale alone, so restoring it to 1 and clearing the timer here
            // keeps a slow motion in progress from carrying past game over.
            Time.timeScale = 1.0f;
            this.BrokenThroughTimer = 0;
        }
                
        this.ItIsGameOver = itIsGameOver;
    }
    public int GetScore() { return this.Score; }
    public void SetScore(int score) { this.Score = score; }
    #endregion

    #region MonoBehaviour
    public void OnEnable()
    {
        this.MusicMgr.SetMenu();
        // Both coroutines are started by name and loop forever, so they run until this component
        // or its object is disabled.
        StartCoroutine("UpdateTimeDelta");
        StartCoroutine("UpdateScore");
    }
    #endregion

    public void SetMobilePackage(MobilePackage mobilePackage)
    {
        this.MobilePackage = mobilePackage;
    }

    public void Pause()
    {
        this.MusicMgr.SetMenu();
        this.ItIsRunning = false;
    }

    public void Resume()
    {
        this.MusicMgr.SetGame01();
        this.ItIsRunning = true;
    }

    public void StartPlaying(RewardManager.Reward reward)
    {
        this.ScoreLabel.SetActive(true);
        Resume();
        // Requires a TapAndDodge component on this same GameObject.
        GetComponent<TapAndDodge>().StartGame(reward);
    }

    public void RestartEverything()
    {
        this.ItIsRunning = false;
        this.Score = 0;
        this.ItIsGameOver = false;
        // Calls Restart on every component of this GameObject and its children that defines it.
        this.gameObject.BroadcastMessage("Restart");
    }

    public void BackToMenuSelected()
    {
        this.ScoreLabel.SetActive(false);
        this.gameObject.BroadcastMessage("BackToMenu");
    }

    public void BackToMenuLoaded()
    {
        this.gameObject.BroadcastMessage("StartMenuLoaded");
    }

    public void BreakThroughHappened()
    {
        // Starting from the current scale lets a new break-through during an active slow motion
        // ease from wherever the scale is now instead of jumping back to 1.
        this.StartBrokenThroughModifier = Time.timeScale;
        this.BrokenThroughTimer = this.BrokenThroughTime;
    }

    public void AddPoints(int points)
    {
        this.PointsToAdd += points;
    }

    #region Enumerators
    /// <summary>
    /// Returns this frame's time scale and writes it to Time.timeScale. With the defaults the timer
    /// starts at 2: while it is above 1.25 (elapsed under 0.75) it eases from the start scale
    /// toward 0.25; between 1.25 and 1 it holds at 0.25; below 1 it eases with fraction timer/1,
    /// running from 1 down to 0, between 1 and 0.25.
    /// </summary>
    private float CalculateBreakThroughModifier()
    {
        float returnValue = 1.0f;
        if (this.BrokenThroughTimer > 0)
        {
            float timeWithModifier = this.BrokenThroughTime - this.BrokenThroughTimer;
            if (timeWithModifier < this.BrokenThroughSlowTime)
            {
                returnValue = EasingFunctions.Ease(EasingFunctions.Type.Out, timeWithModifier / this.BrokenThroughSlowTime, this.StartBrokenThroughModifier, this.BreakThroughMinimumModifier);
            }
            else if (this.BrokenThroughTimer < this.BrokenThroughtEndSlowTime)
            {
                returnValue = EasingFunctions.Ease(EasingFunctions.Type.Out, this.BrokenThroughTimer / this.BrokenThroughtEndSlowTime, 1.0f, this.BreakThroughMinimumModifier);
            }
            else
            {
                returnValue = this.BreakThroughMinimumModifier;
            }
            // smoothDeltaTime is already scaled, so dividing by the scale counts the timer down in
            // roughly real seconds; at scale 0.25 a scaled delta of 0.005 removes 0.02.
            this.BrokenThroughTimer = Mathf.Max(0, this.BrokenThroughTimer - Time.smoothDeltaTime / returnValue);
        }
        // With the timer at 0 this puts timeScale back to 1 on every running frame.
        Time.timeScale = returnValue;
        return returnValue;
    }

    IEnumerator UpdateTimeDelta()
    {
        while (true)
        {
            yield return null;
            if (this.ItIsRunning)
            {
                CalculateBreakThroughModifier();
                TimeDelta = Time.smoothDeltaTime;
            }
            else
            {
                // Paused frames leave the slow-motion timer untouched, so the effect resumes where
                // it stopped.
                TimeDelta = 0;
            }
        }
    }

    IEnumerator UpdateScore()
    {
        WaitForSeconds scoreWait = new WaitForSeconds(0.025f);
        while (true)
        {
            // Points queued while the game is over are discarded before waiting.
            if (this.ItIsGameOver)
            {
                this.PointsToAdd = 0;
            }

            while (this.PointsToAdd == 0)
            {
                yield return null;
            }
            // Snapshotting and clearing lets AddPoints keep queueing while this batch is counted;
            // adding 10 raises Score by one every 0.025 s, about 0.25 s in all, and the wait is in
            // scaled time, so slow motion slows the counting too.
            int pointsToAdd = this.PointsToAdd;
            this.PointsToAdd = 0;
            for (int scoreToAddIndex = 0; scoreToAddIndex < pointsToAdd; scoreToAddIndex++)
            {
                // Game over stops the count partway; the rest of this batch is dropped.
                if (this.ItIsGameOver)
                {
                    break;
                }
                this.Score++;
                yield return scoreWait;
            }
        }
    }
    #endregion
}
