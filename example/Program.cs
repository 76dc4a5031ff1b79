/*
 * Runs the game in a console. It registers the scenes that Scenes builds, loads the first one,
 * then reads one command per line (axis, key, click, send or wait) and turns each into input for
 * Host, advancing the frames. After every command it prints the scene, the clock, each active
 * object with its position, and the buttons drawn in the last frame. Scenes.Register has to run
 * before any scene loads, because Host looks a loaded scene up among the registered builders and
 * leaves it empty when none matches.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene("Prewarmmusicmenu");
// This is two frames of 0.02 s each. The first frame ends by building the loaded scene, and the
// second calls Start on its new scripts.
Host.Run(0.04f);
Show();
// Show is the loop's iterator expression, so it still runs after each continue below. The loop
// ends at end of input or once Application.Quit has set Host.quit.
for (string line; !Host.quit && (line = Console.ReadLine()) != null; Show())
{
    // A blank or unknown command matches no case and still advances one frame at the Step below. A
    // doubled space makes an empty word, which fails to parse.
    var word = line.Split(' ');
    try
    {
        switch (word[0])
        {
            // The axis keeps this value until it is set again, because Input holds axes in a
            // dictionary across frames.
            case "axis": Host.Axis(word[1], float.Parse(word[2])); break;
            // The key counts as pressed only during the next frame, because Step clears pressed
            // keys at its end.
            case "key": Host.Press(Enum.Parse<KeyCode>(word[1])); break;
            // These screen coordinates are tested against GUI.Button rectangles in the next
            // frame's OnGUI, then dropped.
            case "click": Host.Click(float.Parse(word[1]), float.Parse(word[2])); break;
            // Find sees only active objects. The optional fourth word reaches the method as a
            // string.
            case "send": GameObject.Find(word[1]).SendMessage(word[2], word.Length > 3 ? word[3] : null); break;
            // Runs seconds / 0.02 frames, rounded: 1 gives 50 and 0.03 gives 2. The continue skips
            // the extra Step below.
            case "wait": Host.Run(float.Parse(word[1])); continue;
        }
    }
    catch (Exception)
    {
        // Reached for a missing word, a number or key name that fails to parse, an object that
        // Find does not return, or an exception thrown by a script during send or wait, since
        // Host.Call passes such exceptions on unwrapped.
        Console.WriteLine("can't read: " + line);
        continue;
    }
    Host.Step();
}

// Prefabs made by Host.Prefab are not in Host.objects, so only scene objects and clones print.
// Each position has one decimal, for example P1(-6.0, 1.0, 6.0).
void Show() => Console.WriteLine($"{Host.scene} t={Time.time:F2} |"
    + string.Concat(Host.objects.Where(o => o.activeSelf).Select(o => $" {o.name}{o.transform.position}"))
    + string.Concat(Host.buttons.Select(b => $" [{b}]")));

// The game's scenes, built from the scripts with the objects and values that the scripts read.
public static class Scenes
{
    static readonly Font font = new() { name = "font" };

    public static void Register()
    {
        // Each prewarm scene holds one object tagged Music, so scripts can reach it with
        // FindGameObjectWithTag.
        Host.Scene("Prewarmmusicmenu", () => new GameObject("Music") { tag = "Music" }.AddComponent<PrewarmMenuMusic>());
        Host.Scene("menu", () =>
        {
            var play = new GameObject("Play");
            play.AddComponent<DestroyMenuMusic>();
            // Play carries two scripts, and a message sent to Play reaches both of them.
            play.AddComponent<Menubutton>().name_scene = "Prewarmmusicgame";
            new GameObject("Credits").AddComponent<Menubutton>().name_scene = "credits";
            new GameObject("Quit").AddComponent<Level_Manager>();
        });
        Host.Scene("credits", () => new GameObject("Back").AddComponent<Level_Manager>());
        Host.Scene("MenuPrincipal", () =>
        {
            var menu = new GameObject("MenuPrincipal").AddComponent<MenuPrincipal>();
            (menu.mainScene, menu.credits, menu.fontSizeButton, menu.fontButton) = ("Prewarmmusicgame", "credits", 24, font);
        });
        Host.Scene("Prewarmmusicgame", () => new GameObject("Music") { tag = "Music" }.AddComponent<PrewarmGameMusic>());
        Host.Scene("main scene", MainScene);
    }

    /// <summary>
    /// Prefabs come first because the players' Shot and Sonar and the manager hold references to
    /// them. Host.Prefab keeps prefabs out of the frame loop, so they never update or collide; only
    /// their Instantiate copies do.
    /// </summary>
    static void MainScene()
    {
        var bullet = Host.Prefab("Bullet");
        bullet.tag = "Bullet";
        bullet.AddComponent<Rigidbody>();
        var bulletCollider = bullet.AddComponent<SphereCollider>();
        (bulletCollider.isTrigger, bulletCollider.radius) = (true, 0.2f);
        var sonar = Host.Prefab("Sonar");
        sonar.AddComponent<Sonar_animation>().animation_time = 1;
        var wave = Host.Prefab("BigWave");
        wave.AddComponent<BigWaveTrigger>().timeSeen = 2;
        wave.AddComponent<Sonar_animation>().animation_time = 2;
        var waveCollider = wave.AddComponent<SphereCollider>();
        (waveCollider.isTrigger, waveCollider.radius) = (true, 30);
        var smoke = Host.Prefab("DeathSmoke");

        // The array has five slots so that index n is player n; slot 0 stays empty.
        var players = new GameObject[5];
        for (int n = 1; n <= 4; n++)
        {
            // Odd n goes left (x -6) and n below 3 goes to z 6, giving P1 (-6, 6), P2 (6, 6), P3
            // (-6, -6) and P4 (6, -6), all at height 1.
            var player = players[n] = At(new GameObject("P" + n) { tag = "Player" }, n % 2 == 1 ? -6 : 6, n < 3 ? 6 : -6);
            player.AddComponent<SphereCollider>();
            var move = player.AddComponent<Move>();
            (move.speed, move.axe_horizontal, move.axe_vertical, move.vibration_strength) = (5, "Horizontal" + n, "Vertical" + n, 0.5f);
            var shot = player.AddComponent<Shot>();
            (shot.shoot, shot.shootDelay, shot.speedBullet, shot.horizontal_axe_shot, shot.vertical_axe_shot) = (bullet, 2, 20, "ShotH" + n, "ShotV" + n);
            (shot.sound_shoot, shot.DeathSound, shot.DeathSmokeEffect) = (new() { name = "shot" }, new() { name = "death" }, smoke);
            shot.death_icon = new GameObject("DeathIconP" + n);
            var sonarOfPlayer = player.AddComponent<Sonar>();
            (sonarOfPlayer.PlayerSonar, sonarOfPlayer.Sonnar_Button) = (sonar, Enum.Parse<KeyCode>($"Joystick{n}Button1"));
            sonarOfPlayer.particle_effect = new GameObject("VisibleP" + n);
        }

        var gameObject = new GameObject("GameManager");
        var manager = gameObject.AddComponent<GameManager>();
        (manager.Big_Sonar, manager.rate_spawn_big_wave, manager.clip, manager.time_start_can_shoot) = (wave, 20, new() { name = "big wave" }, 3);
        for (int n = 1; n <= 4; n++)
        {
            players[n].GetComponent<Shot>().Game_Manager = gameObject;
            // GetField finds a public field only by its exact name; for example, Text_winP with n
            // = 2 gives Text_winP2. A name that GameManager lacks gives null, and SetValue then
            // throws.
            foreach (var (field, value) in new[] { ("player", players[n]), ("Text_winP", new GameObject("WinTextP" + n)), ("win_icone_P", new GameObject("WinIconP" + n)) })
                typeof(GameManager).GetField(field + n).SetValue(manager, value);
        }
        var pause = gameObject.AddComponent<MenuPause>();
        (pause.fontSizeButton, pause.fontButton) = (24, font);

        // Each wall sits on an edge 10 from the centre. When x == 0 the wall is 21 long along x,
        // so (0, 10) gives 21 × 2 × 1, and the four walls close a square from -10.5 to 10.5.
        foreach (var (x, z) in new[] { (0, 10), (0, -10), (10, 0), (-10, 0) })
            At(new GameObject("Wall") { tag = "Mur" }, x, z).AddComponent<BoxCollider>().size = new Vector3(x == 0 ? 21 : 1, 2, z == 0 ? 21 : 1);
        // The door stands between P1 and P2 at z 6, and the trap below stands between P3 and P4 at
        // z -6.
        var door = At(new GameObject("Door"), 0, 6);
        door.AddComponent<Doors_scrpt>().time_before_close = 2;
        door.AddComponent<Animation>();
        door.AddComponent<BoxCollider>();
        var trap = At(new GameObject("Trap"), 0, -6);
        trap.AddComponent<This_is_a_trap>().timeSeen = 2;
        trap.AddComponent<BoxCollider>().isTrigger = true;
        // The obstacle is not placed with At, so it stays at the origin, between its two points at
        // x -4 and 4.
        var obstacle = new GameObject("Obstacle");
        obstacle.AddComponent<Rigidbody>();
        obstacle.AddComponent<BoxCollider>();
        var between = obstacle.AddComponent<BetweenTwoPoint>();
        (between.speed, between.firstPoint, between.secondPoint) = (new Vector3(250, 0, 0), At(new GameObject("FirstPoint"), -4, 0), At(new GameObject("SecondPoint"), 4, 0));
        // The chained assignment makes both point colliders triggers.
        between.firstPoint.AddComponent<SphereCollider>().isTrigger = between.secondPoint.AddComponent<SphereCollider>().isTrigger = true;
    }

    static GameObject At(GameObject g, float x, float z)
    {
        g.transform.position = new Vector3(x, 1, z);
        return g;
    }
}
