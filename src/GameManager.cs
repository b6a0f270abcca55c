using UnityEngine;

/// <summary>
/// Holds the single current game state that particles, the HUD logic and ParticleManager read.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    //build in a boolean value to check if the game is pasued or not
    public bool pause;
    public GameState currentGameState = GameState.inGame;

    private void Awake()
    {
        // Awake sets inGame first, but Start then overrides it to menu, so the scene opens in menu
        // until Update runs.
        instance = this;
        //default as in-game page
        StartGame();
    }

    private void Start()
    {
        //display menu at the start
        currentGameState = GameState.menu;
    }

    //check inputs and update frame by frame
    void Update()
    {
        //quit game
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // Space toggles pause. When not paused, every other frame forces inGame again, so menu and
        // gameOver never last while pause is false.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (pause == true)
            {
                StartGame();
            }
            else
            {
                PauseGame();
            }
            // Flip the flag after acting on its old value.
            pause = !pause;
        }
        else if (pause == false)
        {
            StartGame();
        }
        
        //win&lose conditions if in game page
        if (currentGameState == GameState.inGame)
        {
            // A result of 4 means no win or lose. Note that ParticleManager.CheckWinLose already
            // pauses on a result, so this pause repeats it.
            if (ParticleManager.instance.CheckWinLose() != 4)
            {
                PauseGame();
            }
        }
    }

    //different state change methods
    public void StartGame() => SetGameState(GameState.inGame);
    public void PauseGame() => SetGameState(GameState.pause);
    public void GameOver() => SetGameState(GameState.gameOver);
    public void BackToMenu() => SetGameState(GameState.menu);

    private void SetGameState(GameState newGameState)
    {
        //as always, set current game state to the new state
        currentGameState = newGameState;
    }
}
