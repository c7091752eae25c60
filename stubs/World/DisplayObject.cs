// Stands in for an object of the world display.
public class DisplayObject
{
    public int mObjectType;
    /// <summary>
    /// The object's cell on the map.
    /// </summary>
    public int mLogicPositionX, mLogicPositionY;
}
