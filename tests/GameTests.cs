/*
 * Drives the game through the stub's Host. Each test rebuilds a scene with Load, feeds axes, keys
 * and clicks, advances time in frames of 0.02 s, and asserts on the scene name, the objects left,
 * their positions and the scripts' static fields. Load must undo what earlier tests left in Input,
 * Time and Host, because all of that outlives a single test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the engine's state is static, so these run one after another.
public class GameTests
{
    static void Load(string scene)
    {
        Scenes.Register();
        // Deactivating first keeps the old scripts out of the next frame's Start and Update and
        // drops their coroutines. Destroy then removes every object, including ones kept across
        // scene loads.
        Host.objects.ForEach(o => { o.SetActive(false); Object.Destroy(o); });
        // Input keeps axes between frames, so these axes, which the tests set, go back to 0.
        foreach (var axis in new[] { "Horizontal1", "ShotH1", "ShotV1" }) Host.Axis(axis, 0);
        (Time.timeScale, Host.quit) = (1, false);
        SceneManager.LoadScene(scene);
        // Two frames pass: the first clears the old objects and builds the new scene, and the
        // second runs its scripts' Start.
        Host.Run(0.04f);
    }

    /// <summary>
    /// The name must match exactly, and clones carry the suffix (Clone). Prefabs are not counted,
    /// because they are not in Host.objects.
    /// </summary>
    static int Count(string name) => Host.objects.Count(o => o.name == name);

    static void Aim(float h, float v, float seconds)
    {
        Host.Axis("ShotH1", h);
        Host.Axis("ShotV1", v);
        Host.Run(seconds);
    }

    [Fact]
    public void PrewarmScenesHandOverAndKeepTheMusic()
    {
        Load("Prewarmmusicmenu");
        var music = GameObject.FindGameObjectWithTag("Music");
        Assert.Equal("menu", Host.scene);
        SceneManager.LoadScene("Prewarmmusicgame");
        Host.Run(0.04f);
        Assert.Equal("main scene", Host.scene);
        Assert.True(music != null && Count("Music") == 2);
    }

    [Fact]
    public void MenuButtonsChangeScenesAndQuit()
    {
        Load("Prewarmmusicmenu");
        // SendMessage reaches both scripts on Play, and the scene changes only at the end of the
        // following Step.
        GameObject.Find("Play").SendMessage("DestroyMusic");
        GameObject.Find("Play").SendMessage("ChangeToScene");
        Host.Step();
        Assert.Equal("Prewarmmusicgame", Host.scene);
        Assert.Equal(1, Count("Music"));
        Load("menu");
        GameObject.Find("Credits").SendMessage("ChangeToScene");
        Host.Step();
        Assert.Equal("credits", Host.scene);
        GameObject.Find("Back").SendMessage("LoadLevel", "menu");
        Host.Step();
        Assert.Equal("menu", Host.scene);
        GameObject.Find("Quit").SendMessage("OnApplicationQuit");
        // No Step is needed, because the quit flag is set during the message itself.
        Assert.True(Host.quit);
    }

    [Fact]
    public void MenuPrincipalButtonsAnswerClicks()
    {
        // The clicks land at x 650 and y 350, 440 or 530. Since Load resets quit, only the last
        // click can leave it true for the assert after the loop.
        foreach (var (y, scene) in new[] { (350, "Prewarmmusicgame"), (440, "credits"), (530, "MenuPrincipal") })
        {
            Load("MenuPrincipal");
            Host.Click(650, y);
            Host.Step();
            Assert.Equal(scene, Host.scene);
        }
        Assert.True(Host.quit);
    }

    [Fact]
    public void AxesMoveAPlayerUntilTheGameIsFinished()
    {
        Load("main scene");
        var player = GameObject.Find("P1").transform;
        Host.Axis("Horizontal1", 1);
        Host.Run(1);
        // One second is 50 frames of 0.02 s; at speed 5, P1 moves from x -6 to about -1.
        Assert.Equal(-1, player.position.x, 1);
        GameManager.GameFinished = true;
        Host.Run(1);
        Assert.Equal(-1, player.position.x, 1);
    }

    [Fact]
    public void AimingShootsAfterTheStartAndTheDelay()
    {
        Load("main scene");
        var player = GameObject.Find("P1");
        // Counted from Load, there are no bullets by 2.9 s, one by 3.9 s and two by 5.1 s, next to
        // the 3 s time_start_can_shoot and the 2 s shootDelay that MainScene sets.
        Aim(-1, 0, 2.9f);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Host.Run(1);
        Assert.Equal(1, Count("Sonar(Clone)"));
        Assert.True(player.GetComponent<Sonar>().particle_effect.activeSelf);
        Assert.Equal(-1, player.transform.forward.x, 3);
        Assert.True(GameObject.Find("Bullet(Clone)").transform.position.x < -20);
        Host.Run(1);
        Assert.Equal(1, Count("Bullet(Clone)"));
        Host.Run(0.2f);
        Assert.Equal(2, Count("Bullet(Clone)"));
        // A zero aim fires nothing more.
        Aim(0, 0, 3);
        Assert.Equal(2, Count("Bullet(Clone)"));
    }

    [Fact]
    public void SonarKeySendsAPulseAndTheEffectHides()
    {
        Load("main scene");
        var effect = GameObject.Find("P1").GetComponent<Sonar>().particle_effect;
        Assert.True(effect.activeSelf);
        Host.Run(3.1f);
        Assert.False(effect.activeSelf);
        // The press lasts only the following frame.
        Host.Press(KeyCode.Joystick1Button1);
        Host.Step();
        Assert.Equal(1, Count("Sonar(Clone)"));
    }

    [Fact]
    public void SonarPulseTurnsThenGoes()
    {
        Load("main scene");
        Host.Press(KeyCode.Joystick1Button1);
        Host.Run(0.04f);
        var pulse = GameObject.Find("Sonar(Clone)");
        Assert.Equal(1, pulse.transform.forward.y, 3);
        Host.Run(1);
        // The overloaded == treats a destroyed object as null.
        Assert.True(pulse == null);
    }

    [Fact]
    public void BigWavesComeAtTheRateAndRevealThePlayers()
    {
        Load("main scene");
        var effect = GameObject.Find("P4").GetComponent<Sonar>().particle_effect;
        // MainScene sets rate_spawn_big_wave to 20, so no wave appears by 19.5 s and one appears
        // by 20.5 s.
        Host.Run(19.5f);
        Assert.Equal(0, Count("BigWave(Clone)"));
        Shot.deathcount = 2;
        Host.Run(1);
        Assert.Equal(1, Count("BigWave(Clone)"));
        Assert.True(effect.activeSelf);
        Assert.Equal(4, Count("Sonar(Clone)"));
        Host.Run(10);
        Assert.Equal(1, Count("BigWave(Clone)"));
    }

    [Fact]
    public void TrapSendsASonarThenShowsThePlayer()
    {
        Load("main scene");
        Host.Run(3.1f);
        var player = GameObject.Find("P3");
        player.transform.position = GameObject.Find("Trap").transform.position;
        Host.Step();
        Assert.Equal(1, Count("Sonar(Clone)"));
        Assert.False(player.GetComponent<Sonar>().particle_effect.activeSelf);
        Host.Step();
        Assert.True(player.GetComponent<Sonar>().particle_effect.activeSelf);
        // Each MonoBehaviour subclass in the scripts' assembly needs a file of the same name under
        // src/Assets, found relative to the test's working directory.
        foreach (var script in typeof(Move).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour))))
            Assert.True(System.IO.File.Exists($"../../../../src/Assets/{script.Name}.cs"), script.Name);
    }

    [Fact]
    public void DoorOpensForAPlayerAndCloses()
    {
        Load("main scene");
        var player = GameObject.Find("P1").transform;
        var door = GameObject.Find("Door").GetComponent<Collider>();
        player.position = door.transform.position;
        Host.Step();
        player.position = new Vector3(-6, 1, 6);
        // The door's collider is off at 1.9 s and on again at 2.1 s, around the 2 s
        // time_before_close.
        Host.Run(1.9f);
        Assert.False(door.enabled);
        Host.Run(0.2f);
        Assert.True(door.enabled);
    }

    [Fact]
    public void ObstacleTurnsBackAtEachPoint()
    {
        Load("main scene");
        // The obstacle's velocity changes sign as it reaches the points at x 4 and then x -4.
        var body = GameObject.Find("Obstacle").GetComponent<Rigidbody>();
        Host.Run(1.3f);
        Assert.True(body.velocity.x > 0);
        Host.Run(0.2f);
        Assert.True(body.velocity.x < 0);
        Host.Run(1.5f);
        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void EscapePausesUntilContinueAndQuitLeaves()
    {
        Load("main scene");
        Host.Press(KeyCode.Escape);
        Host.Run(0.04f);
        float paused = Time.time;
        Host.Run(1);
        // The clock stops because deltaTime is 0.02 × timeScale.
        Assert.Equal(paused, Time.time);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(new[] { "CONTINUE (600, 340, 160, 60)", "QUIT (600, 420, 160, 60)" }, Host.buttons);
        // CONTINUE spans x 600 to 760 and y 340 to 400, so the click at (650, 360) hits it; the
        // click at (650, 440) hits QUIT, which spans y 420 to 480.
        Host.Click(650, 360);
        Host.Run(0.04f);
        Assert.True(Time.timeScale == 1 && Cursor.lockState == CursorLockMode.Locked);
        Host.Press(KeyCode.Escape);
        Host.Run(0.04f);
        Host.Click(650, 440);
        Host.Step();
        Assert.Equal("MenuPrincipal", Host.scene);
    }

    [Fact]
    public void ThreeDeathsLeaveTheLastPlayerTheWinner()
    {
        Load("Prewarmmusicgame");
        var music = GameObject.FindGameObjectWithTag("Music");
        // Index 0 is P1 and index 1 is P2, which sits straight to P1's right.
        var players = Enumerable.Range(1, 4).Select(n => GameObject.Find("P" + n)).ToArray();
        var icon = players[1].GetComponent<Shot>().death_icon;
        Aim(1, 0, 3.8f);
        Assert.True(players[1] == null && players[0] != null);
        Assert.True(icon.activeSelf);
        Assert.Equal(2, Shot.deathcount);
        Assert.Equal(1, Count("DeathSmoke(Clone)"));
        // P3 is straight below P1 and P4 is diagonally down and to the right, hence the aims (0,
        // -1) and (1, -1).
        Aim(0, -1, 2.2f);
        Aim(1, -1, 1.2f);
        Assert.True(GameObject.Find("WinTextP1") != null && GameObject.Find("WinIconP1") != null);
        var place = players[0].transform.position;
        int bullets = Count("Bullet(Clone)");
        Host.Axis("Horizontal1", 1);
        Host.Run(2);
        Assert.Equal(place.x, players[0].transform.position.x);
        Assert.Equal(bullets, Count("Bullet(Clone)"));
        // JoystickButton0 brings P2 back, and JoystickButton7 destroys the music and returns to
        // the first scene.
        Host.Press(KeyCode.JoystickButton0);
        Host.Run(0.04f);
        Assert.True(Shot.deathcount == 1 && GameObject.Find("P2") != null);
        Host.Press(KeyCode.JoystickButton7);
        Host.Step();
        Assert.True(music == null);
        Assert.Equal("Prewarmmusicmenu", Host.scene);
    }
}
