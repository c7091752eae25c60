/// <summary>
/// A character's gender as InterGhost.mGender holds it.
/// </summary>
public enum GhostGender
{
    GhostGender_Male = Sex.NAN,
    GhostGender_Female = Sex.NV,
}
