public enum SexType
{
    SexMale = Sex.NAN,
    SexFeMale = Sex.NV,
}
