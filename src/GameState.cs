/// <summary>
/// Phase of the game; the player moves only while it is Playing.
/// </summary>
public enum GameState
{
    Prepare,
    Playing,
    GameOver
}
