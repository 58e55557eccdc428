/*
 * Plays the game through Program's text commands and checks the resulting scene, preferences and
 * static state with xUnit. The constructor clears PlayerPrefs and LogicHandler's static flags,
 * resets timeScale and rebuilds the scene, since all of these are static and outlive a test; for
 * the same reason parallel runs are turned off. Helpers find objects by name, Get among all
 * objects and All and Shown among active ones only, and Die steers the bird into the nearest
 * branch above it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.values.Clear();
        LogicHandler.started = LogicHandler.playerdeath = LogicHandler.freeze = false;
        Time.timeScale = 1;
        Program.Open();
    }

    static void Play(params string[] commands)
    {
        foreach (var c in commands) Program.Run(c);
    }

    /// <summary>
    /// The preference is stored before Open rebuilds the scene, because the scripts read it when
    /// they start; preferences set earlier in the same test stay in place.
    /// </summary>
    static void Start(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        Program.Open();
    }

    /// <summary>
    /// Searches all objects, active or not, and throws when no object has the name.
    /// </summary>
    static T Get<T>(string name) => Engine.objects.First(o => o.name == name).GetComponent<T>();

    static T[] All<T>() where T : class => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

    static bool Shown(string name) => Program.Find<Transform>(name) != null;

    static string Text(string name) => Get<Text>(name).text;

    /// <summary>
    /// Read through LogicHandler.instance on each use, so it follows whichever player object the
    /// game currently holds.
    /// </summary>
    static Transform Bird => LogicHandler.instance.player.transform;

    static void Die()
    {
        // Presses on the lowest branch above the bird, reversing Camera.ScreenToWorldPoint's
        // mapping: a branch at (2, 6) with the camera at y 2.5 gives press 462 816. The 240 frames
        // give the bird time to reach it.
        var branch = All<ObstacleHandler>().Select(b => b.transform.position).Where(p => p.y > Bird.position.y).OrderBy(p => p.y).First();
        Play($"press {270 + branch.x * 96} {480 + (branch.y - Camera.main.transform.position.y) * 96}", "wait 240");
    }

    [Fact]
    public void StartShowsSavedProgress()
    {
        PlayerPrefs.SetInt("TexIndex", 2);
        PlayerPrefs.SetInt("MaxBird", 3);
        Start("Gold", 42);
        // TexIndex counts from zero, so 2 selects Bird3.
        Assert.Equal("Bird3", Bird.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("42", Text("GoldText"));
        Assert.Equal("15", Text("Price"));
        Assert.False(Shown("DeathPanel") || Shown("PausedPanel") || Shown("ShopPanel"));
    }

    [Fact]
    public void Fly()
    {
        // Screen y 100 maps to world y of about -3.96, below the bird at -3, and the game stays
        // unstarted; y 800 maps to about 3.33, where the rope's line is expected to start.
        Play("press 270 100", "wait 1");
        Assert.False(LogicHandler.started);
        Play("press 270 800", "wait 31");
        Assert.True(LogicHandler.started);
        Assert.False(Shown("DownButtonPanel"));
        Assert.Equal(3.33f, Program.Find<LineRenderer>("Line").start.y, 2);
        Assert.InRange(Bird.position.y, -2.1f, -1.9f);
        var y = Bird.position.y;
        // After release the bird holds its height, and a press at y 365, about world y -1.2, pulls
        // it up again.
        Play("release", "wait 10");
        Assert.Equal(y, Bird.position.y);
        Play("press 270 365", "wait 20");
        Assert.True(Bird.position.y > y + 0.2f);
        Assert.Empty(All<RopeDestroyer>());
    }

    [Fact]
    public void Score()
    {
        Play("press 270 900", "wait 90");
        Assert.Equal("10", Text("Score"));
        Assert.Equal("ScoreBump", Get<Animator>("Score").state);
        Assert.True(Get<AudioSource>("Logic").played);
        Assert.Equal(2.5f, Camera.main.transform.position.y);
    }

    [Fact]
    public void Branches()
    {
        var branches = All<ObstacleHandler>().Select(b => b.transform.position);
        // The first four branches are expected 5 apart from y 1, each 1.3 to 2.8 to one side;
        // after four climbs the set is expected to run from 6 to 21.
        Assert.Equal(new[] { 1f, 6f, 11f, 16f }, branches.Select(p => p.y));
        Assert.All(branches, p => Assert.InRange(Mathf.Abs(p.x), 1.3f, 2.8f));
        for (int i = 0; i < 4; i++) Play("press 270 900", "wait 150");
        Assert.Equal(new[] { 6f, 11f, 16f, 21f }, All<ObstacleHandler>().Select(b => b.transform.position.y).OrderBy(y => y));
    }

    [Fact]
    public void Death()
    {
        Die();
        Assert.True(LogicHandler.playerdeath);
        Assert.Empty(All<RopeDestroyer>());
        Assert.False(Bird.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(new Color(0.8313726f, 0.282353f, 0.1843137f), Get<Renderer>("Explosion(Clone)").material.color);
        Assert.Equal("10", Text("Best"));
    }

    [Fact]
    public void PlayRules()
    {
        Start("Score", 50);
        Play("press 270 800", "wait 1", "press 270 900", "wait 1");
        Assert.Equal(3.33f, All<RopeDestroyer>().Single().transform.position.y, 2);
        Play("release", "wait 1");
        Die();
        // Advertisement.Show here always reports Finished, so the skipped outcome is passed to the
        // callback directly.
        Get<AdHandler>("AdHandler").isAdCompleted(ShowResult.Skipped);
        Play("wait 1");
        Assert.Equal("50", Text("Best"));
        Assert.True(Shown("DeathPanel"));
    }

    [Fact]
    public void Retry()
    {
        Start("Gold", 7);
        Die();
        var gold = Text("GoldText");
        Play("click Retry", "wait 1");
        Assert.Equal("0", Text("Score"));
        // The 10 scored in the run is stored under Score, and the gold text is unchanged by the
        // retry.
        Assert.Equal(10, PlayerPrefs.GetInt("Score"));
        Assert.Equal(gold, Text("GoldText"));
    }

    [Fact]
    public void Revive()
    {
        Die();
        // The branch that killed the bird is read before the revive, which removes it.
        var killer = LogicHandler.deathObstacle.gameObject;
        Play("click Revive", "wait 1");
        Assert.False(Shown("DeathPanel"));
        Assert.DoesNotContain(killer, Engine.objects);
        Assert.Equal(-0.5f, Bird.position.y);
        Assert.Equal(-1.5f, Get<Transform>("Platform(Clone)").position.y);
        Assert.NotNull(Bird.GetComponent<PlayerController>().adHandler);
        // After a second death the revive offer is gone and Retry is expected at Revive's
        // position.
        Die();
        Assert.Equal("30", Text("Score"));
        Assert.False(Bird.GetComponent<SpriteRenderer>().enabled);
        Assert.False(Shown("Revive"));
        Assert.Equal(Get<Transform>("Revive").position, Get<Transform>("Retry").position);
    }

    [Fact]
    public void Gold()
    {
        while (All<GoldController>().Length < 2) Get<ObstacleManager>("Obstacles").createObstacle();
        foreach (var coin in All<GoldController>()) coin.transform.parent.position = new Vector3(0, -11, 0);
        All<GoldController>()[0].transform.parent.position = new Vector3(0, -1, 0);
        Play("press 270 900", "wait 60");
        Assert.Empty(All<GoldController>());
        Assert.Equal("1", Text("GoldText"));
        Assert.Equal(1, PlayerPrefs.GetInt("Gold"));
        Assert.True(Get<AudioSource>("GoldHandler").played);
    }

    [Fact]
    public void Shop()
    {
        Start("MaxBird", 2);
        Play("click Shop", "press 270 900", "wait 1");
        Assert.Equal("ShowUp", Get<Animator>("ShopPanel").state);
        Assert.Empty(All<RopeDestroyer>());
        Play("click Bird2", "click Back", "wait 1");
        Assert.Equal("Bird2", Bird.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Buy()
    {
        // 954 is the sum of all eleven prices, 950, plus 4, so the purchases leave exactly 4 gold;
        // after reopening with MaxBird 1 that is too little for the price of 5.
        Start("Gold", 954);
        var prices = "";
        Play("click Shop");
        for (int i = 0; i < 11; i++)
        {
            prices += Text("Price") + " ";
            Play("click Buy");
        }
        Assert.Equal("5 10 15 20 50 50 100 100 150 200 250 ", prices);
        Assert.Equal("---", Text("Price"));
        Assert.Equal("Bird12", Get<Image>("NewBirdImage").sprite.name);
        Start("MaxBird", 1);
        Play("click Buy");
        Assert.Equal("4", Text("GoldText"));
        Assert.Equal("5", Text("Price"));
    }

    [Fact]
    public void Choose()
    {
        Start("MaxBird", 3);
        // The last click, on Bird3, leaves TexIndex 2, and Bird4, beyond MaxBird 3, is expected to
        // be drawn black.
        Play("click Shop", "click Bird5", "click Bird3");
        Assert.Equal(2, PlayerPrefs.GetInt("TexIndex"));
        Assert.True(Get<Animator>("Bird3").values["isSelected"]);
        Assert.Equal(new Color(0, 0, 0), Get<Image>("Bird4").color);
        Play("click Bird5", "click Back", "wait 1");
        Die();
        Assert.Equal(new Color(0.4862745f, 0.7764707f, 0.1294118f), Get<Renderer>("Explosion(Clone)").material.color);
    }

    [Fact]
    public void Pause()
    {
        // Losing focus and pausing in flight should leave the game paused after focus returns: the
        // panel stays, time is frozen and a new press makes no rope.
        Play("press 270 900", "wait 10", "focus off", "pause on", "pause off", "focus on", "release", "wait 1", "press 270 900", "wait 10");
        Assert.True(Shown("PausedPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Empty(All<RopeDestroyer>());
        Play("click Resume", "wait 1");
        Assert.False(Shown("PausedPanel"));
        Assert.Equal(1, Time.timeScale);
        Play("pause on", "wait 1");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Settings()
    {
        Play("click Settings", "press 270 900", "wait 1");
        Assert.True(Get<Animator>("SettingsPanel").values["ShowUp"]);
        Assert.Empty(All<RopeDestroyer>());
        Play("click CloseSettings", "press 270 900", "wait 1");
        Assert.Single(All<RopeDestroyer>());
    }

    [Fact]
    public void Volume()
    {
        // The mixer is static in Program, so clearing it and reopening shows that the level is set
        // again from the stored preference when the scene loads.
        var mixer = Get<MasterVolumeController>("Volume").audio;
        Play("volume -20");
        mixer.values.Clear();
        Program.Open();
        Assert.Equal(-20, Get<Slider>("Volume").value);
        Assert.Equal(-20, mixer.values["masterVol"]);
    }

    [Fact]
    public void ProgressIsKept()
    {
        File.Delete("prefs.txt");
        PlayerPrefs.SetInt("Gold", 3);
        // Only quit is on the input, so the first Main opens the scene, stops and writes
        // prefs.txt; the second reads it back into the cleared values, then gets null from
        // ReadLine and stops too.
        System.Console.SetIn(new StringReader("quit\n"));
        Program.Main();
        PlayerPrefs.values.Clear();
        Program.Main();
        Assert.Equal("3", Text("GoldText"));
    }
}
