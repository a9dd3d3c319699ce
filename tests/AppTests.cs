/*
 * Checks the entry scene's buttons, the life-cycle object that outlives scene loads, and the
 * GameConfig singleton. Each check runs the engine and reads the lines it printed.
 */
using UnityEngine;
using Xunit;

public class AppTests : GameTest
{
    [Theory]
    [InlineData("AnalyticsEntry", "AnalyticsEntry")]
    [InlineData("Push", "PushDemo")]
    [InlineData("Social", "SocialDemo")]
    public void EntryButtonAsksForTheSdkSampleSceneNotInTheBuild(string label, string scene)
    {
        Load("Entry");
        Assert.True(EngineHost.PressGui(label));
        // The scene name is joined into the engine's exact error text, so a changed label-to-scene
        // mapping makes this check fail.
        Assert.True(Printed("ERROR: Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings"));
        Wait();
        Assert.Single(EngineHost.FindActive("Entry"));
    }

    [Fact]
    public void UmengLifeCycleSurvivesSceneLoadAndPassesPauseResumeQuit()
    {
        Load("Game", 0.5f);
        Load("Setting");
        Assert.Single(EngineHost.FindActive("UmengAndroidLifeCycleCallBack"));
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        EngineHost.Quit();
        // FindAll keeps only the callback lines, so the three must come in exactly this order.
        Assert.Equal(new[] {"[Umeng] onPause", "[Umeng] onResume", "[Umeng] onKillProcess"},
            Lines.FindAll(l => l.StartsWith("[Umeng] on")));
    }

    [Fact]
    public void GameConfigInstanceLogsErrorBeforeAwakeThenIsTheLastWoken()
    {
        // No scene is loaded yet, so reading Instance has to both return null and print the error.
        Assert.True(GameConfig.Instance == null);
        Assert.True(Printed("ERROR: GameConfig Awake error"));
        Load("Game", 0.5f);
        Assert.Same(Find<GameConfig>(), GameConfig.Instance);
        GameConfig later = new GameObject("GameConfig2").AddComponent<GameConfig>();
        Assert.Same(later, GameConfig.Instance);
    }
}
