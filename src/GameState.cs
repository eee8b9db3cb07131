/// <summary>
/// The states of a game: the menu, playing, or finished won or lost.
/// </summary>
public enum GameState { MENU, Playing, FinishedSuccess, FinishedFailed }
