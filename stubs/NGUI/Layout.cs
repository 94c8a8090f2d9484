// Stand-in for the NGUI UI plug-in: layout components (UIGrid, UIAnchor, UIDragResize).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // Lays the children out cell by cell, to the right (or down) and then line by line.
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        if (sorted)
        {
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }

        int x = 0;
        int y = 0;
        foreach (Transform child in children)
        {
            float z = child.localPosition.z;
            child.localPosition = (arrangement == Arrangement.Horizontal)
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

/// <summary>
/// Nothing here moves the object, whereas NGUI's UIAnchor places it against the chosen side of the
/// screen, shifted by relativeOffset.
/// </summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;

    // Project extension: a fixed offset from the anchored side.
    public Vector2 customOffset = Vector2.zero;

    public void SetCustomOffset(float x, float y)
    {
        customOffset = new Vector2(x, y);
    }
}

public class UIDragResize : MonoBehaviour
{
    public Transform target;
}
