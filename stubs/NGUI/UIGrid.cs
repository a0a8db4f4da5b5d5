// Stand-in for NGUI's UIGrid (outside code, not available here).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    void Start() { Reposition(); }

    // Lays the active children out from the grid's origin, left to right and top to bottom:
    // Horizontal fills rows of maxPerLine cells, Vertical fills columns of maxPerLine cells (0 = one line).
    public void Reposition()
    {
        Transform t = transform;
        int index = 0;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            int line = maxPerLine > 0 ? index / maxPerLine : 0;
            int cell = maxPerLine > 0 ? index % maxPerLine : index;
            int x = arrangement == Arrangement.Horizontal ? cell : line;
            int y = arrangement == Arrangement.Horizontal ? line : cell;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
            index++;
        }
    }
}
