/// <summary>
/// Values of the Gender stat; Neutral keeps a unit out of courting.
/// </summary>
public enum Gender
{
    Neutral = 0,
    Male = 1,
    Female = 2
}
