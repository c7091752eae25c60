/// <summary>
/// Kinds of objects on the map (DisplayObject.mObjectType).
/// </summary>
public enum DisplayObjType
{
    DOT_PLAYER,
}
