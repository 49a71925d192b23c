/*
 * Builds every object the game starts with, in one call before the first frame. It sets the layer
 * collision rules, then makes the camera, the boss with its arms, three heroes, attack data with
 * projectile prefabs, the managers that scripts find by tag, the pause menu, the input manager
 * with its rune prefabs, the map and two helper objects. Inspector fields are filled by name
 * through Set, which reflects on private fields too. Objects passed to Engine.Prefab leave the
 * scene and serve only as templates for Instantiate; everything else stays live and wakes on the
 * first Engine.Step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SyneDor.Character;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the Unity editor would have saved it: the objects that the scripts
/// look up by tag, with their inspector fields set. The first frame wakes them.
/// </summary>
public static class Scene
{
    public static void Load()
    {
        // Projectiles don't hit the side that cast them, nor each other
        string[] projectiles = { "BossProjectile", "HeroProjectile", "Healing" };
        // Nine calls, every ordered pair including each layer with itself, so projectiles of one
        // layer also pass through each other.
        foreach (string a in projectiles)
        {
            foreach (string b in projectiles)
            {
                Ignore(a, b);
            }
        }
        // Minions from the runes are also put on the RaidBoss layer, so they and the boss pass
        // through each other.
        Ignore("RaidBoss", "RaidBoss");
        Ignore("BossProjectile", "RaidBoss");
        Ignore("HeroProjectile", "Hero");
        // Healing is kept off the boss side only; it still meets the Hero layer.
        Ignore("Healing", "RaidBoss");

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // The camera starts over the boss at (5, 5), ten units back along z, so the stub camera's
        // viewport is centred on the boss.
        camera.transform.position = new Vector3(5, 5, -10);
        camera.AddComponent<Camera>();
        Add<CameraFollowScript>(camera, "dampTime", 0.15f);

        // The boss's tag is also the input manager's _playerTag further down. Its two attacks must
        // each have a row in the table below.
        GameObject boss = Character("RaidBoss", "RaidBoss", "RaidBoss", new Vector2(5, 5), CharacterTypes.RaidBoss, 500,
            AttackTypes.RaidBossFireBarrage, AttackTypes.RaidBossSword);
        // The sword arm is a trigger child of radius 0.4 that attacks with RaidBossSword in the
        // boss's name through _mainCharacterObject; the off arm carries only a sprite.
        GameObject swordArm = Part("SwordArm", boss, 0.4f);
        Add<SwordTriggerScript>(swordArm, "_mainCharacterObject", boss, "_attackType", AttackTypes.RaidBossSword);
        GameObject offArm = Child("OffArm", boss);
        Add<ArmFollowScript>(boss, "_armDistance", 1f, "_swordArm", swordArm, "_offArm", offArm);

        Character("Warrior", "Hero", "Hero", new Vector2(4, -1), CharacterTypes.Hero, 100, AttackTypes.WarriorSwing);
        Character("Wizard", "Hero", "Hero", new Vector2(5, -1.5f), CharacterTypes.Hero, 100, AttackTypes.WizardFireBall, AttackTypes.WizardHealingBolt);
        Character("Archer", "Hero", "Hero", new Vector2(6, -1), CharacterTypes.Hero, 100, AttackTypes.ArrowToTheKnee);

        // Range, damage, timeout, and the layer of the attack's projectile, if it has one
        var attacks = new List<AttackData>();
        // Five rows name a layer and so get a projectile prefab; the four melee rows keep a null
        // _prefab. The healing bolt's damage is the only negative one, at -15.
        foreach ((AttackTypes type, float range, int damage, float timeout, string layer) in new (AttackTypes, float, int, float, string)[]
        {
            (AttackTypes.WizardFireBall, 4, 10, 1.5f, "HeroProjectile"),
            (AttackTypes.WizardHealingBolt, 5, -15, 2, "Healing"),
            (AttackTypes.RaidBossFireBarrage, 10, 20, 1, "BossProjectile"),
            (AttackTypes.RaidBossSword, 1.5f, 25, 0.5f, null),
            (AttackTypes.CrawlerHit, 1, 5, 1, null),
            (AttackTypes.SpiritHit, 1, 8, 1, null),
            (AttackTypes.SpitterSkag, 5, 15, 2, "BossProjectile"),
            (AttackTypes.WarriorSwing, 1.2f, 12, 1, null),
            (AttackTypes.ArrowToTheKnee, 5, 8, 1.2f, "HeroProjectile"),
        })
        {
            GameObject prefab = null;
            if (layer != null)
            {
                // The prefab is named after the attack, for example "WizardFireBall". It is a
                // 0.2-radius trigger, and Engine.Prefab takes it out of the scene so it exists
                // only as a template.
                prefab = Body(type.ToString(), new Vector2(), 0.2f, true);
                prefab.layer = LayerMask.NameToLayer(layer);
                Add<FireballScript>(prefab, "_launchForce", 400f, "_attackType", type);
                Engine.Prefab(prefab);
            }
            // The target is passed as object, so the reflection writes reach the same instance
            // that is cast back and added.
            attacks.Add((AttackData)Set<object>(new AttackData(), "_attackType", type, "_range", range, "_damage", damage,
                "_attackTimeout", timeout, "_prefab", prefab));
        }
        Add<AttackDataManagerScript>(new GameObject("AttackDataManager") { tag = "AttackDataManager" }, "_attackDataList", attacks);

        new GameObject("ScoreboardManager") { tag = "ScoreboardManager" }.AddComponent<ScoreboardManagerScript>();
        // Show in Program reads this Text each time it prints the score.
        new GameObject("ScoreText") { tag = "ScoreText" }.AddComponent<Text>();

        var sounds = new GameObject("SoundManager") { tag = "SoundManager" };
        SoundManager soundManager = sounds.AddComponent<SoundManager>();
        soundManager.efxSource = sounds.AddComponent<AudioSource>();
        soundManager.musicSource = sounds.AddComponent<AudioSource>();
        // Range(1, 7) yields 1 to 7, giving Talk1 through Talk7.
        soundManager.talkSounds = Enumerable.Range(1, 7).Select(i => Sound("Talk" + i)).ToList();
        soundManager.magicMissileSound = Sound("MagicMissileSound");
        soundManager.bowSound = Sound("BowSound");
        soundManager.crawlerSound = Sound("CrawlerSound");
        soundManager.fireSound = Sound("FireSound");
        soundManager.bossSword = Sound("BossSword");
        soundManager.spiritHit = Sound("SpiritHit");
        soundManager.warriorSword = Sound("WarriorSword");

        new GameObject("AIManager").AddComponent<AIManagerScript>();
        Add<HealthBarManagerScript>(new GameObject("HealthBarManager"), "_raidBossHealthBar", Sprite("RaidBossHealthBar"),
            "_heroHealthBar", Sprite("HeroHealthBar"), "_heroBarOffsetVertical", 0.8f, "_raidBossBarOffsetVertical", 1.2f);

        var pause = new GameObject("PauseMenu");
        var menu = new GameObject("Menu");
        menu.transform.SetParent(pause.transform);
        // The menu starts inactive. Engine.Objects yields only active objects, so Show prints
        // "paused no" until something activates it.
        menu.SetActive(false);
        PauseMenuScript pauseMenu = Add<PauseMenuScript>(pause, "_pauseMenu", menu);

        var input = new GameObject("InputManager");
        input.transform.position = new Vector3(3, 2, 0);
        // The three runes give their minions 30, 20 and 40 health.
        Add<InputManagerScript>(input, "_playerTag", "RaidBoss", "_pauseMenu", pauseMenu,
            "_crawlerRune", Rune("Crawler", AttackTypes.CrawlerHit, 30), "_spiritRune", Rune("Spirit", AttackTypes.SpiritHit, 20),
            "_spitterRune", Rune("Spitter", AttackTypes.SpitterSkag, 40), "_tarTile", Sprite("TarTile"), "_lavaTile", Sprite("LavaTile"));

        Add<DrawMap>(new GameObject("Map"), "Tile", Sprite("Tile"), "HorizontalWall", Sprite("HorizontalWall"),
            "HorizontalWallDoor", Sprite("HorizontalWallDoor"), "VerticalWallRight", Sprite("VerticalWallRight"),
            "VerticalWallLeft", Sprite("VerticalWallLeft"), "width", 8, "height", 10, "hallwayWidth", 4, "hallwayHeight", 3, "z", 1f);

        var pointer = new GameObject("rotation");
        pointer.transform.position = new Vector3(1, 7, 0);
        Add<rotation>(pointer, "Target", boss);
        new GameObject("Distance").AddComponent<Distance>();
    }

    // Sets fields by name, as the inspector does
    public static T Set<T>(T target, params object[] fields)
    {
        // Fields come in name, value pairs. An odd count throws IndexOutOfRangeException, and a
        // name with no field on the runtime type leaves field null and throws. Values are not
        // converted, so a double such as 0.15 does not fit a float field; hence the f suffixes
        // throughout.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(target, fields[i + 1]);
        }
        return target;
    }

    private static T Add<T>(GameObject obj, params object[] fields) where T : Component, new()
    {
        return Set(obj.AddComponent<T>(), fields);
    }

    private static void Ignore(string layer1, string layer2)
    {
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(layer1), LayerMask.NameToLayer(layer2));
    }

    private static GameObject Body(string name, Vector2 position, float radius, bool isTrigger)
    {
        var obj = new GameObject(name);
        obj.transform.position = position;
        // A gravity scale of zero keeps the bodies from falling.
        obj.AddComponent<Rigidbody2D>().gravityScale = 0;
        Add<Collider2D>(obj, "radius", radius, "isTrigger", isTrigger);
        return obj;
    }

    // A sprite at its owner's position, on its owner's layer
    private static GameObject Child(string name, GameObject owner)
    {
        // The child is set to its owner's layer so the Ignore rules cover it too. SetParent keeps
        // the world position of the new object, which sits at the origin, so localPosition is
        // zeroed afterwards to put it on its owner.
        var child = new GameObject(name) { layer = owner.layer };
        child.transform.SetParent(owner.transform);
        child.transform.localPosition = new Vector3();
        child.AddComponent<SpriteRenderer>();
        return child;
    }

    // A child with a trigger
    private static GameObject Part(string name, GameObject owner, float radius)
    {
        GameObject part = Child(name, owner);
        Add<Collider2D>(part, "radius", radius, "isTrigger", true);
        return part;
    }

    private static GameObject Character(string name, string tag, string layer, Vector2 position, CharacterTypes type, float health, params AttackTypes[] attacks)
    {
        // Characters get a solid body of radius 0.5; only parts and projectiles are triggers.
        GameObject character = Body(name, position, 0.5f, false);
        character.tag = tag;
        character.layer = LayerMask.NameToLayer(layer);
        character.AddComponent<Animator>();
        character.AddComponent<SpriteRenderer>();
        bool boss = type == CharacterTypes.RaidBoss;
        // The boss moves with scalar 100 and top speed 4; heroes and minions use 60 and 2.
        Add<CharacterInteractionScript>(character, "_charType", type, "_health", health, "_movementScalar", boss ? 100f : 60f,
            "_maxSpeed", boss ? 4f : 2f, "_movementRandomizationScalar", 0.3f, "_attacksList", attacks.ToList());
        return character;
    }

    // A rune that spawns three minions, each with a hit trigger that attacks for it
    private static GameObject Rune(string minionName, AttackTypes attack, float health)
    {
        // The minion is built as a full character at the origin and tagged Untagged. Its health
        // and single attack come from the rune's arguments.
        GameObject minion = Character(minionName, "Untagged", "RaidBoss", new Vector2(), CharacterTypes.Minion, health, attack);
        GameObject hit = Part(minionName + "Hit", minion, 0.8f);
        Add<SwordTriggerScript>(hit, "_mainCharacterObject", minion, "_attackType", attack);
        var rune = new GameObject(minionName + "Rune");
        Add<Collider2D>(rune, "isTrigger", true);
        // The minion leaves the scene before the rune does. Because it lies outside the rune's
        // hierarchy, Instantiate does not remap _spawnee, and every rune copy spawns from the same
        // template.
        Add<SpawnerScript>(rune, "_spawnee", Engine.Prefab(minion), "numPerSpawn", 1, "numSpawns", 3, "timeBetweenSpawns", 1f, "initialDelay", 0.5f);
        return Engine.Prefab(rune);
    }

    private static GameObject Sprite(string name)
    {
        var sprite = new GameObject(name);
        sprite.AddComponent<SpriteRenderer>();
        // Fields that hold these sprites point at templates, never at live scene objects.
        return Engine.Prefab(sprite);
    }

    private static GameObject Sound(string name)
    {
        var sound = new GameObject(name);
        // 4410 samples at 44100 Hz make each clip 0.1 seconds long in the stub's AudioClip.
        Add<AudioSource>(sound, "clip", AudioClip.Create(name, 4410, 1, 44100, false));
        sound.AddComponent<KillAfterSoundFinishesScript>();
        return Engine.Prefab(sound);
    }
}
