/*
 * On start, additively loads the game scene, finds the Game object in it by name, pauses it and
 * links itself so Game can call GameOver back. It then requests the high score and shows the start
 * menu. GetGame returns null until that load finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MobilePackage : MonoBehaviour
{
    [SerializeField] private StartMenuComponent StartMenu;
    [SerializeField] private EndMenuComponent EndMenu;

    private Game Game;

    [SerializeField] private string GameSceneName = "Scenes/TestGameScene";
    [SerializeField] private string GameObjectName = "Game";

    #region MonoBehaviour
    public void Start()
    {
        StartCoroutine("UpdateLoadGame", GameSceneName);
    }
    #endregion

    public Game GetGame()
    {
        return this.Game;
    }

    public void GameOver()
    {
        EndMenu.Show();
    }

    #region Enumerators
    private IEnumerator UpdateLoadGame(string gameSceneName)
    {
        // Additive loading keeps this scene's menus loaded alongside the game scene.
        AsyncOperation sceneOperation = SceneManager.LoadSceneAsync(gameSceneName, LoadSceneMode.Additive);
        yield return sceneOperation;

        // Requires an active object named GameObjectName in the loaded scenes, carrying a Game
        // component.
        Game = GameObject.Find(GameObjectName).GetComponent<Game>();
        Game.Pause();
        Game.SetMobilePackage(this);

        // Load score
        GameCenterConnection.CheckAuthenticated(delegate(bool success)
        {
            // The success flag is ignored; the score is fetched after the check whatever its
            // result.
            ScoreManager.GetScore(delegate(int highScore)
            {
                Game.SetHighScore(highScore);
            });
        });

        // Both requests write the same field, so whichever result arrives later is the one kept.
        ScoreManager.GetScore(delegate(int highScore)
        {
            Game.SetHighScore(highScore);
        });

        StartMenu.Show(true);
    }
    #endregion
}
