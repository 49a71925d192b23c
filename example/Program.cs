/*
 * Drives the game from standard input. Scene.Load builds the objects, Engine.Step runs one frame
 * of every script, and the static Input state set here is what those scripts read during the
 * frames. Each key line adds to Input.held, steps the requested frames and then clears the set, so
 * every line is one press and release. Each accepted line ends with Show, which reads live objects
 * through Engine.Objects and the score text by tag, so Load must have run first.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: loads the scene, then plays each line of standard input as a player's
/// keys and mouse, and prints what the screen shows.
/// Lines: "KEY... [N]" holds the keys for N frames (1 if left out), "N" waits N frames,
/// "mouse X Y" moves the mouse to that pixel.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Load();
        // Scripts only get Awake and Start inside Engine.Step, so one frame runs before the first
        // print.
        Engine.Step();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "mouse")
            {
                // No frame runs here; the scripts see the new pixel during the next key or wait
                // line.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Show();
                continue;
            }
            // Only a trailing number counts. "W D 10" holds W and D for 10 frames, and "5" steps 5
            // frames with no keys. In "W 3 D" the 3 is dropped and the line runs one frame.
            int frames = int.TryParse(words[^1], out int count) ? count : 1;
            string[] keys = words.Where(w => !int.TryParse(w, out _)).ToArray();
            // Names match KeyCode ignoring case, so "mouse0" works; a single unknown name skips
            // the whole line without stepping.
            string unknown = keys.FirstOrDefault(k => !Enum.TryParse(k, true, out KeyCode _));
            if (unknown != null)
            {
                Console.Error.WriteLine("unknown key: " + unknown);
                continue;
            }
            Input.held.UnionWith(keys.Select(k => Enum.Parse<KeyCode>(k, true)));
            for (int i = 0; i < frames; i++)
            {
                Engine.Step();
            }
            // Engine.Step copies the held set into the previous one at the end of each frame, so
            // GetKeyDown is true only on the first frame of the run.
            Input.held.Clear();
            Show();
        }
    }

    private static void Show()
    {
        GameObject camera = Camera.main.gameObject;
        // First throws if no live object has DrawMap; the map's children are summed up at the end
        // instead of listed one by one.
        Transform map = Engine.Objects.First(o => o.GetComponent<DrawMap>() != null).transform;
        Console.WriteLine($"time {Time.time:0.00}  score {GameObject.FindGameObjectWithTag("ScoreText").GetComponent<Text>().text}" +
            $"  paused {(Engine.Objects.Any(o => o.name == "Menu") ? "yes" : "no")}  camera {camera.transform.position}");
        foreach (GameObject obj in Engine.Objects.Where(o => o != camera && o.transform.parent != map))
        {
            CharacterInteractionScript character = obj.GetComponent<CharacterInteractionScript>();
            Transform transform = obj.transform;
            string shown = $"  {obj.name} {(Vector2)transform.position}";
            if (character != null)
            {
                shown += $" health {character.Health:0.#} {(character.IsAlive ? "alive" : "dead")}";
            }
            // Rounding first turns a reading of 359.6 into 360 % 360 = 0, so near-zero turns print
            // nothing.
            float angle = MathF.Round(transform.rotation.eulerAngles.z) % 360;
            if (angle != 0)
            {
                shown += $" z {angle}";
            }
            if (transform.localScale.x != 1)
            {
                shown += $" x scale {transform.localScale.x:0.00}";
            }
            if (obj.GetComponent<SpriteRenderer>()?.flipX == true)
            {
                shown += " flipped";
            }
            Console.WriteLine(shown);
        }
        var pieces = Engine.Objects.Where(o => o.transform.parent == map).ToList();
        // Clones of the Tile prefab count as tiles; every other child of the map counts as a wall.
        int tiles = pieces.Count(o => o.name == "Tile(Clone)");
        Console.WriteLine($"  map: {tiles} tiles, {pieces.Count - tiles} walls");
    }
}
