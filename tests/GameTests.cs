/*
 * Plays the loaded scene frame by frame with simulated keys and mouse positions, then checks the
 * positions, health, score text and spawned objects that result. The constructor resets the
 * engine, loads the scene, turns the hero AI object off and runs one frame, so no hero has moved
 * before a test begins. Tests then share a few helpers: Place teleports a body beside the boss at
 * rest, Play holds keys for some frames and releases them, MouseAt turns a world point into screen
 * pixels, and HealthChange plays until a health value moves. Spawned objects are found by their
 * "(Clone)" names.
 */
using System;
using System.Linq;
using SyneDor.Character;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Each test loads the scene and plays it as a player would
public class GameTests
{
    /// <summary>
    /// _boss is looked up by its tag only after the first frame; _ai is kept so the hero AI test
    /// can switch it back on.
    /// </summary>
    private readonly GameObject _boss, _ai;

    public GameTests()
    {
        // The engine is reset before the scene loads, since the scene lives in one shared world
        // that every test would otherwise inherit.
        Engine.Reset();
        Scene.Load();
        // The heroes stand still but in the hero AI's test
        _ai = Find("AIManager");
        _ai.SetActive(false);
        Engine.Step();
        _boss = GameObject.FindGameObjectWithTag("RaidBoss");
    }

    /// <summary>
    /// First throws when no object has the name, so Find also asserts existence; Count returns 0
    /// instead, which tests use to check that something was destroyed or never made.
    /// </summary>
    private static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
    private static int Count(string name) => Engine.Objects.Count(o => o.name == name);
    private static AttackDataManagerScript Attacks => Find("AttackDataManager").GetComponent<AttackDataManagerScript>();
    /// <summary>
    /// The score is read as the displayed string, so tests compare against text such as "40".
    /// </summary>
    private static string Score => Find("ScoreText").GetComponent<Text>().text;

    private static void AssertNear(Vector2 expected, Vector2 actual)
    {
        // Allows 0.01 units of distance to absorb float drift from the physics step.
        Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");
    }

    // Moves a character's body beside the boss, at rest
    private CharacterInteractionScript Place(string name, Vector2 offset)
    {
        Rigidbody2D body = Find(name).GetComponent<Rigidbody2D>();
        body.position = (Vector2)_boss.transform.position + offset;
        // Zeroing velocity drops motion carried over, but gravity and forces still add velocity
        // again from the next frame unless the body's gravityScale is 0.
        body.velocity = Vector2.zero;
        return body.GetComponent<CharacterInteractionScript>();
    }

    // Plays until the character's health changes, and gives the change
    private static float HealthChange(CharacterInteractionScript character, int frames = 200)
    {
        float before = character.Health;
        // Stops at the first frame where health differs, or after frames frames; if nothing
        // happened it returns 0, and a drop from 100 to 90 returns -10.
        for (int i = 0; i < frames && character.Health == before; i++)
        {
            Play(1);
        }
        return character.Health - before;
    }

    // A key lays a rune, the boss steps on it, and its first minion comes
    private GameObject Summon(KeyCode key, string rune, string minion)
    {
        Play(1, key);
        // Moving the boss onto the rune, then letting 30 frames pass, gives the first minion time
        // to appear before Find, which would throw otherwise.
        _boss.GetComponent<Rigidbody2D>().position = Find(rune).transform.position;
        Play(30);
        return Find(minion);
    }

    private static void Play(int frames, params KeyCode[] keys)
    {
        // Keys stay held for every frame of this call and are all cleared afterwards, so Play(1,
        // key) is a one-frame press and no key carries into the next call.
        Input.held.UnionWith(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
        Input.held.Clear();
    }

    // Puts the mouse on a world point, through the camera
    private static void MouseAt(Vector2 world)
    {
        Camera camera = Camera.main;
        Vector3 viewport = camera.WorldToViewportPoint(world);
        // Viewport coordinates run 0 to 1 across the screen, so scaling by the pixel size gives
        // the mouse position; viewport (0.5, 0.5) on an 800 by 600 camera becomes (400, 300).
        Input.mousePosition = new Vector3(viewport.x * camera.pixelWidth, viewport.y * camera.pixelHeight, 0);
    }

    [Fact]
    public void HoldingDMovesTheBossRightWithinItsMaxSpeed()
    {
        float start = _boss.transform.position.x;
        Play(10, KeyCode.D);
        Assert.True(_boss.transform.position.x > start + 0.5f);
        float speed = _boss.GetComponent<Rigidbody2D>().velocity.magnitude;
        // The upper bound adds 1e-4 so float rounding at exactly MaxSpeed still passes.
        Assert.InRange(speed, 1, _boss.GetComponent<CharacterInteractionScript>().MaxSpeed + 1e-4f);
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
        // Facing is done by flipping the sprite, so the rotation must stay identity.
        Assert.Equal(Quaternion.identity, _boss.transform.rotation);
    }

    [Fact]
    public void AClickCastsAFireBarrageThatHurtsAHeroInItsWayAndNoneAgainWithinTheTimeout()
    {
        CharacterInteractionScript warrior = Place("Warrior", new Vector2(0, -2));
        float damage = Attacks.GetAttackDamage(AttackTypes.RaidBossFireBarrage);
        // The fireballs still flying and those spent on the warrior below the boss
        int Cast() => Count("RaidBossFireBarrage(Clone)") + (int)((100 - warrior.Health) / damage);
        Play(1, KeyCode.Mouse0);
        Assert.Equal(1, Cast());
        Play(30);
        // After 30 frames the one click has produced 25 fireballs in total.
        Assert.Equal(25, Cast());
        Assert.True(warrior.Health < 100);
        // This second click comes within the fire barrage timeout of the first, so the total must
        // not grow.
        Play(1, KeyCode.Mouse0);
        Play(5);
        Assert.Equal(25, Cast());
    }

    [Fact]
    public void AHeroTouchingTheSwordArmLosesTheSwordsDamageWhileTheArmFades()
    {
        // Aiming right puts the sword arm on the right, where the archer is then placed at x 1.5.
        MouseAt(_boss.transform.position + new Vector3(3, 0, 0));
        Play(1);
        SpriteRenderer arm = Find("SwordArm").GetComponent<SpriteRenderer>();
        Assert.Equal(1, arm.color.a);
        CharacterInteractionScript archer = Place("Archer", new Vector2(1.5f, 0));
        Play(1);
        Assert.Equal(100 - Attacks.GetAttackDamage(AttackTypes.RaidBossSword), archer.Health);
        // The arm turns to 0.4 alpha on a hit and must return to 1 once the timeout passes.
        Assert.Equal(0.4f, arm.color.a);
        // Timeout divided by the frame step, plus one to cover truncation; a timeout of 1 with a
        // 0.02 step gives 51 frames.
        Play((int)(Attacks.GetAttackTimeout(AttackTypes.RaidBossSword) / Engine.FixedDeltaTime) + 1);
        Assert.Equal(1, arm.color.a);
    }

    [Fact]
    public void TheSwordArmAimsAtTheMouseUntilARightClickHandsTheAimToTheOffArm()
    {
        Transform sword = Find("SwordArm").transform, off = Find("OffArm").transform;
        MouseAt(_boss.transform.position + new Vector3(0, 3, 0));
        Play(1);
        // With the mouse straight above, the sword arm sits one unit up in local space and its z
        // rotation reads 180 degrees.
        AssertNear(new Vector2(0, 1), sword.localPosition);
        Assert.Equal(180, sword.rotation.eulerAngles.z, 0.01);
        Play(1, KeyCode.Mouse1);
        MouseAt(_boss.transform.position + new Vector3(-3, 0, 0));
        Play(1);
        // After the right click the off arm follows the mouse to the left while the sword arm
        // keeps its last spot.
        AssertNear(new Vector2(-1, 0), off.localPosition);
        AssertNear(new Vector2(0, 1), sword.localPosition);
    }

    [Fact]
    public void PShowsTheMenuAndStopsTimeUntilPressedAgain()
    {
        // A fireball is cast first so there is something in flight to check for freezing.
        Play(1, KeyCode.Mouse0);
        Play(1, KeyCode.P);
        Assert.Equal(1, Count("Menu"));
        Assert.False(Cursor.visible);
        Transform fireball = Find("RaidBossFireBarrage(Clone)").transform;
        Vector3 boss = _boss.transform.position, flying = fireball.position;
        // W held for 10 paused frames must move neither the boss nor the fireball.
        Play(10, KeyCode.W);
        Assert.Equal(boss, _boss.transform.position);
        Assert.Equal(flying, fireball.position);
        Play(1, KeyCode.P);
        Assert.Equal(0, Count("Menu"));
        Assert.True(Cursor.visible);
        Play(5, KeyCode.W);
        // Unpaused, the same key moves the boss up and the fireball flies on.
        Assert.True(_boss.transform.position.y > boss.y);
        Assert.NotEqual(flying, fireball.position);
    }

    [Fact]
    public void KeysOneToFiveLayRunesAndTilesAndAnEnteredRuneSpawnsItsMinionsThenStops()
    {
        Vector3 input = Find("InputManager").transform.position;
        string[] laid = { "CrawlerRune(Clone)", "SpiritRune(Clone)", "SpitterRune(Clone)", "TarTile(Clone)", "LavaTile(Clone)" };
        for (int i = 0; i < laid.Length; i++)
        {
            // Relies on Alpha1 to Alpha5 being consecutive enum values; the extra frame lets the
            // laid object appear before Find.
            Play(1, KeyCode.Alpha1 + i);
            Play(1);
            Vector3 offset = Find(laid[i]).transform.position - input;
            Assert.InRange(offset.x, 0, 1);
            // Each rune or tile lands within one unit above and to the right of the InputManager's
            // position.
            Assert.InRange(offset.y, 0, 1);
        }
        GameObject rune = Find("CrawlerRune(Clone)");
        _boss.GetComponent<Rigidbody2D>().position = rune.transform.position;
        Play(30);
        // One crawler after 30 frames, three after 150 more, and then the rune's SpawnerScript is
        // gone so spawning stops.
        Assert.Equal(1, Count("Crawler(Clone)"));
        Play(150);
        Assert.Equal(3, Count("Crawler(Clone)"));
        Assert.Null(rune.GetComponent<SpawnerScript>());
    }

    [Fact]
    public void MinionsHitTheHeroesThatEnterTheirReachAndTheSpitterCastsABoulder()
    {
        GameObject crawler = Summon(KeyCode.Alpha1, "CrawlerRune(Clone)", "Crawler(Clone)");
        // Using the crawler's offset from the boss places the warrior right on the crawler.
        CharacterInteractionScript warrior = Place("Warrior", (Vector2)(crawler.transform.position - _boss.transform.position));
        Play(1);
        Assert.Equal(100 - Attacks.GetAttackDamage(AttackTypes.CrawlerHit), warrior.Health);
        // The warrior is sent far off so it plays no part in the spitter half.
        Place("Warrior", new Vector2(-50, -50));

        GameObject spitter = Summon(KeyCode.Alpha3, "SpitterRune(Clone)", "Spitter(Clone)");
        Place("Archer", (Vector2)(spitter.transform.position - _boss.transform.position));
        Play(1);
        // An archer on the spitter makes it cast exactly one boulder object.
        Assert.Equal(1, Count("SpitterSkag(Clone)"));
    }

    [Fact]
    public void HeroesCloseInAndEachOfTheirAttacksHurtsTheBossTheWizardHealsAndTheDeadStop()
    {
        _ai.SetActive(true);
        string[] heroes = { "Warrior", "Wizard", "Archer" };
        float[] distances = heroes.Select(h => (Find(h).transform.position - _boss.transform.position).magnitude).ToArray();
        Play(10);
        for (int i = 0; i < heroes.Length; i++)
        {
            // Each hero must end at least 0.3 units closer after 10 frames of AI.
            Assert.True((Find(heroes[i]).transform.position - _boss.transform.position).magnitude < distances[i] - 0.3f, heroes[i]);
        }

        // One hero at a time beside the boss, the others far off; the sword arm aims away
        MouseAt(_boss.transform.position + new Vector3(3, 0, 0));
        CharacterInteractionScript boss = _boss.GetComponent<CharacterInteractionScript>();
        foreach ((string hero, AttackTypes attack) in new[] { ("Warrior", AttackTypes.WarriorSwing), ("Wizard", AttackTypes.WizardFireBall), ("Archer", AttackTypes.ArrowToTheKnee) })
        {
            foreach (string other in heroes)
            {
                Place(other, new Vector2(-50, -50));
            }
            Place(hero, new Vector2(-1, 0));
            // Each hero alone beside the boss must make the boss's next health change equal minus
            // that hero's attack damage.
            Assert.Equal(-Attacks.GetAttackDamage(attack), HealthChange(boss));
        }

        Place("Wizard", new Vector2(-50, -50));
        // The archer sits 0.4 units above the far-off wizard; after 50 damage its health must
        // rise, which here shows the wizard's healing.
        CharacterInteractionScript archer = Place("Archer", new Vector2(-50, -49.6f));
        archer.TakeDamage(50);
        Assert.True(HealthChange(archer) > 0);

        // Once its body has come to rest, a dead hero no longer moves
        CharacterInteractionScript warrior = Place("Warrior", new Vector2(-5, 0));
        warrior.TakeDamage(1000);
        // After 260 frames the body must be at rest: ten more frames leave its position unchanged.
        Play(260);
        Vector3 body = warrior.transform.position;
        Play(10);
        Assert.Equal(body, warrior.transform.position);
    }

    [Fact]
    public void DamageRules()
    {
        CharacterInteractionScript archer = Find("Archer").GetComponent<CharacterInteractionScript>();
        archer.TakeDamage(-30);
        // Negative damage heals but caps at 100, so -30 at full health stays 100.
        Assert.Equal(100, archer.Health);
        archer.TakeDamage(40);
        // The score tracks damage dealt: 40 damage shows 40, and healing 10 lowers it to 30.
        Assert.Equal("40", Score);
        archer.TakeDamage(-10);
        Assert.Equal(70, archer.Health);
        Assert.Equal("30", Score);

        // Death: the colliders go off, the body falls, and five seconds later it stops
        archer.TakeDamage(500);
        // At 70 health, 500 damage adds only the 70 remaining to the score, 30 + 70 = 100, while
        // health drops to -430.
        Assert.Equal("100", Score);
        Assert.False(archer.IsAlive);
        Assert.All(archer.GetComponents<Collider2D>(), c => Assert.False(c.enabled));
        float y = archer.transform.position.y;
        Play(10);
        Assert.True(archer.transform.position.y < y - 1);
        Play(250);
        archer.TakeDamage(10);
        // Once dead, further damage leaves health at -430.
        Assert.Equal(-430, archer.Health);
        Vector3 rest = archer.transform.position;
        Play(5);
        Assert.Equal(rest, archer.transform.position);
        archer.PerformAttack(new Vector2(1, 0), AttackTypes.ArrowToTheKnee);
        // A dead hero's attack spawns no projectile.
        Assert.Equal(0, Count("ArrowToTheKnee(Clone)"));

        var boss = _boss.GetComponent<CharacterInteractionScript>();
        // The boss may not use a hero's attack type.
        Assert.Throws<ArgumentException>(() => boss.PerformAttack(new Vector2(1, 0), AttackTypes.WarriorSwing));
    }

    [Fact]
    public void HealthBarsFollowTheirCharactersAndShowTheirHealth()
    {
        // The bar over a hero, at its offset
        Transform BarOver(Vector2 hero) => Engine.Objects.Single(o => o.name == "HeroHealthBar(Clone)"
            && ((Vector2)o.transform.position - hero - new Vector2(0, 0.8f)).magnitude < 0.01f).transform;
        CharacterInteractionScript wizard = Place("Wizard", new Vector2(3, 2));
        wizard.TakeDamage(25);
        Play(1);
        Transform bar = BarOver(wizard.transform.position);
        // 25 damage from 100 scales the bar to 0.75; the later 500 damage leaves it at 0, not
        // negative.
        Assert.Equal(0.75f, bar.localScale.x);
        wizard.TakeDamage(500);
        Play(1);
        Assert.Equal(0, bar.localScale.x);

        var manager = Find("HealthBarManager").GetComponent<HealthBarManagerScript>();
        GameObject recruit = Object.Instantiate(Find("Archer"), new Vector3(1, 1, 0), Quaternion.identity);
        // A cloned archer registered after load gets its own bar, full at scale 1.
        manager.TrackNewCharacter(recruit);
        recruit.GetComponent<Rigidbody2D>().position = new Vector2(2, 2);
        Play(1);
        Assert.Equal(1, BarOver(new Vector2(2, 2)).localScale.x);
        GameObject crawler = Summon(KeyCode.Alpha1, "CrawlerRune(Clone)", "Crawler(Clone)");
        // A minion cannot be tracked and makes the manager throw.
        Assert.Throws<ArgumentException>(() => manager.TrackNewCharacter(crawler));
    }

    [Fact]
    public void TheCameraMovesTowardTheBossAndFollowsANewTarget()
    {
        Transform camera = Camera.main.transform;
        Vector2 start = camera.position;
        Place("RaidBoss", new Vector2(4, 0));
        Play(1);
        // One frame after the boss moves 4 units right, the camera is strictly between its start
        // and the boss.
        Assert.InRange(camera.position.x, start.x + 0.01f, start.x + 3.99f);
        Play(100);
        AssertNear(_boss.transform.position, camera.position);
        // The camera keeps z at -10 while following.
        Assert.Equal(-10, camera.position.z);

        CameraFollowScript.AssignNewTarget(Find("Warrior"));
        Play(100);
        AssertNear(Find("Warrior").transform.position, camera.position);
    }

    [Fact]
    public void AttacksMakeSoundsThatLastTheirClipAndTheManagerPlaysAndStaysAlone()
    {
        Play(1, KeyCode.Mouse0);
        GameObject fire = Find("FireSound(Clone)");
        // Frames for the clip's length, plus two for truncation and the destroying frame; == null
        // then reports the object as destroyed.
        Play((int)(fire.GetComponent<AudioSource>().clip.length / Engine.FixedDeltaTime) + 2);
        Assert.True(fire == null);

        var sounds = Find("SoundManager").GetComponent<SoundManager>();
        sounds.PlayTalkSound();
        Assert.Equal(1, Engine.Objects.Count(o => o.name.StartsWith("Talk")));
        // A 100-sample clip at 1000 Hz, a tenth of a second long.
        AudioClip clip = AudioClip.Create("Roar", 100, 1, 1000, false);
        sounds.PlaySingle(clip);
        sounds.PlayMusic(clip);
        Assert.True(sounds.efxSource.clip == clip && sounds.efxSource.isPlaying);
        Assert.True(sounds.musicSource.clip == clip && sounds.musicSource.isPlaying);

        var second = new GameObject("SecondSoundManager").AddComponent<SoundManager>();
        Play(1);
        // The second SoundManager destroys itself within a frame and the first stays the instance.
        Assert.True(second == null);
        Assert.Same(sounds, SoundManager.instance);
    }

    [Fact]
    public void TheMapHasTheRoomTheDoorInTheBottomWallAndTheHallway()
    {
        DrawMap map = Find("Map").GetComponent<DrawMap>();
        var pieces = Engine.Objects.Where(o => o.transform.parent == map.transform).ToList();
        int Pieces(string name) => pieces.Count(o => o.name == name + "(Clone)");
        // Tiles cover the room plus the hallway, and only hallway tiles lie below y 0.
        Assert.Equal(map.width * map.height + map.hallwayWidth * map.hallwayHeight, Pieces("Tile"));
        Assert.Equal(map.hallwayWidth * map.hallwayHeight, pieces.Count(o => o.name == "Tile(Clone)" && o.transform.position.y < 0));
        // With height 8 and hallwayWidth 2 the count is 14 horizontal walls; the door gap takes
        // hallwayWidth pieces as HorizontalWallDoor at y 0.5.
        Assert.Equal(2 * map.height - map.hallwayWidth, Pieces("HorizontalWall"));
        Assert.Equal(map.width - 1 + map.hallwayHeight, Pieces("VerticalWallLeft"));
        Assert.Equal(map.width - 1 + map.hallwayHeight, Pieces("VerticalWallRight"));
        Assert.Equal(map.hallwayWidth, Pieces("HorizontalWallDoor"));
        Assert.All(pieces.Where(o => o.name == "HorizontalWallDoor(Clone)"), o => Assert.Equal(0.5f, o.transform.position.y));
    }

    [Fact]
    public void TheRotationObjectTurnsTowardItsTargetAndDistanceSitsUnderTheMouse()
    {
        MouseAt(new Vector2(2, 3));
        Play(1);
        // Compared through ToString, so the check holds only to the precision the string shows.
        Assert.Equal(new Vector3(2, 3, 0).ToString(), Find("Distance").transform.position.ToString());

        Transform pointer = Find("rotation").transform;
        // The pointer's local up axis must point from the pointer to the boss.
        AssertNear(((Vector2)(_boss.transform.position - pointer.position)).normalized, pointer.rotation * new Vector3(0, 1, 0));
        // Puts the boss 3 units straight above the pointer, so up must become (0, 1).
        Place("RaidBoss", (Vector2)(pointer.position - _boss.transform.position) + new Vector2(0, 3));
        Play(1);
        AssertNear(new Vector2(0, 1), pointer.rotation * new Vector3(0, 1, 0));
    }

    [Fact]
    public void TheAttackDataManagerGivesBackAConfiguredAttackAndRefusesNone()
    {
        AttackDataManagerScript attacks = Attacks;
        Assert.Equal(4, attacks.GetAttackRange(AttackTypes.WizardFireBall));
        Assert.Equal(10, attacks.GetAttackDamage(AttackTypes.WizardFireBall));
        Assert.Equal(1.5f, attacks.GetAttackTimeout(AttackTypes.WizardFireBall));
        Assert.Equal("WizardFireBall", attacks.GetAttackPrefab(AttackTypes.WizardFireBall).name);
        foreach (Action get in new Action[] { () => attacks.GetAttackRange(AttackTypes.None), () => attacks.GetAttackDamage(AttackTypes.None),
            () => attacks.GetAttackTimeout(AttackTypes.None), () => attacks.GetAttackPrefab(AttackTypes.None) })
        {
            // Each lookup for None throws an ArgumentException whose message names None.
            Assert.Contains("None", Assert.Throws<ArgumentException>(get).Message);
        }
    }
}
