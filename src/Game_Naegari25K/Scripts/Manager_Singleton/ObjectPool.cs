using System;
using System.Collections.Generic;
using UnityEngine;

// the pooled objects are the children of a child named by their POOL_NAME
public class ObjectPool : SingletonMonoBehaviour<ObjectPool> {
    private Dictionary<POOL_NAME, Queue<CObject>> _pool = new Dictionary<POOL_NAME, Queue<CObject>>();

    protected override void Awake() {
        base.Awake();
        for (int i = 0; i < transform.childCount; i++) {
            Transform group = transform.GetChild(i);
            Queue<CObject> queue = new Queue<CObject>();
            for (int j = 0; j < group.childCount; j++)
                queue.Enqueue(group.GetChild(j).GetComponent<CObject>());
            _pool[(POOL_NAME)Enum.Parse(typeof(POOL_NAME), group.name)] = queue;
        }
    }

    // active and awake, for its Init to set going
    public CObject GetObject(POOL_NAME name) {
        CObject obj = _pool[name].Dequeue();
        obj.gameObject.SetActive(true);
        return obj;
    }

    public void ReturnObject(POOL_NAME name, CObject obj) {
        obj._gameobject.SetActive(false);
        obj._transform.parent = transform.FindChild(name.ToString());
        _pool[name].Enqueue(obj);
    }
}
