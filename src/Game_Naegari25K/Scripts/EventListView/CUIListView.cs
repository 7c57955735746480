using System;
using System.Collections.Generic;
using UnityEngine;

// the rows are the child objects, a window onto the list: Init fills row i with item i and hides the rows past
// the count; as the scroll view's panel moves, the rows move with the items under them and are refilled
public class CUIListView : MonoBehaviour {
    public Action<int, GameObject> OnUpdateItem;
    public Func<int> OnGetItemCount;

    private LinkedList<CListViewItem> _list = new LinkedList<CListViewItem>();
    private float _top;
    private float _height;   // the rows' spacing as laid out
    private int _first;
    private UIPanel _panel;  // the scroll view's, if the list is in one

    void Awake() {
        _panel = transform.parent.GetComponent<UIPanel>();
        if (transform.childCount < 2)
            return;
        _top = transform.GetChild(0).localPosition.y;
        _height = _top - transform.GetChild(1).localPosition.y;
    }

    public void Init() {
        _list.Clear();
        int count = OnGetItemCount();
        for (int i = 0; i < transform.childCount; i++) {
            GameObject row = transform.GetChild(i).gameObject;
            row.SetActive(i < count);
            if (i < count)
                _list.AddLast(new CListViewItem { m_GameObject = row });
        }
        _first = -1;
        Update();
    }

    // the first item in view: the panel's scroll over the rows' spacing
    void Update() {
        int first = _panel == null || _height <= 0f ? 0 : Math.Max(0, Math.Min((int)Math.Floor(-_panel.clipOffset.y / _height), OnGetItemCount() - transform.childCount));
        if (first == _first)
            return;
        _first = first;
        int i = 0;
        foreach (CListViewItem item in _list) {
            item.m_Index = first + i++;
            Vector3 pos = item.m_GameObject.transform.localPosition;
            item.m_GameObject.transform.localPosition = new Vector3(pos.x, _top - item.m_Index * _height, pos.z);
            OnUpdateItem(item.m_Index, item.m_GameObject);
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
