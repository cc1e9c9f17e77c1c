/*
 * A plain-class pool with the same stack and list bookkeeping. The owner must set prefab,
 * initialCapacity and transformCache and call Initialize itself. It adds Peek and a New that takes
 * a parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleObjectPool
{
    public GameObject prefab;
    public int initialCapacity;
    public Transform transformCache;
    Stack<GameObject> avaiable = new Stack<GameObject>();
    List<GameObject> used = new List<GameObject>();
    Vector3 localPos = new Vector3(0f, 0f, 0f);

    public void Initialize()
    {
        int toAdd = initialCapacity - (avaiable.Count + used.Count);
        for (int i = 0; i < toAdd; i++)
        {
            AddAvaiable(prefab);
        }        
    }

    /// <summary>
    /// Returns the next object without activating it or moving it to used, so repeated calls return
    /// the same object. It creates one if the pool is empty.
    /// </summary>
    public GameObject Peek()
    {
        if (avaiable.Count == 0)
        {
            AddAvaiable(prefab);
        }
        GameObject gobj = avaiable.Peek();

        return gobj;
    }

    public GameObject New()
    {
        if (avaiable.Count == 0)
        {
            AddAvaiable(prefab);
        }
        var gobj = avaiable.Pop();
        used.Add(gobj);
        gobj.SetActive(true);
        return gobj;
    }

    public GameObject New(Transform parent)
    {
        // After SetParent, local position is reset to zero, so the object sits at the parent's
        // origin.
        GameObject go = New();
        go.transform.SetParent(parent);
        go.transform.localPosition = localPos;
        return go;
    }

    public void Return(GameObject gobj)
    {
        gobj.SetActive(false);
        // With transformCache unset, the object goes to the scene root.
        gobj.transform.SetParent(transformCache);
        used.Remove(gobj);
        avaiable.Push(gobj);
    }

    public void Clear()
    {
        foreach (var item in avaiable)
        {
            Object.Destroy(item);            
        }
        avaiable.Clear();
        foreach (var item in used)
        {
            Object.Destroy(item);            
        }
        used.Clear();
    }

    private void AddAvaiable(GameObject prefab)
    {
        if(prefab == null)
        {
            return;
        }

        // Copies go under transformCache, or to the scene root when it is null.
        var gobj = Object.Instantiate(prefab, transformCache) as GameObject;
        gobj.name = "id" + (avaiable.Count + used.Count);
        if (gobj.activeSelf)
        {
            gobj.SetActive(false);
        }
        avaiable.Push(gobj);
    }

}
