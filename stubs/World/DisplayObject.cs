// Stands in for an object of the world display.
public class DisplayObject
{
    public int mObjectType;
}
