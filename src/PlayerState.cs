public enum PlayerState
{
    inTheAir,
    onGround
}
