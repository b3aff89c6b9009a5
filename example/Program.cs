/*
 * The start: does the engine's part. It builds an airplane, crashes it twice through a
 * GameObjectPool and prints where the parts go.
 */
using System.Reflection;
using Framework;
using UnityEngine;

/// <summary>Builds an airplane and crashes it.</summary>
public static class Program
{
    /// <summary>
    /// Builds Airplane (with a Rigidbody) &gt; Exploder &gt; Part1..Part3 and Smoke, then fills the
    /// Exploder's private fields by reflection.
    /// </summary>
    public static GameObject Airplane(float showChance, bool followAirplaneDirection)
    {
        GameObject airplane = new GameObject("Airplane");
        airplane.AddComponent<Rigidbody>();
        Exploder exploder = Child("Exploder", airplane, 0).AddComponent<Exploder>();
        // Stays inactive until Crash turns it on.
        exploder.gameObject.SetActive(false);
        // Part ii sits at local (ii, 1, -ii), e.g. Part2 at (2, 1, -2); the pool test expects
        // these spots back after Destroy.
        for (int ii = 1; ii <= 3; ii++)
            Child("Part" + ii, exploder.gameObject, ii).AddComponent<Rigidbody>();
        // Name and value pairs; a name that matches no private instance field makes GetField give
        // null and SetValue throw.
        object[] fields = { "_explosionDirection", new Vector3(0, 5, 0), "_directionRandomness", new Vector3(2, 0, 2),
            "_rotationRandomness", new Vector3(1, 1, 1), "_showChance", showChance, "_toFollowAirplaneDirection",
            followAirplaneDirection, "_effectTransform", Child("Smoke", exploder.gameObject, 0).AddComponent<ParticleSystem>().transform };
        for (int ii = 0; ii < fields.Length; ii += 2)
            typeof(Exploder).GetField((string)fields[ii], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(exploder, fields[ii + 1]);
        return airplane;
    }

    private static GameObject Child(string name, GameObject parent, float x)
    {
        GameObject child = new GameObject(name);
        // Parent first, so the localPosition below is relative to it; the other way round, the
        // world position would be kept and the offset shifted.
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, 1, -x);
        return child;
    }

    public static Rigidbody[] Crash(GameObject airplane)
    {
        airplane.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 30);
        GameObject exploder = airplane.GetComponentsInChildren<Exploder>(true)[0].gameObject;
        // Parts are gathered while still children of the inactive Exploder; the tests expect them
        // loose afterwards, when this lookup would miss them.
        Rigidbody[] parts = exploder.GetComponentsInChildren<Rigidbody>(true);
        exploder.SetActive(true);
        return parts;
    }

    public static void Main(string[] args)
    {
        // Optional args: show chance (default 1) and follow flag (default false); text that does
        // not parse makes Parse throw.
        GameObject original = Airplane(args.Length > 0 ? float.Parse(args[0]) : 1, args.Length > 1 && bool.Parse(args[1]));
        GameObjectPool pool = new GameObjectPool();
        for (int round = 1; round <= 2; round++)
        {
            // Round 1 makes a new copy at y 100; round 2 gets that freed copy back, moved to y
            // 200.
            GameObject airplane = pool.Instantiate(original, new Vector3(0, 100 * round, 0), Quaternion.identity);
            Rigidbody[] parts = Crash(airplane);
            Print("Crash " + round, parts);
            pool.Destroy(airplane);
            Print("Returned", parts);
        }
    }

    private static void Print(string title, Rigidbody[] parts)
    {
        System.Console.WriteLine(title);
        foreach (Rigidbody part in parts)
            System.Console.WriteLine("  {0} {1} at {2}, velocity {3}{4}", part.gameObject.name, part.transform.parent ? "under the Exploder" : "loose",
                part.transform.localPosition, part.velocity, part.gameObject.activeSelf ? "" : ", hidden");
    }
}
