/// <summary>
/// A character's sex as the top-left HUD reads it.
/// </summary>
public enum SexType
{
    SexMale = Sex.NAN,
    SexFeMale = Sex.NV,
}
