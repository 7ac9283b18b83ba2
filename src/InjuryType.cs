/// <summary>
/// Six kinds of injury cause; DROWN is first, so it is the zero default.
/// </summary>
public enum InjuryType
{
    DROWN,
    FALL, 
    LAVA,    
    SPIKE,  
    FIRE,
    SWORD
}
