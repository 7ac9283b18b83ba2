/// <summary>
/// Internal enum; WATER_UP is 0 and the default, and IDLE is 3.
/// </summary>
enum UpStreamAnimationState
{
    WATER_UP = 0,
    WATER_DOWN,
    WATER_DOWN_QUICK,
    IDLE
}
