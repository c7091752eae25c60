/// <summary>
/// The activity reminder's shared state: the seed its activity message is handled with (the
/// reminder button sets -1).
/// </summary>
public class HDTS
{
    public static int HDTSSeed;
}
