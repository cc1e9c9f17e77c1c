/*
 * A component pool of inactive prefab copies kept as children of this object. New pops a copy or
 * creates one, activates it and tracks it in used. Return deactivates the copy, moves it back
 * under the pool and pushes it onto the stack. Awake fills the pool up to initialCapacity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolSimple : MonoBehaviour
{
    public GameObject prefab;
    public int initialCapacity;
    Transform _transform;
    Stack<GameObject> avaiable = new Stack<GameObject>();
    List<GameObject> used = new List<GameObject>();

    void Awake()
    {
        Initialize();
    }

    Transform transformCache
    {
        get
        {
            if (_transform == null)
            {
                _transform = this.transform;
            }
            return _transform;
        }
    }

    public void Initialize()
    {
        // Counts existing objects, so a repeat call only tops up: capacity 5 with 2 existing adds
        // 3. A negative result adds nothing.
        int toAdd = initialCapacity - (avaiable.Count + used.Count);
        for (int i = 0; i < toAdd; i++)
        {
            AddAvaiable(prefab);
        }
    }

    public GameObject New()
    {
        if (avaiable.Count == 0)
        {
            // prefab must be set before New runs on an empty pool, because Pop needs an element.
            AddAvaiable(prefab);
        }
        var gobj = avaiable.Pop();
        used.Add(gobj);
        gobj.SetActive(true);
        return gobj;
    }

    public void Return(GameObject gobj)
    {
        gobj.SetActive(false);
        // Reparenting brings back objects that callers moved elsewhere.
        gobj.transform.SetParent(transformCache);
        used.Remove(gobj);
        avaiable.Push(gobj);
    }

    /// <summary>
    /// Destroys objects still held by callers as well.
    /// </summary>
    public void Clear()
    {
        foreach (var item in avaiable)
        {
            Destroy(item);
        }
        avaiable.Clear();

        foreach (var item in used)
        {
            Destroy(item);
        }
        used.Clear();
    }

    void AddAvaiable(GameObject prefab)
    {
        if(prefab == null)
        {
            return;
        }

        var gobj = GameObject.Instantiate(prefab, transformCache) as GameObject;
        // Names follow the pool size at creation: "id0", "id1" and so on.
        gobj.name = "id" + (avaiable.Count + used.Count);
        if (gobj.activeSelf)
        {
            gobj.SetActive(false);
        }
        avaiable.Push(gobj);
    }
}
