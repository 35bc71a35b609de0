// Stand-in for Unity's UnityEngine.UI.LayoutGroup and GridLayoutGroup (engine not available here): a plain grid placement of the children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    /// <summary>
    /// Places its active children in cells from the top-left, row by row, as many to a row as fit the
    /// rect's width, once a frame (LateUpdate): each child is anchored at the top-left and sized to cellSize.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

        private void LateUpdate()
        {
            RectTransform self = transform as RectTransform;
            if (self == null)
            {
                return;
            }
            int columns = cellSize.x <= 0f ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((self.rect.width + 0.001f) / cellSize.x));
            int index = 0;
            for (int i = 0; i < self.childCount; i++)
            {
                RectTransform child = self.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeSelf)
                {
                    continue;
                }
                int column = index % columns;
                int row = index / columns;
                index++;
                Vector2 pivot = child.pivot;
                child.anchorMin = new Vector2(0f, 1f);
                child.anchorMax = new Vector2(0f, 1f);
                child.sizeDelta = cellSize;
                child.anchoredPosition = new Vector2(
                    column * cellSize.x + cellSize.x * pivot.x,
                    -(row * cellSize.y) - cellSize.y * (1f - pivot.y));
            }
        }
    }
}
