/// <summary>
/// The stages of a round, in the order GameManager moves through them.
/// </summary>
public enum GameState {
    Prepare,
    Playing,
    GameOver,
    Victory
}
