/*
 * Builds each scene of the game in code. Every builder empties the click table, creates named
 * objects at world positions, attaches the game's scripts, fills their fields and registers what
 * each button calls. Public fields are set directly and private ones through Set, by reflection.
 * Small helpers make plain objects, physics bodies, trigger markers, beacons, labels and clips
 * that have only a name and a length. AddComponent wakes a scene object's script at once, so
 * fields assigned after AddComponent are still empty during Awake and are first seen in Start,
 * which the next frame runs. Prefabs made with CreatePrefab stay out of the scene until copied in,
 * so their scripts wake only then.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds the game's three scenes, in build order, from the project's own scripts. Art and sound
/// are blank placeholders: clips have only a name and a length.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// What each button of the current scene calls when clicked.
    /// </summary>
    public static readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();

    public static void Menu()
    {
        // Clearing drops the last scene's buttons, whose actions belong to that scene's scripts.
        clicks.Clear();
        GameObject canvas = Make("Canvas", Vector3.zero, null);
        canvas.AddComponent<Canvas>();
        // MainMenu sits on the canvas. Both buttons call its methods rather than anything on their
        // own scripts.
        MainMenu menu = canvas.AddComponent<MainMenu>();
        StartButton start = Make("START", new Vector3(0, 40, 0), canvas.transform).AddComponent<StartButton>();
        start.animator = start.gameObject.AddComponent<Animator>();
        start.txt = Text(start.gameObject, "START");
        clicks[start.gameObject] = menu.PlayGame;
        QuitButton quit = Make("QUIT", new Vector3(0, -40, 0), canvas.transform).AddComponent<QuitButton>();
        quit.animator = quit.gameObject.AddComponent<Animator>();
        quit.txt = Text(quit.gameObject, "QUIT");
        clicks[quit.gameObject] = menu.QuitGame;

        // In the background a walker goes to its chair, sits a while, then walks between the beacons.
        Chair chair = Marker("introChair", "chair", new Vector3(0, 0, 1), 0.5f).AddComponent<Chair>();
        // The two beacons name each other, which closes a loop of two between x 0 and x -4 at z
        // 4.5.
        BeaconBehavior near = Beacon("introBeacon", 0, 4.5f), far = Beacon("farBeacon", -4, 4.5f);
        near.beacon = far;
        far.beacon = near;
        GameObject walker = Body("walker", "Untagged", new Vector3(4, 0, 1));
        Intro intro = walker.AddComponent<Intro>();
        intro.myChair = chair;
        intro.shittinTime = 2f;
    }

    public static void Office()
    {
        clicks.Clear();
        GameObject canvasObject = Make("Canvas", Vector3.zero, null);
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        HUD hud = canvasObject.AddComponent<HUD>();
        // The popup is a prefab kept out of the scene and handed to HUD's private field. Its
        // MessagePopup wakes only when a copy is made, and copies keep the 200 by 50 size.
        GameObject message = GameObject.CreatePrefab("fartMessage");
        message.AddComponent<TextMeshProUGUI>().rectTransform.sizeDelta = new Vector2(200, 50);
        message.AddComponent<MessagePopup>();
        Set(hud, "fartMessage", message);

        // gameGUI groups the meter and both counters apart from the pause screen, and PauseMenu is
        // given both groups.
        GameObject gameGUI = Make("gameGUI", Vector3.zero, canvas.transform);
        Image fartmeter = Make("fartmeter", Vector3.zero, gameGUI.transform).AddComponent<Image>();
        TextMeshProUGUI prodnumber = Text(Make("prodnumber", Vector3.zero, gameGUI.transform), "100");
        TextMeshProUGUI slapnumber = Text(Make("slapnumber", Vector3.zero, gameGUI.transform), "0");
        GameObject pauseScreen = Make("pauseScreen", Vector3.zero, canvas.transform);
        GameObject resume = Make("Resume", Vector3.zero, pauseScreen.transform);
        Text(resume, "Resume");
        GameObject quit = Make("Quit", Vector3.zero, pauseScreen.transform);
        Text(quit, "Quit");
        // Hidden from the start, so Resume and Quit can't be found or clicked until a script
        // activates the pause screen.
        pauseScreen.SetActive(false);
        // PauseMenu sits on its own root object rather than under pauseScreen or gameGUI, so
        // hiding either one leaves it active and still updating.
        PauseMenu pause = Make("PauseMenu", Vector3.zero, null).AddComponent<PauseMenu>();
        pause.PauseScreen = pauseScreen;
        pause.gameGUI = gameGUI;
        clicks[resume] = pause.ResumeGame;
        clicks[quit] = pause.QuitGame;

        Chair chairGary = Marker("chairGary", "chair", new Vector3(-3, 0, 1.5f), 0.5f).AddComponent<Chair>();
        // A 90 degree turn about y turns this chair's forward from (0, 0, 1) to (1, 0, 0).
        chairGary.transform.rotation = Quaternion.Euler(0, 90, 0);
        Chair chairLinda = Marker("chairLinda", "chair", new Vector3(5, 0, 1), 0.5f).AddComponent<Chair>();
        Marker("pinnacle", "pinnacle", new Vector3(3, 0, 3), 0.8f);
        // Marker makes a trigger. Turning that off leaves the pillar as the only solid marker,
        // tagged wall.
        Marker("pillar", "wall", new Vector3(7, 0, 6), 0.8f).GetComponent<SphereCollider>().isTrigger = false;
        // Back to the chairs the beacons lead across the pinnacle; Zombie branches from c and d.
        BeaconBehavior a = Beacon("pointa", -5, 8), b = Beacon("pointb", 5, 8), c = Beacon("pointc", -5, 3);
        BeaconBehavior d = Beacon("pointd", 5, 3), f = Beacon("pointf", -5, -3), g = Beacon("pointg", 5, -3);
        // Traced: a at (-5, 8) leads to c, b to d, f to c and g to d. c at (-5, 3) and d at (5, 3)
        // name each other, so every chain ends in the c and d loop.
        a.beacon = c;
        b.beacon = d;
        c.beacon = d;
        d.beacon = c;
        f.beacon = c;
        g.beacon = d;

        GameObject man = Body("fartman2", "player", new Vector3(-1.4f, 0, 1.5f));
        man.layer = 3;
        // Body already gave the player a solid sphere. This adds a second, trigger sphere of
        // radius 2.5, and GetComponent<SphereCollider> still returns the solid one, because it
        // came first.
        Range(man, 2.5f);
        man.AddComponent<AudioSource>();
        player p = man.AddComponent<player>();
        // Make sets the position after the parent, so this is a world position: the anus sits 0.6
        // back in z, at local (0, 0, -0.6).
        p.anus = Make("anus", new Vector3(-1.4f, 0, 0.9f), man.transform);
        // The poop prefab gets a 0.3 trigger and a brown material. Instantiate gives each copy its
        // own Material, so changing one copy's colour leaves the others alone.
        p.poop = GameObject.CreatePrefab("poop");
        p.poop.AddComponent<Poop>();
        Range(p.poop, 0.3f);
        p.poop.AddComponent<Renderer>().material.color = new Color(0.4f, 0.25f, 0.1f, 1);
        p.fartmeter = fartmeter;
        p.prodnumber = prodnumber;
        p.slapnumber = slapnumber;
        Set(p, "canvas", canvas);
        // The clip lengths come out at 0.5, 1, 1.5 and 2.5 seconds, read back as samples over
        // 44100.
        Set(p, "miniFart", Clip("miniFart", 0.5f));
        Set(p, "weakFart", Clip("weakFart", 1f));
        Set(p, "mediumFart", Clip("mediumFart", 1.5f));
        Set(p, "epicFart", Clip("epicFart", 2.5f));

        // Both coworkers share one red bubble prefab.
        GameObject bubble = GameObject.CreatePrefab("emotionBubble");
        bubble.AddComponent<Renderer>().material.color = new Color(1, 0, 0, 1);
        // Coworkers start at z 10, away from their chairs near z 1.
        Coworker("Gary", new Vector3(-3, 0, 10), chairGary, bubble);
        Coworker("Linda", new Vector3(8, 0, 10), chairLinda, bubble);
    }

    public static void Tally()
    {
        clicks.Clear();
        ScoreTally tally = Make("ScoreTally", Vector3.zero, null).AddComponent<ScoreTally>();
        // The six labels are children of the tally object and start empty, showing as "text f1: "
        // until something sets them.
        tally.f1 = Text(Make("f1", Vector3.zero, tally.transform), "");
        tally.f2 = Text(Make("f2", Vector3.zero, tally.transform), "");
        tally.f3 = Text(Make("f3", Vector3.zero, tally.transform), "");
        tally.f4 = Text(Make("f4", Vector3.zero, tally.transform), "");
        tally.s1 = Text(Make("s1", Vector3.zero, tally.transform), "");
        tally.p1 = Text(Make("p1", Vector3.zero, tally.transform), "");
    }

    /// <summary>
    /// Sets a field as the scene loader does, private ones included.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // Private fields of base classes are not found. A misspelt name makes GetField return null
        // and SetValue throw NullReferenceException, and a value of the wrong type throws
        // ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// A coworker is a drone-tagged body with a sound source, a sensor child holding WallDetect and
    /// a 0.4 trigger, and a head child 1.6 above the start. Zombie is added, and so woken, before
    /// employee, so an employee looked up during Zombie's Awake is not there yet.
    /// </summary>
    static void Coworker(string name, Vector3 start, Chair chair, GameObject bubble)
    {
        GameObject body = Body(name, "drone", start);
        body.AddComponent<AudioSource>();
        GameObject sensor = Make(name + "Sensor", start, body.transform);
        sensor.AddComponent<WallDetect>();
        Range(sensor, 0.4f);
        Zombie zombie = body.AddComponent<Zombie>();
        zombie.myChair = chair;
        zombie.emotionGlobe = bubble;
        zombie.employeeHead = Make(name + "Head", start + new Vector3(0, 1.6f, 0), body.transform);
        OfficeDroneEmployee voice = ScriptableObject.CreateInstance<OfficeDroneEmployee>();
        voice.employeeName = name;
        voice.assignedChair = chair;
        // The voice asset gets seven one-second clips named after the coworker, such as "Gary
        // chase".
        foreach (string clip in new[] { "response1", "response2", "response3", "response4", "chase", "inTheShit", "slappy" })
        {
            Set(voice, clip, Clip(name + " " + clip, 1f));
        }
        body.AddComponent<employee>().voicePhrases = voice;
    }

    /// <summary>
    /// The parent is set before the position, so the given position is a world position, converted
    /// to local against the parent.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// A tagged object with a Rigidbody, a solid SphereCollider and an Animator.
    /// </summary>
    static GameObject Body(string name, string tag, Vector3 position)
    {
        GameObject go = Make(name, position, null);
        go.tag = tag;
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>();
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// A tagged object whose only collider is a trigger sphere of the given radius.
    /// </summary>
    static GameObject Marker(string name, string tag, Vector3 position, float radius)
    {
        GameObject go = Make(name, position, null);
        go.tag = tag;
        Range(go, radius);
        return go;
    }

    static BeaconBehavior Beacon(string name, float x, float z)
    {
        // Beacons lie at y 0 with a 0.5 trigger and the beacon tag. The caller sets their links.
        return Marker(name, "beacon", new Vector3(x, 0, z), 0.5f).AddComponent<BeaconBehavior>();
    }

    static void Range(GameObject go, float radius)
    {
        SphereCollider range = go.AddComponent<SphereCollider>();
        range.isTrigger = true;
        range.radius = radius;
    }

    static TextMeshProUGUI Text(GameObject go, string text)
    {
        TextMeshProUGUI label = go.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Mono at 44100 samples a second: 1.5 seconds gives 66150 samples, which the clip reads
        // back as a length of 1.5.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
