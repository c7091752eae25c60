// Stands in for NGUI's UIGrid: Reposition lays the active children out in cells, row by row.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void AddChild(Transform trans)
    {
        trans.parent = transform;
        Reposition();
    }

    // Children in sibling order (or by name when sorting is Alphabetic); inactive ones take no cell.
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeSelf) list.Add(t);
        }
        if (sorting == Sorting.Alphabetic)
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        for (int i = 0; i < list.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int cell = maxPerLine > 0 ? i % maxPerLine : i;
            int col = arrangement == Arrangement.Horizontal ? cell : line;
            int row = arrangement == Arrangement.Horizontal ? line : cell;
            Vector3 pos = list[i].localPosition;
            list[i].localPosition = new Vector3(cellWidth * col, 0f - cellHeight * row, pos.z);
        }
    }
}
