using UnityEngine;

/// <summary>
/// Holds the game's state and score.
/// </summary>
public class GameController : MonoBehaviour
{
    public enum GameState { MENU, GAME }
    public static GameState gameState;
    public static long SCORE;

    // Start is called before the first frame update
    void Start()
    {
        SCORE = 0;
        gameState = GameState.GAME;
    }
}
