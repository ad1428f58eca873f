/*
 * Keeps inactive copies of one prefab on a stack so they can be reused. Push deactivates an object
 * and stores it. Pop returns the most recently pushed object, activated by default, or null when
 * the stack is empty. Destroy removes every stored copy and can also remove the prefab itself. The
 * stack is created lazily, so InitPool does not have to be called first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetPool
{
    public string strName;
    public GameObject objPrefab;
    Stack<GameObject> objectPool;

    public AssetPool()
    {

    }

    public void InitPool()
    {
        objectPool = new Stack<GameObject>();
    }

    public bool Destroy(bool bPrefab = true)
    {
        if (objectPool == null) { return false; }
        GameObject obj;
        while (objectPool.Count > 0)
        {
            obj = objectPool.Pop();
            UnityEngine.Object.Destroy(obj, 0.0f);
        }
        if (bPrefab == true)
        {
            UnityEngine.Object.DestroyImmediate(objPrefab, true);
        }
        return true;
    }

    public GameObject Pop(bool bActive = true)
    {
        if (objectPool == null) { InitPool(); }
        if (objectPool.Count <= 0) { return null; }

        GameObject obj = objectPool.Pop();
        // A pooled object that was destroyed elsewhere compares equal to null, so it is popped,
        // dropped and reported as null.
        if (obj == null) { return null; }
        obj.SetActive(bActive);
        return obj;
    }

    public void Push(GameObject obj)
    {
        if (objectPool == null) { InitPool(); }
        obj.SetActive(false);
        objectPool.Push(obj);
    }
}
