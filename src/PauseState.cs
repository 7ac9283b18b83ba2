/// <summary>
/// Playing is fixed at 0, so an unset field means playing; Paused and Map are 1 and 2.
/// </summary>
public enum PauseState
{
    Playing = 0,
    Paused,
    Map
}
