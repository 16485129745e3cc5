// Stand-in for LoopScrollRect: builds one cell a row from a cell prefab and sends each ScrollCellIndex(index).
// Nothing is drawn, so scrolling to a cell has nothing to move.
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : ScrollRect
    {
        public GameObject CellPrefab;

        public int totalCount;

        public void RefillCells(int offset = 0)
        {
            foreach (Transform cell in transform) Engine.DestroyNow(cell.gameObject);
            for (var i = 0; i < totalCount; i++) Instantiate(CellPrefab, transform);
            RefreshCells();
        }

        public void RefreshCells()
        {
            for (var i = 0; i < transform.childCount; i++) transform.GetChild(i).SendMessage("ScrollCellIndex", i);
        }

        public void SrollToCell(int index, float speed)
        {
        }
    }

    public class LoopHorizontalScrollRect : LoopScrollRect
    {
    }

    public class LoopVerticalScrollRect : LoopScrollRect
    {
    }
}
