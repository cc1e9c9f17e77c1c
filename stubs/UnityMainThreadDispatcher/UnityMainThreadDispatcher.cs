// Stand-in for the UnityMainThreadDispatcher plug-in: queued coroutines start on the engine
// stand-in's frame loop, which is the main thread.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static UnityMainThreadDispatcher instance;
    readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null)
        {
            var go = new GameObject("UnityMainThreadDispatcher");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<UnityMainThreadDispatcher>();
        }
        return instance;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (queue) queue.Enqueue(action);
    }

    void Update()
    {
        lock (queue)
            while (queue.Count > 0) StartCoroutine(queue.Dequeue());
    }
}
