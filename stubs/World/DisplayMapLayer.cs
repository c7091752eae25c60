// Stands in for a layer of the world display (the map's objects): it prints what it is asked to redraw.
public class DisplayMapLayer
{
    public void SetHidePlayer()
    {
        System.Console.WriteLine("world: show at most " + DisplayMap.mShowPlayerNum + " other players");
    }
}
