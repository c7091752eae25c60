// Stands in for the main player's object of the world display.
public class DisplayObjectPlayer : DisplayObject
{
    /// <summary>
    /// What the player attacks; null when nothing.
    /// </summary>
    public DisplayObject AttackTarget;

    public void StopMove()
    {
        System.Console.WriteLine("world: player stops");
    }
}
