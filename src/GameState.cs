/*
 * Names the four game phases that other scripts check before acting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public enum GameState
{
    menu,
    inGame,
    gameOver,
    pause,
}
