/*
 * IUnityObjectManager names the one creation call; UnityObjectManager passes it to
 * Object.Instantiate and casts the result, and its shared Default is what GameObjectPool uses for
 * new copies.
 */
using UnityEngine;

namespace Framework
{
/// <summary>Makes GameObjects.</summary>
public interface IUnityObjectManager
{
    GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation);
}

/// <summary>Hands the call to the engine.</summary>
public class UnityObjectManager : IUnityObjectManager
{
    public static readonly IUnityObjectManager Default = new UnityObjectManager();

    public GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        return (GameObject)Object.Instantiate(original, position, rotation);
    }
}
}
