using System.Linq;
using UnityEngine;
using Xunit;

// Each test loads the scene and plays it as a player would
public class GameTests
{
    private readonly GameObject _boss;

    public GameTests()
    {
        Engine.Reset();
        Scene.Load();
        Engine.Step();
        _boss = GameObject.FindGameObjectWithTag("RaidBoss");
    }

    private static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    private static void Play(int frames, params KeyCode[] keys)
    {
        Input.held.UnionWith(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
        Input.held.Clear();
    }

    [Fact]
    public void HoldingDMovesTheBossRightWithinItsMaxSpeed()
    {
        float start = _boss.transform.position.x;
        Play(10, KeyCode.D);
        Assert.True(_boss.transform.position.x > start + 0.5f);
        float speed = _boss.GetComponent<Rigidbody2D>().velocity.magnitude;
        Assert.InRange(speed, 1, _boss.GetComponent<CharacterInteractionScript>().MaxSpeed + 1e-4f);
    }
}
