public enum GameStates
{
    waitingToStart,
    playing,
    gameOver
}
