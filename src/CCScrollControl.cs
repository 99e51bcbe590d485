/*
 * A scroll list of buttons: a ScrollRect whose content is laid out by a GridLayoutGroup. Clear
 * empties the grid, InitSize fits the content to the buttons now in it, so the list scrolls exactly
 * over them, and SetGridEnable switches the grid layout on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CCScrollControl : MonoBehaviour
{
    [SerializeField]
    private ScrollRect m_ScrollRect;

    [SerializeField]
    private GridLayoutGroup m_GridGroup;

    public ScrollRect ScrollRect
    {
        get
        {
            if (m_ScrollRect == null)
            {
                m_ScrollRect = GetComponentInChildren<ScrollRect>();
            }
            return m_ScrollRect;
        }
    }

    public GridLayoutGroup GridGroup
    {
        get
        {
            if (m_GridGroup == null)
            {
                m_GridGroup = GetComponentInChildren<GridLayoutGroup>();
            }
            return m_GridGroup;
        }
    }

    /// <summary>
    /// The buttons leave the grid at once, so a list loaded in the same frame is counted alone.
    /// </summary>
    public void Clear()
    {
        Transform grid = GridGroup.transform;
        while (grid.childCount > 0)
        {
            Transform child = grid.GetChild(0);
            child.SetParent(null, false);
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// For a list scrolling vertically the columns fill the content's width and the height grows
    /// with the rows: 7 buttons of 146x128 with 10 spacing, 2 to a row, give 4*128+3*10. A
    /// horizontal list grows its width the same way.
    /// </summary>
    public void InitSize()
    {
        GridLayoutGroup grid = GridGroup;
        RectTransform content = grid.GetComponent<RectTransform>();
        int count = 0;
        foreach (Transform child in grid.transform)
        {
            if (child.gameObject.activeSelf)
            {
                count++;
            }
        }
        Vector2 cell = grid.cellSize;
        Vector2 spacing = grid.spacing;
        RectOffset padding = grid.padding;
        Vector2 size = content.sizeDelta;
        if (ScrollRect == null || ScrollRect.vertical)
        {
            int columns = Mathf.Max(1, Mathf.FloorToInt((content.rect.width - padding.horizontal + spacing.x) / (cell.x + spacing.x)));
            int rows = (count + columns - 1) / columns;
            size.y = padding.vertical + rows * cell.y + Mathf.Max(0, rows - 1) * spacing.y;
        }
        else
        {
            int rows = Mathf.Max(1, Mathf.FloorToInt((content.rect.height - padding.vertical + spacing.y) / (cell.y + spacing.y)));
            int columns = (count + rows - 1) / rows;
            size.x = padding.horizontal + columns * cell.x + Mathf.Max(0, columns - 1) * spacing.x;
        }
        content.sizeDelta = size;
    }

    public void SetGridEnable(bool pEnable)
    {
        GridGroup.enabled = pEnable;
    }
}
