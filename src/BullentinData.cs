using System;

/// <summary>
/// One notice of the notice board: type "21" is a text row, "22" a banner loaded from textureUrl.
/// Times are "date time" strings. The list sorts newest first by start time, then by id.
/// </summary>
public class BullentinData : IComparable<BullentinData>
{
    public int ggID;
    public string title = string.Empty;
    public string startTime = string.Empty;
    public string endTime = string.Empty;
    public string Type = string.Empty;
    public string textureUrl = string.Empty;

    public int CompareTo(BullentinData other)
    {
        int c = string.CompareOrdinal(other.startTime, startTime);
        return c != 0 ? c : other.ggID.CompareTo(ggID);
    }
}
