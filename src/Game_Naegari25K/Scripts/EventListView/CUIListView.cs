using System;
using System.Collections.Generic;
using UnityEngine;

// the rows are the child objects: row i shows item i, the rows past the count are hidden
public class CUIListView : MonoBehaviour {
    public Action<int, GameObject> OnUpdateItem;
    public Func<int> OnGetItemCount;

    private LinkedList<CListViewItem> _list = new LinkedList<CListViewItem>();

    public void Init() {
        _list.Clear();
        int count = OnGetItemCount();
        for (int i = 0; i < transform.childCount; i++) {
            GameObject row = transform.GetChild(i).gameObject;
            row.SetActive(i < count);
            if (i < count) {
                OnUpdateItem(i, row);
                _list.AddLast(new CListViewItem { m_Index = i, m_GameObject = row });
            }
        }
    }

    public LinkedList<CListViewItem> GetList() {
        return _list;
    }

    public GameObject GetItem(int index) {
        foreach (CListViewItem item in _list) {
            if (item.m_Index == index)
                return item.m_GameObject;
        }
        return null;
    }
}
