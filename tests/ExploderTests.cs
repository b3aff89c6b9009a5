/*
 * xUnit tests build an airplane with Program.Airplane, take a pool copy, run Program.Crash on it
 * and check where parts and smoke end up; xUnit makes a new instance per test, so each test has
 * its own pool.
 */
using Framework;
using UnityEngine;
using Xunit;

public class ExploderTests
{
    private readonly GameObjectPool _pool = new GameObjectPool();

    private GameObject Take(GameObject original)
    {
        return _pool.Instantiate(original, Vector3.zero, Quaternion.identity);
    }

    [Fact]
    public void CrashPushesPartsAndDropsSmoke()
    {
        GameObject airplane = Take(Program.Airplane(1, false));
        // Found before the crash, while the smoke still hangs under the airplane.
        ParticleSystem smoke = airplane.GetComponentsInChildren<ParticleSystem>(true)[0];
        foreach (Rigidbody part in Program.Crash(airplane))
        {
            Assert.Null(part.transform.parent);
            // 5 is the y of the _explosionDirection set in Program.Airplane.
            Assert.Equal(5, part.velocity.y);
        }
        Assert.Null(smoke.transform.parent);
        Assert.Equal(0.01f, smoke.transform.position.y);
        Assert.True(smoke.isPlaying);
    }

    [Fact]
    public void FollowModeGivesPartsAirplaneVelocity()
    {
        foreach (Rigidbody part in Program.Crash(Take(Program.Airplane(1, true))))
            Assert.Equal(new Vector3(0, 0, 30), part.velocity);
    }

    [Fact]
    public void ShowChanceZeroHidesPartsInPlace()
    {
        foreach (Rigidbody part in Program.Crash(Take(Program.Airplane(0, false))))
        {
            Assert.False(part.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, part.velocity);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PoolDestroyPutsPartsBack(bool follow)
    {
        GameObject original = Program.Airplane(0, follow);
        GameObject airplane = Take(original);
        Rigidbody[] parts = Program.Crash(airplane);
        _pool.Destroy(airplane);
        for (int ii = 0; ii < parts.Length; ii++)
            Assert.Equal(new Vector3(ii + 1, 1, -ii - 1), parts[ii].transform.localPosition);
        Assert.False(parts[0].transform.parent.gameObject.activeSelf);
        // Taking the same original again returns this very copy.
        Assert.Same(airplane, Take(original));
    }
}
