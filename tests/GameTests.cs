/*
 * Boots the game for each test, drives it with host commands and checks scene objects, screens and
 * static scores. Run sends one command, and any screen containing "error" fails the test. Office
 * and FartAtGary bring the game into known states that several tests start from. Private fields
 * are read by reflection through Get. Tests run one at a time because engine state such as Time,
 * Input, SceneManager and the physics contact set is static and shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game as the console host does and drives it with the host's commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Debug.Log writes to Console.Error, so this silences all game logging for the whole test run.
    /// </summary>
    static GameTests()
    {
        Console.SetError(TextWriter.Null);
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a fresh boot. isPaused
    /// is static, so a test that ends paused could otherwise carry it into the next test.
    /// </summary>
    public GameTests()
    {
        PauseMenu.isPaused = false;
        Host.Boot();
    }

    /// <summary>
    /// Returns the screen, which lists the sounds played since the last command.
    /// </summary>
    static string Run(string command)
    {
        string screen = Host.Command(command);
        // The check is case sensitive, so only a lowercase "error" anywhere on the screen fails
        // the test.
        Assert.DoesNotContain("error", screen);
        return screen;
    }

    static T Get<T>(object target, string field)
    {
        // Finds instance fields, public or not. A misspelt name makes GetField return null, and
        // GetValue then throws, while a wrong T fails at the cast.
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    static T Find<T>(string name)
    {
        // Takes the first object with that name, so names such as "fartMessage(Clone)" must be
        // unique when this is called.
        return GameObject.Find(name).GetComponent<T>();
    }

    static string Text(string name)
    {
        return Find<TextMeshProUGUI>(name).text;
    }


    /// <summary>
    /// The office, after the first clip's length has passed, so the player can walk.
    /// </summary>
    static player Office()
    {
        Run("click START");
        Run("- 30");
        return Find<player>("fartman2");
    }

    /// <summary>
    /// Farts at Gary once he sits beside the player, steps to the frame where he reacts and
    /// returns the screen of that frame.
    /// </summary>
    static string FartAtGary(out int frames)
    {
        Office();
        Run("- 600");
        Run("space 50");
        Run("-");
        string screen = "";
        // Stops when Gary's befarted flag is set or after 90 frames. frames ends as the number of
        // frames stepped, and screen holds the last of them, or "" if he reacted at once.
        for (frames = 0; !Find<Animator>("Gary").GetBool("befarted") && frames < 90; frames++)
        {
            screen = Run("-");
        }
        return screen;
    }

    [Fact]
    public void MenuButtonsSwapLabelsStartAndQuit()
    {
        Run("hover START");
        Run("hover QUIT");
        Assert.Equal("FART", Text("START"));
        Assert.Equal("SHIT", Text("QUIT"));
        Assert.True(Find<Animator>("QUIT").GetBool("Hovering"));
        Run("leave START");
        Run("leave QUIT");
        Assert.Equal("START", Text("START"));
        Assert.Equal("QUIT", Text("QUIT"));
        Run("click START");
        // START loads build index 1, so the game is booted again to test QUIT from the menu.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Host.Boot();
        Run("click QUIT");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void IntroWalkerSitsThenWalksTheBeaconChain()
    {
        // At 1/60 s a frame, 660 frames is 11 s of game time, and the 240 below add 4 s more.
        Run("- 660");
        Intro walker = Find<Intro>("walker");
        Assert.True(walker.myChair.getSat());
        Assert.True(Find<Animator>("walker").GetBool("Sit"));
        Run("- 240");
        Assert.False(walker.myChair.getSat());
        Assert.True(walker.pathing);
        Assert.Equal("farBeacon", Get<BeaconBehavior>(walker, "nextBeacon").name);
        Run("- 540");
        Assert.True(walker.transform.position.x < -2.5f);
        Assert.Equal("introBeacon", Get<BeaconBehavior>(walker, "nextBeacon").name);
    }

    [Fact]
    public void KeysWalkAndTurnThePlayer()
    {
        Transform man = Office().transform;
        Vector3 start = man.position;
        Run("w 30");
        Assert.True(man.position.z > start.z + 1);
        Run("s 60");
        Assert.True(man.position.z < start.z - 1);
        Run("d 30");
        // The expected angles imply a start at 0° and 50° for every 30 frames of turning, so 60
        // frames of a take 50° to -50°, which reads as 310°.
        Assert.Equal(50f, man.eulerAngles.y, 0.5f);
        Run("a 60");
        Assert.Equal(310f, man.eulerAngles.y, 0.5f);
    }

    [Fact]
    public void ReleaseFartsAndHoldsThePlayerStill()
    {
        player p = Office();
        Vector3 start = p.transform.position;
        Run("space 50");
        Assert.Equal(0.49f, p.fartmeter.fillAmount, 3);
        Assert.Contains("sound weakFart", Run("-"));
        Assert.Equal("Beefwhisper...", Text("fartMessage(Clone)"));
        // The test expects the player to stay still for 50 frames after a fart and to walk again
        // after that.
        Run("w 50");
        Assert.Equal(start.z, p.transform.position.z);
        Run("w 20");
        Assert.True(p.transform.position.z > start.z);
    }

    [Fact]
    public void FartLevelFollowsPressure()
    {
        Office();
        string[] clips = { "miniFart", "weakFart", "weakFart", "mediumFart", "mediumFart", "epicFart", "epicFart" };
        string[] notes = { "Squeaker!", "Beefwhisper...", "Beefwhisper...", "Firm Rude", "Firm Rude", "EPIC BEEF", "EPIC BEEF" };
        // held, clips and notes are parallel and bracket each level boundary from both sides: 15
        // and 16, 50 and 51, 85 and 86, with 100 as the top.
        int[] held = { 15, 16, 50, 51, 85, 86, 100 };
        for (int i = 0; i < held.Length; i++)
        {
            Run("space " + held[i]);
            Assert.Contains("sound " + clips[i], Run("-"));
            // Takes the last text found as the newest popup.
            Assert.Equal(notes[i], UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Last().text);
        }
        // One frame past the top plays no fart sound at all.
        Run("space 101");
        Assert.DoesNotContain("sound", Run("-"));
    }

    [Fact]
    public void PopupDriftsFadesAndGoes()
    {
        Office();
        Run("space 20");
        Run("-");
        TextMeshProUGUI popup = Find<TextMeshProUGUI>("fartMessage(Clone)");
        Run("- 30");
        // After 30 frames the popup is expected above y 20 and still opaque, partly faded after
        // 70, and gone after 90.
        Assert.True(popup.transform.position.y > 20);
        Assert.Equal(1f, popup.color.a);
        Run("- 40");
        Assert.InRange(popup.color.a, 0.01f, 0.99f);
        Run("- 20");
        Assert.Null(GameObject.Find("fartMessage(Clone)"));
    }

    [Fact]
    public void HoldingPastTheTopDropsOnePoopARound()
    {
        Office();
        Run("space 110");
        Run("-");
        Run("space 110");
        Run("-");
        // Two holds past the top are expected to leave exactly one Poop.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Poop>());
    }

    [Fact]
    public void CoworkerInRangeReactsAfterTheClip()
    {
        string screen = FartAtGary(out int frames);
        Zombie gary = Find<Zombie>("Gary");
        // At 60 frames a second this is one second after the release, give or take a frame.
        Assert.InRange(frames, 59, 61);
        Assert.Contains("sound Gary response2", screen);
        Assert.Equal(1, gary.behavior);
        Assert.NotNull(GameObject.Find("emotionBubble(Clone)"));
        Assert.Equal(1, Get<int>(Find<player>("fartman2"), "fart2count"));
    }

    [Fact]
    public void ChaserPicksWaypointsBySideOfThePlayer()
    {
        Office();
        // Level 1 makes Gary a chaser, which the check at the end of the test confirms is still
        // behavior 1.
        Find<employee>("Gary").ReactToFart(1);
        Zombie gary = Find<Zombie>("Gary");
        string[] route = { "pinnacle", "pointc", "pointc", "pointd" };
        string[] next = { "pointc", "pointa", "pointf", "pointg" };
        for (int i = 0; i < route.Length; i++)
        {
            // The player is on the +z side for the first two beacons and on the -z side for the
            // last two, so at pointc the next beacon is pointa on one side and pointf on the
            // other.
            GameObject.Find("fartman2").transform.position = new Vector3(-1.4f, 0, i < 2 ? 1.5f : -1.5f);
            // Moving Gary away for one frame ends any contact with the beacon, so placing him on
            // it next starts a new contact (Enter, not Stay).
            gary.transform.position = new Vector3(0, 0, 20);
            Run("-");
            gary.pathing = true;
            gary.transform.position = GameObject.Find(route[i]).transform.position;
            Run("-");
            Assert.Equal(next[i], Get<BeaconBehavior>(gary, "nextBeacon").name);
        }
        Assert.Equal(1, gary.behavior);
    }

    [Fact]
    public void OnlyFartLevelsAngerACoworker()
    {
        Office();
        // Level 6 is outside the fart levels: the expected result is the inTheShit sound, no
        // bubble, behavior 3 and no count added.
        Find<employee>("Linda").ReactToFart(6);
        Assert.Contains("sound Linda inTheShit", Run("-"));
        Assert.Null(GameObject.Find("emotionBubble(Clone)"));
        Assert.Equal(3, Find<Zombie>("Linda").behavior);
        Assert.Equal(0, Get<int>(Find<player>("fartman2"), "fart1count"));
    }

    [Fact]
    public void AngerDrainsAndTheBubbleFadesWithIt()
    {
        Office();
        Zombie linda = Find<Zombie>("Linda");
        Find<employee>("Linda").ReactToFart(3);
        Run("- 60");
        Renderer bubble = Find<Renderer>("emotionBubble(Clone)");
        // After 60 frames, anger has drained to 98 out of 100, and the bubble's alpha is the anger
        // level divided by 100.
        Assert.Equal(0.98f, bubble.material.color.a, 2);
        Assert.Equal(Get<float>(linda, "angerLevel") / 100, bubble.material.color.a, 3);
        linda.SetAnger(0.5f);
        Run("- 20");
        Assert.Null(GameObject.Find("emotionBubble(Clone)"));
        Assert.Equal(3, linda.behavior);
    }

    [Fact]
    public void ChaserSlapsThenHeadsBackByBeacons()
    {
        FartAtGary(out _);
        // The screen of those 30 frames must contain the slap sound, and the slap counter must
        // then read 1.
        Assert.Contains("sound Gary slappy", Run("- 30"));
        Zombie gary = Find<Zombie>("Gary");
        Assert.Equal("1", Text("slapnumber"));
        Assert.Equal(3, gary.behavior);
        Assert.True(gary.pathing);
    }

    [Fact]
    public void CoworkersSitAndTheBlockedOneGoesRoundByThePinnacle()
    {
        Office();
        Zombie linda = Find<Zombie>("Linda");
        bool byBeacons = false, pastPinnacle = false;
        // Steps up to 1000 frames, 10 at a time, until Linda reaches behavior 4. byBeacons is
        // updated first, so pastPinnacle only counts a stretch off the beacons that comes after
        // beacon walking in behavior 3.
        for (int i = 0; i < 100 && linda.behavior != 4; i++)
        {
            Run("- 10");
            byBeacons |= linda.pathing;
            pastPinnacle |= byBeacons && !linda.pathing && linda.behavior == 3;
        }
        Assert.True(byBeacons && pastPinnacle);
        Assert.True(linda.myChair.getSat());
        Assert.True(Find<Zombie>("Gary").myChair.getSat());
        Assert.Equal(4, Find<Zombie>("Gary").behavior);
    }

    [Fact]
    public void PoopSlowsACoworkerUntilItLeaves()
    {
        player p = Office();
        Vector3 start = p.transform.position;
        // The poop is dropped at (-3, 0, 6.6), and the player is then moved back so only the poop
        // lies in Gary's way.
        p.transform.position = new Vector3(-3, 0, 6.6f);
        Run("space 105");
        p.transform.position = start;
        Run("-");
        Zombie gary = Find<Zombie>("Gary");
        string heard = "";
        // Collects the screens of up to 400 frames until Gary's trotSpeed leaves 2, so the
        // inTheShit sound can be found in any of them.
        for (int i = 0; i < 400 && Get<float>(gary, "trotSpeed") == 2; i++)
        {
            heard += Run("-");
        }
        Assert.Equal(1f, Get<float>(gary, "trotSpeed"));
        Assert.Contains("sound Gary inTheShit", heard);
        // 1200 frames is 20 s of game time, after which the speed is expected back at 2.
        Run("- 1200");
        Assert.Equal(2f, Get<float>(gary, "trotSpeed"));
    }

    [Fact]
    public void WallSensorTurnsAndStopsACoworker()
    {
        Office();
        Transform linda = GameObject.Find("Linda").transform;
        // Two frames are stepped so that the first gives a yaw to compare with, and the second is
        // expected to turn Linda by 100° and stop her.
        linda.position = new Vector3(7, 0, 7.1f);
        Run("-");
        float yaw = linda.eulerAngles.y;
        Run("-");
        // % 360 keeps the expected angle in eulerAngles' 0 to 360 range: a yaw of 300 expects 40.
        Assert.Equal((yaw + 100) % 360, linda.eulerAngles.y, 0.5f);
        Assert.Equal(Vector3.zero, Find<Rigidbody>("Linda").velocity);
        Assert.Equal(0f, Find<Animator>("Linda").GetFloat("Speed"));
        // Touching anything else, here the player, leaves Gary walking.
        GameObject.Find("Gary").transform.position = GameObject.Find("fartman2").transform.position + new Vector3(0.8f, 0, 0);
        Run("- 2");
        Assert.NotEqual(Vector3.zero, Find<Rigidbody>("Gary").velocity);
    }

    [Fact]
    public void ProductivityFollowsChairsAndEndsTheRound()
    {
        player p = Office();
        Run("- 60");
        // With both chairs empty, one second takes productivity from 100 to between 99 and 99.2.
        // With both chairs taken, the next second is expected to raise it to between 99.3 and
        // 99.5.
        Assert.InRange(p.productivity, 99f, 99.2f);
        Assert.Equal("99", Text("prodnumber"));
        Find<Zombie>("Gary").myChair.setSat(true);
        Find<Zombie>("Linda").myChair.setSat(true);
        Run("- 60");
        Assert.InRange(p.productivity, 99.3f, 99.5f);
        Run("space 110");
        // A poop has just been dropped, and zero productivity ends the round on the next frame,
        // loading the tally scene (index 2) with crapped at 1.
        p.productivity = 0;
        Run("-");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Score.crapped);
        Assert.Equal(0, Score.slapscore);
    }

    [Fact]
    public void EscPausesAndResumes()
    {
        player p = Office();
        Run("esc");
        Assert.True(PauseMenu.isPaused);
        Assert.Null(GameObject.Find("prodnumber"));
        Assert.Equal(0f, Time.timeScale);
        float time = Time.time;
        Vector3 start = p.transform.position;
        Run("w 30");
        // Time.Advance adds timeScale / 60 a frame, so with timeScale 0 the clock does not move.
        Assert.Equal(time, Time.time);
        Assert.Equal(start, p.transform.position);
        Run("esc");
        Assert.False(PauseMenu.isPaused);
        Assert.NotNull(GameObject.Find("prodnumber"));
        Run("-");
        Run("esc");
        Run("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Resume"));
        Run("-");
        Run("esc");
        Run("click Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TallyShowsTheCountsAndReturnsToTheMenu()
    {
        Score.fart1score = 2;
        Score.slapscore = 3;
        Score.crapped = 0;
        // Scores are set directly, and Load builds the tally scene at once, unlike LoadScene,
        // which only queues the index. The frame after that fills in the texts.
        SceneManager.Load(2);
        Run("-");
        Assert.Equal("Squeakers landed: 2", Text("f1"));
        Assert.Equal("You were slapped 3 times!", Text("s1"));
        Assert.Equal("", Text("p1"));
        Score.crapped = 1;
        SceneManager.Load(2);
        Run("-");
        Assert.Equal("You even crapped on the floor!", Text("p1"));
        Run("esc");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void DroneControllerReactsToLevelsOneToFour()
    {
        Office();
        DroneController drone = GameObject.Find("Linda").AddComponent<DroneController>();
        foreach (string clip in new[] { "hey", "breakfast", "gross", "niceBeef" })
        {
            // Each clip is one second long: 44100 samples of one channel at 44100 Hz.
            Scenes.Set(drone, clip, AudioClip.Create(clip, 44100, 1, 44100, false));
        }
        Run("-");
        // Level 0 is expected to play nothing and leave befarted unset, while level 3 plays only
        // "gross" and makes Linda a chaser.
        drone.ReactToFart(0);
        Assert.Empty(Find<AudioSource>("Linda").played);
        Assert.False(Find<Animator>("Linda").GetBool("befarted"));
        drone.ReactToFart(3);
        Assert.Equal("gross", Find<AudioSource>("Linda").played.Single().name);
        Assert.True(Find<Animator>("Linda").GetBool("befarted"));
        Assert.Equal(1, Find<Zombie>("Linda").behavior);
    }
}
