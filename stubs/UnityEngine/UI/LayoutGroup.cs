// Stand-in for Unity's UnityEngine.UI.LayoutGroup and GridLayoutGroup (engine not available here): a plain grid placement of the children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment { get; set; } = TextAnchor.UpperLeft;

        protected RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    /// <summary>
    /// Places its active children in cells from the top-left, row by row, once a frame (LateUpdate):
    /// each child is anchored at the top-left and sized to cellSize.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2,
        }

        private int m_ConstraintCount = 2;

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

        public Vector2 spacing { get; set; } = Vector2.zero;

        public Constraint constraint { get; set; } = Constraint.Flexible;

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = Mathf.Max(1, value); }
        }

        private void LateUpdate()
        {
            RectTransform self = rectTransform;
            if (self == null)
            {
                return;
            }
            int count = 0;
            for (int i = 0; i < self.childCount; i++)
            {
                if (self.GetChild(i).gameObject.activeSelf && self.GetChild(i) is RectTransform)
                {
                    count++;
                }
            }
            if (count == 0)
            {
                return;
            }
            int columns = Columns(self, count);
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
                    column * (cellSize.x + spacing.x) + cellSize.x * pivot.x,
                    -(row * (cellSize.y + spacing.y)) - cellSize.y * (1f - pivot.y));
            }
        }

        private int Columns(RectTransform self, int count)
        {
            if (constraint == Constraint.FixedColumnCount)
            {
                return m_ConstraintCount;
            }
            if (constraint == Constraint.FixedRowCount)
            {
                return Mathf.Max(1, (count + m_ConstraintCount - 1) / m_ConstraintCount);
            }
            float step = cellSize.x + spacing.x;
            if (step <= 0f)
            {
                return count;
            }
            return Mathf.Max(1, Mathf.FloorToInt((self.rect.width + spacing.x + 0.001f) / step));
        }
    }
}
