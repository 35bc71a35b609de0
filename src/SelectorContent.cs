/*
 * Runs a vertical wheel-style picker in which each child of this object is a Text row, and the row
 * at a fixed middle sibling slot counts as the selection. Dragging does not scroll the content:
 * once the pointer has moved at least one row height vertically, the first child moves to the end
 * or the last child moves to the front, which cycles the rows past the slot, and the colors are
 * repainted. Awake fills dataList from the row texts. Lookups between rows and list entries match
 * by text, so duplicate texts resolve to the first match. SetRowData updates both the list and a
 * row, while AddRowData, RemoveRowData and ClearData change only the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectorContent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int itemHeight;
    public int itemWidth;
    public Color chooseColor;
    public Color defaultColor;
    public int maxDataNum;
    public int minDataNum;
    public List<string> dataList;
    private RectTransform contentRect;
    private Vector3 oldDragPos;
    private Vector3 newDragPos;
    /// <summary>
    /// Sibling slot of the highlighted row, which stays fixed while the children rotate through it.
    /// </summary>
    private int defaultIndex;
    private int chooseItemIndex;

	//是否可拖拽
	public bool CanBeDrag = true;

	private void Awake()
    {
        dataList = new List<string>();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            dataList.Add(this.transform.GetChild(i).GetComponent<Text>().text);
        }

        contentRect = this.GetComponent<RectTransform>();

        // With 4 children the slot is 1 (the upper of the two middle rows), and with 5 children it
        // is 2.
        if (this.transform.childCount % 2 == 0)
        {
            defaultIndex = (this.transform.childCount / 2) - 1;
        }
        else
        {
            defaultIndex = (this.transform.childCount - 1) / 2;
        }

        // With no children the slot works out to 0, so at least one Text child is needed here.
        contentRect.GetChild(defaultIndex).GetComponent<Text>().color = chooseColor;

        // Sized so that each row gets itemHeight; at this point dataList.Count equals the child
        // count.
        contentRect.sizeDelta = new Vector2(itemWidth, itemHeight * dataList.Count);
    }

    #region 拖动事件
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Baseline for measuring vertical drag distance; it is recorded even when CanBeDrag is
        // false.
        oldDragPos = eventData.position; //获取默认拖动开始坐标
    }

    public void OnDrag(PointerEventData eventData)
    {
		if(CanBeDrag)
			SetDraggedPosition(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
    {
		if(CanBeDrag)
			SetDraggedPosition(eventData);
	}
    #endregion

    /// <summary>
    /// Rotates the children until the row whose text equals dataList[index] sits in the middle
    /// slot. For example, with 5 rows (slot 2) and the match at sibling 4, the first child is moved
    /// to the end twice.
    /// </summary>
    public void SetChooseItemIndexFromDataList(int index)
    {
        chooseItemIndex = index;

        //如果当前dataList的index不等于默认选中的字符串
        if (dataList[chooseItemIndex] != contentRect.GetChild(defaultIndex).GetComponent<Text>().text)
        {
            int currentIndex = 0;
            //遍历content，获取到等于chooseItemIndex的下标
            for (int i = 0; i < contentRect.childCount; i++)
            {
                if (dataList[chooseItemIndex] == contentRect.GetChild(i).GetComponent<Text>().text)
                {
                    currentIndex = i;
                    break;
                }             
            }

            // Each move of the first child to the end shifts every row up one slot.
            if (currentIndex > defaultIndex)
            {
                for(int i = 0; i < (currentIndex - defaultIndex); i++)
                {
                    contentRect.GetChild(0).SetSiblingIndex(contentRect.childCount - 1);
                }
            }
            else if (currentIndex < defaultIndex)
            {
                for (int i = 0; i < (defaultIndex - currentIndex); i++)
                {
                    // Rotating the last child to the front moves every row down one slot.
                    contentRect.GetChild(contentRect.childCount - 1).SetSiblingIndex(0);
                }
            }
            // Colors are repainted only when a rotation took place.
            ResetChooseItemColor();
        }
    }

    //设置选项字体颜色
    public void ResetChooseItemColor()
    {
        // Every row is reset first because after a rotation a different row occupies the slot.
        for (int i = 0; i < contentRect.childCount; i++)
        {
            contentRect.GetChild(i).GetComponent<Text>().color = defaultColor;
        }
        contentRect.GetChild(defaultIndex).GetComponent<Text>().color = chooseColor;
    }   

    void SetDraggedPosition(PointerEventData eventData)
    {
        newDragPos = eventData.position;
       
        // Each event shifts at most one row. With itemHeight 40, a 100-unit upward jump in one
        // event moves one row, and the baseline then takes the new y, so the other 60 units are
        // dropped.
        if (Mathf.Abs(newDragPos.y - oldDragPos.y) >= itemHeight)
        {
            //向上拖动，把第一个子节点移到末尾
            if (newDragPos.y > oldDragPos.y)
            {
                ChangeChildSort(true);            
            }
            //向下拖动，把最后一个子节点移到开头
            else
            {
                ChangeChildSort(false);          
            }

            // Only y is tracked; x plays no part in the distance test.
            oldDragPos = new Vector2(oldDragPos.x, newDragPos.y);
           
        }
     
    }

    /// <summary>
    /// 改变子节点兄弟顺序
    /// </summary>
    /// <param name="isIncreaseOrDecrease">true 兄弟顺序减1，false 兄弟顺序加1</param>
    void ChangeChildSort(bool isIncreaseOrDecrease)
    {
        // true moves the rows up by one slot, and false moves them down by one slot.
        if (isIncreaseOrDecrease)
        {
            contentRect.GetChild(0).SetSiblingIndex(contentRect.childCount - 1);
        }
        else
        {
            contentRect.GetChild(contentRect.childCount - 1).SetSiblingIndex(0);
        }
        ResetChooseItemColor();
    }

	/// <summary>
	/// 获取当前中间选项Text的value
	/// </summary>
	public string GetChooseText()
    {
        // Returns null when the middle row's text is not in dataList, which can happen after the
        // list is edited without changing the rows.
        string chooseStr = contentRect.GetChild(defaultIndex).GetComponent<Text>().text;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (chooseStr == dataList[i])
            {
                return dataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取当前中间选项Text的对应下标  
    /// </summary>
    public int GetChooseIndex()
    {
        // Returns the first matching list index, or -1 when the middle row's text is not in the
        // list.
        string chooseStr = contentRect.GetChild(defaultIndex).GetComponent<Text>().text;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (chooseStr == dataList[i])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 按行添加，末尾添加数据
    /// </summary>
    public void AddRowData(string data)
    {
        // No row child is created for the added entry.
        if (dataList != null)
        {
            dataList.Add(data);
        }else{
            dataList = new List<string>();
            dataList.Add(data);
        }
    }

    /// <summary>
    /// 按行删除数据
    /// </summary>
    public void RemoveRowData(int index)
    {
        if (dataList != null && index >= 0 && index < dataList.Count)
            dataList.RemoveAt(index);
    }

    /// <summary>
    /// 从数组中设置数据到UI对应选项上
    /// </summary>
    /// <param name="data">新数据</param>
    /// <param name="index">数据下标</param>
    public void SetRowData(string data, int index)
    {
        // An out-of-range index is ignored without error.
        if (dataList != null && index >= 0 && index < dataList.Count)
        {
            string oldStr = dataList[index];
            dataList[index] = data;
            for (int i = 0; i < contentRect.childCount; i++)
            {
                string str = contentRect.GetChild(i).GetComponent<Text>().text;
                // Only the first row holding the old text is changed, and its GameObject name is
                // updated to match.
                if (oldStr == str)
                {
                    contentRect.GetChild(i).GetComponent<Text>().text = data;
                    contentRect.GetChild(i).name = data;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void ClearData()
    {
        if (dataList != null)
        {
            dataList.Clear();
        }
    }

    /// <summary>
    /// Counts list entries, which can differ from the number of rows after AddRowData,
    /// RemoveRowData or ClearData.
    /// </summary>
    public int GetRowCount()
    {
        return dataList.Count;
    }
}
