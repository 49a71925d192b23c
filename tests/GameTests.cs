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

    // Puts the mouse on a world point, through the camera
    private static void MouseAt(Vector2 world)
    {
        Camera camera = Camera.main;
        Vector3 viewport = camera.WorldToViewportPoint(world);
        Input.mousePosition = new Vector3(viewport.x * camera.pixelWidth, viewport.y * camera.pixelHeight, 0);
    }

    [Fact]
    public void TheBossFacesTheMouse()
    {
        SpriteRenderer sprite = _boss.GetComponent<SpriteRenderer>();
        MouseAt(_boss.transform.position + new Vector3(-3, 0, 0));
        Play(1);
        Assert.True(sprite.flipX);
        MouseAt(_boss.transform.position + new Vector3(3, 0, 0));
        Play(1);
        Assert.False(sprite.flipX);
        Assert.Equal(Quaternion.identity, _boss.transform.rotation);
    }
}
