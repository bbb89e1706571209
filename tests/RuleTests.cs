/*
 * Checks the branches behind the jobs one rule at a time. Each test loads a scene through
 * Play.Load and changes one condition, such as the last scene, an empty stamina bar, a mask, a
 * detector flag or a crate's layer. It then runs frames through Host and asserts on fields,
 * positions or captured log text. Several tests reuse distances and frame counts from JobTests to
 * tell one branch from another, such as walking pace against sprinting pace.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Play;

/// <summary>
/// The rules and branches the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void LoadNextSceneOnTheLastSceneLogsAndStays()
    {
        // Index 2 is the last scene, so LoadNextScene on a StartManager added at runtime has to
        // log "No next scene found", captured by Play.Log, and leave the index at 2.
        Load(2, 1);
        var menu = new GameObject("Buttons").AddComponent<StartManager>();
        string log = Log(() =>
        {
            menu.LoadNextScene();
            Host.Run(1);
        });
        Assert.Equal(2, SceneIndex);
        Assert.Contains("No next scene found", log);
    }

    [Fact]
    public void AnEmptyStaminaStopsSprintingUntilItIsFullAgain()
    {
        Load(1);
        Calm();
        var movement = Player.GetComponent<PlayerMovement>();
        // Returns how far 30 frames of A with shift take the player left, followed by 20 idle
        // frames before the next call.
        float Sprint()
        {
            float x = Player.transform.position.x;
            Host.Command("a+shift 30");
            Host.Command("- 20");
            return x - Player.transform.position.x;
        }

        // 210 frames of sprinting empty the bar and turn its fill yellow; 230 idle frames still
        // leave it below 1.
        Host.Command("a+shift 210");
        Assert.Equal(Color.yellow, movement.staminaSliderFillImage.color);
        Host.Command("- 230");
        Assert.True(movement.staminaSlider.value < 1);
        // Exhausted, a 30-frame sprint covers only 2 to 2.6 units, the walking pace (JobTests
        // walks 4.4 to 5 in 60 frames), and the fill stays yellow.
        Assert.InRange(Sprint(), 2f, 2.6f);
        Assert.Equal(Color.yellow, movement.staminaSliderFillImage.color);

        // Sixty more idle frames fill the bar and turn it green, and the sprint then covers more
        // than 3.5 units.
        Host.Command("- 60");
        Assert.Equal(1f, movement.staminaSlider.value);
        Assert.Equal(Color.green, movement.staminaSliderFillImage.color);
        Assert.True(Sprint() > 3.5f);
    }

    [Fact]
    public void ASwapTakesTheNearestMaskAndDestroyMaskOnPickupRemovesTheGroundOne()
    {
        Load(1);
        Calm();
        var appearance = Player.GetComponent<PlayerAppearanceScript>();
        var blue = GameObject.Find("Blue mask").GetComponent<GroundMaskScript>();
        MaskInfo blueMask = blue.maskInfo, redMask = GameObject.Find("Red mask").GetComponent<GroundMaskScript>().maskInfo;
        // Blue is put exactly 1 unit from the player (0.8 on x, 0.6 on z), yet the first E still
        // takes red, so red lies nearer and blue stays.
        Put("Blue mask", 0.8f, 4);
        Put("Player", 0, 4.6f);
        Host.Run(1);

        Host.Command("e 1");
        Assert.Same(redMask, appearance.currentMaskInfo);
        Assert.True(blue != null);

        // With destroyMaskOnPickup set, the swap for blue removes the ground object instead of
        // leaving red on it.
        Player.GetComponent<PlayerInteractionScript>().destroyMaskOnPickup = true;
        Host.Command("e 1");
        Assert.Same(blueMask, appearance.currentMaskInfo);
        Assert.True(blue == null);
    }

    [Fact]
    public void AnotherMaskInTheCrowdLeavesThePlayerUnsafe()
    {
        Load(1);
        Calm();
        // The same walk into the zone that makes a red-masked player safe leaves a blue-masked one
        // unsafe.
        Wear("Blue mask");
        Put("Player", 0, 9);
        Host.Command("w 20");
        Assert.False(Player.GetComponent<PlayerDetectionChecker>().isPlayerSafe);
    }

    [Fact]
    public void ASafePlayerInABeamIsNotReported()
    {
        Load(1);
        GameObject.Find("Chaser").SetActive(false);
        // Two frames at (0, 10.5) with the red mask come before the player is put on the beam.
        Wear("Red mask");
        Put("Player", 0, 10.5f);
        Host.Run(2);
        Transform beam = Find<DetectorTrigger>().transform;
        Put("Player", beam.position.x, beam.position.z);
        Host.Run(30);
        Assert.False(Lost);
        Assert.True(Player.GetComponent<PlayerMovement>().allowMovement);
    }

    [Fact]
    public void DetectorsSweepBetweenTwoAnglesOrSpinAndSpotlightsWander()
    {
        Load(1, 1);
        GameObject.Find("Chaser").SetActive(false);
        Transform detector = Find<DetectorsAI>().transform;
        Transform spotlight = Find<SpotlightAI>().transform;
        Vector3 lit = spotlight.position;

        Host.Run(120);
        // The detector has to sweep to 45 degrees within 120 frames and to 315, that is -45, after
        // 400 more. The spotlight must leave its spot on an agent path.
        Assert.Equal(45, detector.eulerAngles.y, 0.1);
        Assert.NotEqual(lit, spotlight.position);
        Assert.True(spotlight.GetComponent<NavMeshAgent>().hasPath);
        Host.Run(400);
        Assert.Equal(315, detector.eulerAngles.y, 0.1);

        // With continuousRotate on, 60 frames add 30 degrees of yaw, wrapped at 360: from 315 the
        // check expects 345.
        Engine.Set(Find<DetectorsAI>(), "continuousRotate", true);
        float yaw = detector.eulerAngles.y;
        Host.Run(60);
        Assert.Equal((yaw + 30) % 360, detector.eulerAngles.y, 0.1);
    }

    [Fact]
    public void WhileThePlayerIsSafeTheChaserWandersAwayInsteadOfCatching()
    {
        Load(1);
        GameObject.Find("Detector").SetActive(false);
        Wear("Red mask");
        Put("Player", 0, 12);
        Host.Run(2);
        // The chaser starts 1 unit from a safe player. Over 300 frames, every change of its
        // destination must land more than 5 units from the player.
        Put("Chaser", 1, 12);
        var agent = Find<EnemyChaser>().GetComponent<NavMeshAgent>();
        Vector3 destination = agent.destination;
        for (int i = 0; i < 300; i++)
        {
            Host.Run(1);
            if (agent.destination != destination) Assert.True(Vector3.Distance(agent.destination, Player.transform.position) > 5);
            destination = agent.destination;
        }
        Assert.False(Lost);
    }

    [Fact]
    public void AStingerWithinASecondOfTheLastIsIgnored()
    {
        Load(1, 1);
        var music = Find<AudioLayerFader>();
        // A second stinger in the same frame is dropped. 59 frames later still falls within the
        // second, while 61 frames after the first the win clip is taken.
        GameManager.instance.AudioChangeClip(AudioLayerFader.AudioClips.success);
        GameManager.instance.AudioChangeClip(AudioLayerFader.AudioClips.gameOver);
        Assert.Same(music.successClip, Stinger);
        Host.Run(59);
        GameManager.instance.AudioChangeClip(AudioLayerFader.AudioClips.gameOver);
        Assert.Same(music.successClip, Stinger);
        Host.Run(2);
        GameManager.instance.AudioChangeClip(AudioLayerFader.AudioClips.win);
        Assert.Same(music.winClip, Stinger);
    }

    [Fact]
    public void KinematicBodiesOtherLayersAndDownwardHitsAreNotPushed()
    {
        Load(1);
        Calm();
        var crate = Find<Rigidbody>();
        void NotPushed(string keys)
        {
            Host.Command(keys);
            Assert.Equal(Vector3.zero, crate.velocity);
            Assert.Equal(new Vector3(-3, 0, 0), crate.transform.position);
            Host.Command("- 20");
            Put("Player", 0, 0);
        }

        // NotPushed expects zero velocity and the crate still at (-3, 0, 0), then idles and resets
        // the player. The crate is tried kinematic, then on layer 0, then on Host.PushableLayer
        // with the player coming down on it from y = 0.95.
        crate.isKinematic = true;
        NotPushed("a 40");
        crate.isKinematic = false;
        crate.gameObject.layer = 0;
        NotPushed("a 40");
        crate.gameObject.layer = Host.PushableLayer;
        Player.transform.position = new Vector3(-2.8f, 0.95f, 0);
        NotPushed("a 5");
    }
}
