/*
 * Keeps copies for reuse: Instantiate hands back a free copy of the same original, or makes one
 * through UnityObjectManager.Default, records its original and gives its IPoolable components this
 * pool. Destroy lets each IPoolable reset against the original, hides the copy and frees it.
 * Destroy takes only objects this pool made; any other throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
/// <summary>Hands out again the GameObjects it made.</summary>
public class GameObjectPool : IUnityObjectManager
{
    /// <summary>A component that the pool puts back.</summary>
    public interface IPoolable
    {
        void PoolReset(GameObject original);
        GameObjectPool Pool { set; }
    }

    /// <summary>
    /// Maps each copy to its original; entries stay after Destroy, so reuse can match a free copy
    /// by its original.
    /// </summary>
    private readonly Dictionary<GameObject, GameObject> _originals = new Dictionary<GameObject, GameObject>();
    private readonly List<GameObject> _free = new List<GameObject>();

    public GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject obj = _free.Find(delegate(GameObject free) { return _originals[free] == original; });
        if (!obj)
        {
            obj = UnityObjectManager.Default.Instantiate(original, position, rotation);
            _originals[obj] = original;
            foreach (IPoolable poolable in obj.GetComponentsInChildren<IPoolable>(true))
                poolable.Pool = this;
            return obj;
        }
        _free.Remove(obj);
        obj.transform.position = position;
        obj.transform.localRotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public void Destroy(GameObject obj)
    {
        GameObject original = _originals[obj];
        // Inactive children are included, so hidden parts are reset too.
        foreach (IPoolable poolable in obj.GetComponentsInChildren<IPoolable>(true))
            poolable.PoolReset(original);
        obj.SetActive(false);
        _free.Add(obj);
    }
}
}
