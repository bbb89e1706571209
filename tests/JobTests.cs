/*
 * Plays the example's scenes end to end, one test per job. Every test starts with Play.Load on a
 * build index: 0 for the menu, 1 and 2 for the levels. Many tests then deactivate the hunters with
 * Calm or place objects with Put and Wear. They then drive frames and input through Host and check
 * component fields, active panels and the last stinger clip. The engine keeps one state for the
 * process, so these tests run one at a time, as Play.cs sets.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using Xunit;
using static Play;

/// <summary>
/// One test for each job of shared/JOBS.md, played through the example's scenes from keys.
/// </summary>
public class JobTests
{
    [Fact]
    public void MainMenuStartLoadsTheFirstLevel()
    {
        // Load(0, 1) runs one frame on the menu; start must reach index 1 and bring a
        // PlayerMovement with it.
        Load(0, 1);
        Assert.Equal(0, SceneIndex);
        Host.Command("start");
        Assert.Equal(1, SceneIndex);
        Assert.NotNull(Find<PlayerMovement>());

        // The menu is loaded again so that next, the command the level screens also use, is
        // checked from index 0 as well.
        Load(0, 1);
        Host.Command("next");
        Assert.Equal(1, SceneIndex);
    }

    [Fact]
    public void KeysWalkRelativeToFacingAndShiftSprintsOnStamina()
    {
        Load(1);
        Calm();
        var movement = Player.GetComponent<PlayerMovement>();
        Transform body = movement.bodyObject.transform;

        var yaws = new List<float>();
        // W is held across 60 one-frame runs so the body's yaw can be sampled after every frame;
        // the checks below skip the first 20 samples.
        Keyboard.Press(Key.W);
        for (int i = 0; i < 60; i++)
        {
            Host.Run(1);
            yaws.Add(body.eulerAngles.y);
        }
        Keyboard.Release(Key.W);
        // Plain walking leaves stamina full: 60 frames of W put the player 4.4 to 5 units along +z
        // with the slider still at exactly 1.
        Assert.InRange(Player.transform.position.z, 4.4f, 5f);
        Assert.Equal(1f, movement.staminaSlider.value);
        // The body faces away from the move, +z, and waddles about that.
        Assert.All(yaws.Skip(20), yaw => Assert.InRange(yaw, 155f, 205f));
        Assert.True(yaws.Skip(20).Max() - yaws.Skip(20).Min() > 10);
        Host.Command("- 30");

        // Yaw 90 turns forward to +x, so W must now move along x alone. With shift held for 60
        // frames, the test wants 8 to 10 units, about twice the walk, and stamina down to 0.65 to
        // 0.75.
        Player.transform.rotation = Quaternion.Euler(0, 90, 0);
        Vector3 before = Player.transform.position;
        Host.Command("w+shift 60");
        Vector3 moved = Player.transform.position - before;
        Assert.InRange(moved.x, 8f, 10f);
        Assert.InRange(moved.z, -0.1f, 0.1f);
        Assert.InRange(movement.staminaSlider.value, 0.65f, 0.75f);

        // Lifted to y = 2, the player has to be back at exactly 0 after 30 idle frames, since
        // CharacterController.Move clamps y at 0.
        Player.transform.position = new Vector3(0, 2, 0);
        Host.Command("- 30");
        Assert.Equal(0, Player.transform.position.y);
    }

    [Fact]
    public void EPutsOnTheNearestMaskAndSwapsItForTheNext()
    {
        Load(1);
        Calm();
        var appearance = Player.GetComponent<PlayerAppearanceScript>();
        var interaction = Player.GetComponent<PlayerInteractionScript>();
        GameObject red = GameObject.Find("Red mask");
        MaskInfo redMask = red.GetComponent<GroundMaskScript>().maskInfo;
        var blue = GameObject.Find("Blue mask").GetComponent<GroundMaskScript>();
        MaskInfo blueMask = blue.maskInfo;

        // The blue ground mask's mount point and center point are read before 15 frames run; the
        // first must change local position and the second its yaw.
        Transform bob = blue.mountPointObject.transform, spin = blue.centerPointObject.transform;
        Vector3 height = bob.localPosition;
        float turn = spin.localRotation.eulerAngles.y;
        Host.Run(15);
        Assert.NotEqual(height, bob.localPosition);
        Assert.NotEqual(turn, spin.localRotation.eulerAngles.y);

        // Walking up to the red mask has to show the pickup prompt. One frame of E must then hand
        // its MaskInfo to the player, hide the prompt and play the pickup clip.
        Host.Command("w 60");
        Assert.True(interaction.Panel_PickUpMask.activeSelf);

        Host.Command("e 1");
        Assert.Same(redMask, appearance.currentMaskInfo);
        // Assert.Null would not pass here: the destroyed object is still a reference, and only
        // UnityEngine.Object's == treats it as null.
        Assert.True(red == null);
        Assert.False(interaction.Panel_PickUpMask.activeSelf);
        Assert.Same(interaction.pickupMaskClip, interaction.pickupAudioSource.lastOneShot);
        Transform worn = appearance.mountPointObject.transform.GetChild(0);
        // The worn copy starts at scale 0 and has to reach 1, to three decimals, within 30 frames.
        Assert.Equal(0, worn.localScale.x);
        Host.Run(30);
        Assert.Equal(1, worn.localScale.x, 3);

        // With red already worn, E by the blue mask swaps: the player takes blue, and the ground
        // object now carries red's MaskInfo and stays in the scene.
        Host.Command("a 48");
        Host.Command("e 1");
        Assert.Same(blueMask, appearance.currentMaskInfo);
        Assert.Same(redMask, blue.maskInfo);
        Assert.True(blue != null);
    }

    [Fact]
    public void TheCrowdsOwnMaskHidesThePlayerWhileInsideItsZone()
    {
        Load(1);
        var chaser = Find<EnemyChaser>();
        Put("Chaser", 40, 0);
        Wear("Red mask");
        Put("Player", 0, 9);
        Transform civilian = GameObject.Find("Civilian 0").transform;
        Vector3 orbit = civilian.localPosition;

        // Starting from (0, 9), 20 frames of W take the player into the zone. There both
        // PlayerDetectionChecker and EnemyChaser must report safe, and player and civilian both
        // dance with the Dance float at 0.33 while the civilian moves.
        Host.Command("w 20");
        Assert.True(Player.GetComponent<PlayerDetectionChecker>().isPlayerSafe);
        Assert.True(chaser.isPlayerSafe);
        Assert.Equal(0.33f, Player.GetComponent<Animator>().GetFloat("Dance"));
        Assert.NotEqual(orbit, civilian.localPosition);
        Assert.Equal(0.33f, civilian.GetComponent<Animator>().GetFloat("Dance"));

        // Walking back out clears safety in both. Walking in again restores it, and after
        // switching to the blue mask, walking out also leaves it false.
        Host.Command("s 40");
        Assert.False(Player.GetComponent<PlayerDetectionChecker>().isPlayerSafe);
        Assert.False(chaser.isPlayerSafe);

        Host.Command("w 40");
        Assert.True(Player.GetComponent<PlayerDetectionChecker>().isPlayerSafe);
        Wear("Blue mask");
        Host.Command("s 40");
        Assert.False(Player.GetComponent<PlayerDetectionChecker>().isPlayerSafe);
    }

    [Fact]
    public void AnUnsafePlayerInABeamIsDetected()
    {
        Load(1);
        // Only the chaser is deactivated, leaving the beam's DetectorTrigger live for a player set
        // on its x and z.
        GameObject.Find("Chaser").SetActive(false);
        Transform beam = Find<DetectorTrigger>().transform;
        Put("Player", beam.position.x, beam.position.z);

        Host.Run(1);
        // One frame is enough to lose: the lose panel shows, movement is switched off and the
        // game-over clip becomes the stinger. After that, 30 frames of D leave the position
        // untouched.
        Assert.True(Lost);
        Assert.False(Player.GetComponent<PlayerMovement>().allowMovement);
        Assert.Same(Find<AudioLayerFader>().gameOverCLip, Stinger);
        Vector3 caught = Player.transform.position;
        Host.Command("d 30");
        Assert.Equal(caught, Player.transform.position);
    }

    [Fact]
    public void TheChaserCatchesAnUnsafePlayerSpeedingUpOnLoudSteps()
    {
        Load(1, 1);
        var chaser = Find<EnemyChaser>();
        var agent = chaser.GetComponent<NavMeshAgent>();
        float start = Vector3.Distance(chaser.transform.position, Player.transform.position);

        // Within 60 frames the chaser has to close more than 3 units and raise its agent speed
        // above initialSpeed. Its steps must play MechFootDownClip at a pitch between 0.75 and 1.1
        // but not 1.
        Host.Run(60);
        Assert.True(Vector3.Distance(chaser.transform.position, Player.transform.position) < start - 3);
        Assert.True(agent.speed > chaser.initialSpeed);
        var steps = chaser.GetComponent<AudioSource>();
        Assert.Same(chaser.GetComponent<ChaserMechSteps>().MechFootDownClip, steps.lastOneShot);
        Assert.InRange(steps.pitch, 0.75f, 1.1f);
        Assert.NotEqual(1f, steps.pitch);

        Host.Run(150);
        Assert.True(Lost);
        Assert.True(Vector3.Distance(chaser.transform.position, Player.transform.position) <= chaser.catchDistance);
        Assert.Same(Find<AudioLayerFader>().gameOverCLip, Stinger);
    }

    [Fact]
    public void TheGoalStopsTheHuntersAndWinsTheLevelOrTheGame()
    {
        foreach (int level in new[] { 1, 2 })
        {
            // Both levels use the same start, (3, 20.5), and 20 frames of A to reach the goal.
            Load(level);
            GameManager manager = GameManager.instance;
            var music = Find<AudioLayerFader>();
            Put("Player", 3, 20.5f);
            Host.Command("a 20");
            // Find skips inactive and destroyed objects, so null means no active chaser, spotlight
            // or detector AI remains.
            Assert.Null(Find<EnemyChaser>());
            Assert.Null(Find<SpotlightAI>());
            Assert.Null(Find<DetectorsAI>());
            Assert.False(Player.GetComponent<PlayerMovement>().allowMovement);
            // Level 1 must show Panel_Win with successClip, and level 2 Panel_WinGame with
            // winClip.
            Assert.Equal(level == 1, manager.Panel_Win.activeSelf);
            Assert.Equal(level == 2, manager.Panel_WinGame.activeSelf);
            Assert.Same(level == 1 ? music.successClip : music.winClip, Stinger);
        }
    }

    [Fact]
    public void ScreenButtonsRestartGoOnAndReturnToTheMenu()
    {
        Load(1);
        GameManager first = GameManager.instance;
        Put("Player", 5, 5);
        // Restart reloads index 1: the old GameManager compares equal to null, a new instance
        // replaces it, and the player put at (5, 5) is back at the origin.
        Host.Command("restart");
        Assert.Equal(1, SceneIndex);
        Assert.True(first == null);
        Assert.NotSame(first, GameManager.instance);
        Assert.Equal(Vector3.zero, Player.transform.position);

        Host.Command("next");
        Assert.Equal(2, SceneIndex);
        Host.Command("menu");
        Assert.Equal(0, SceneIndex);
        Assert.NotNull(Find<StartManager>());
    }

    [Fact]
    public void TheIntenseLayerFadesInNearTheChaserAndOutAgain()
    {
        // After one frame both music layers play at volumes 1 and 0. The chaser script is disabled
        // and its agent stopped so it holds its place.
        Load(1, 1);
        var music = Find<AudioLayerFader>();
        Assert.True(music.baseLayer.isPlaying && music.addLayer.isPlaying);
        Assert.Equal(new[] { 1f, 0f }, new[] { music.baseLayer.volume, music.addLayer.volume });
        Find<EnemyChaser>().enabled = false;
        GameObject.Find("Chaser").GetComponent<NavMeshAgent>().isStopped = true;

        // At (8, 0), 120 frames bring both layers to their intense volumes. Back at the origin,
        // the added layer is midway, 0.3 to 0.7, after 60 frames and at normal volume after 120.
        Put("Player", 8, 0);
        Host.Run(120);
        Assert.Equal(new[] { music.baseIntenseVol, music.addedIntenseVol }, new[] { music.baseLayer.volume, music.addLayer.volume });

        Put("Player", 0, 0);
        Host.Run(60);
        Assert.InRange(music.addLayer.volume, 0.3f, 0.7f);
        Host.Run(60);
        Assert.Equal(new[] { music.baseNormalVol, music.addedNormalVol }, new[] { music.baseLayer.volume, music.addLayer.volume });
    }

    [Fact]
    public void TheLevelOpensOnTheGoalThenTheGameplayCameraFollows()
    {
        // One frame in, the goal camera outranks the player camera, no active Main Camera exists,
        // and 20 frames of D must not move the player.
        Load(1, 1);
        Calm();
        CinemachineVirtualCamera goalCamera = GameObject.Find("Goal VCam").GetComponent<CinemachineVirtualCamera>();
        CinemachineVirtualCamera playerCamera = GameObject.Find("Player VCam").GetComponent<CinemachineVirtualCamera>();
        Assert.True(goalCamera.Priority > playerCamera.Priority);
        Assert.Null(GameObject.Find("Main Camera"));
        Host.Command("d 20");
        Assert.Equal(Vector3.zero, Player.transform.position);

        Host.Run(30);
        // Thirty frames later the priorities have swapped. Sixty after that, both virtual cameras
        // and the intro CinemachineBrain are off and Main Camera is active.
        Assert.True(goalCamera.Priority < playerCamera.Priority);
        Host.Run(60);
        Assert.False(goalCamera.enabled || playerCamera.enabled);
        Assert.False(GameObject.Find("Intro Camera").GetComponent<CinemachineBrain>().enabled);
        Transform follow = GameObject.Find("Main Camera").transform;

        // Main Camera must then follow at the player's x, a height of 10 and 10 behind on z, each
        // within 0.1. The side camera must track x within 0.5.
        Host.Command("d 60");
        Host.Run(90);
        Vector3 player = Player.transform.position;
        Assert.True(player.x > 4);
        Assert.Equal(player.x, follow.position.x, 0.1);
        Assert.Equal(10, follow.position.y);
        Assert.Equal(player.z - 10, follow.position.z, 0.1);
        Assert.Equal(player.x, GameObject.Find("Side Camera").transform.position.x, 0.5);
        Assert.Equal(new Vector3(0, 2.5f, 0), GameObject.Find("Marker").transform.position);
    }

    [Fact]
    public void WalkingIntoALooseCratePushesItSideways()
    {
        Load(1);
        Calm();
        // Find<Rigidbody> gives the first active Rigidbody, here the crate. 40 frames of A must
        // shove it left past its start at x = -3 with no vertical velocity.
        var crate = Find<Rigidbody>();
        Host.Command("a 40");
        Assert.True(crate.velocity.x < 0);
        Assert.True(crate.transform.position.x < -3);
        Assert.Equal(0, crate.velocity.y);
    }
}
