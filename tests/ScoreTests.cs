/*
 * Builds a minimal scene of a tagged score Text and a ScoreboardManagerScript, then checks the
 * shown score after one frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is one static world: no two tests run at once
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoreTests
{
    [Fact]
    public void ScoreStartsAtZeroAddsAndNeverGoesBelowZero()
    {
        Engine.Reset();
        // The tag must be set before the step.
        Text text = new GameObject("Score") { tag = "ScoreText" }.AddComponent<Text>();
        var manager = new GameObject("ScoreboardManager").AddComponent<ScoreboardManagerScript>();
        Engine.Step();
        Assert.Equal("0", text.text);

        manager.IncreaseScore(12.5f);
        Assert.Equal("12.5", text.text);
        // -20 from 12.5 clamps to 0 rather than -7.5.
        manager.IncreaseScore(-20);
        Assert.Equal("0", text.text);
    }
}
