/*
 * Builds small scenes from the project's scripts and drives them through Engine, checking the
 * camera follow, the rotating obstacle, chunk scoring and removal, the falling layer, the gizmo
 * pass and the ad calls. The constructor empties the static scene and PlayerPrefs and captures
 * standard output before each test. The helpers build the ball, a chunk under its manager, the
 * follow camera, the obstacle and the ad manager. Checks step Engine.Frame, which calls Start
 * before Update, then read positions, fields or printed lines; Printed drains the capture, so each
 * AssertPrinted sees only what came since the previous read.
 */
using System;
using System.IO;
using System.Linq;
using EndlessManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every one; Clear also
    /// removes objects kept by DontDestroyOnLoad, and because the engine's state is static the
    /// tests run without parallelism.
    /// </summary>
    public JobTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    static Player_Controller Ball()
    {
        Player_Controller player = new GameObject("Ball").AddComponent<Player_Controller>();
        player.gameObject.AddComponent<Rigidbody>();
        player.FireObject = new[] { new GameObject("Fire1"), new GameObject("Fire2"), new GameObject("Fire3") };
        player.currentScoreText = new GameObject("Score").AddComponent<Text>();
        return player;
    }

    /// <summary>
    /// Awake runs inside AddComponent, before the chunk is parented, so only frames from the first
    /// on see the manager as its parent; the chunk sits at the origin.
    /// </summary>
    static Chunk Chunk(Player_Controller player, int endlessMode)
    {
        Chunk_Manager manager = new GameObject("Chunk Manager").AddComponent<Chunk_Manager>();
        manager.Player = player.gameObject;
        manager.endlessMode = endlessMode;
        Chunk chunk = new GameObject("Chunk").AddComponent<Chunk>();
        chunk.transform.parent = manager.transform;
        chunk.xSize = chunk.ySize = chunk.zSize = 10;
        return chunk;
    }

    static Camera Follow(Player_Controller player, float fovMultiplier)
    {
        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 5, -10);
        Camera_Behavior follow = camera.AddComponent<Camera_Behavior>();
        follow.player = player.gameObject;
        follow.fovMultiplier = fovMultiplier;
        return camera.AddComponent<Camera>();
    }

    /// <summary>
    /// The ball is teleported, not driven: the frame still adds velocity times 0.02, which is zero
    /// here unless a test sets a velocity.
    /// </summary>
    static void MoveTo(Component thing, float x, float y, float z)
    {
        thing.transform.position = new Vector3(x, y, z);
        Engine.Frame(0.02f);
    }

    static rotateObject Obstacle(out Collider arm, out Collider wall)
    {
        rotateObject obstacle = new GameObject("Obstacle").AddComponent<rotateObject>();
        obstacle.speed = 90;
        arm = new GameObject("Arm").AddComponent<Collider>();
        arm.transform.parent = obstacle.transform;
        wall = new GameObject("Wall").AddComponent<Collider>();
        wall.gameObject.AddComponent<ChangeDirection>();
        return obstacle;
    }

    /// <summary>
    /// The one frame starts AdmobSetting, so its ad requests, and the lines they print, have
    /// already happened when this returns.
    /// </summary>
    static AdmobSetting Ads(string adUnitId)
    {
        AdmobSetting ads = new GameObject("Ads").AddComponent<AdmobSetting>();
        ads.interstitial_Android = ads.Banner_Android = ads.Rv_Android = adUnitId;
        Engine.Frame(0.02f);
        return ads;
    }

    string Printed()
    {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    void AssertPrinted(params string[] messages)
    {
        string printed = Printed();
        Assert.All(messages, message => Assert.Contains(message, printed));
    }

    [Fact]
    public void CameraKeepsItsGapDampsXAndHoldsWhileJumping()
    {
        Player_Controller player = Ball();
        Camera camera = Follow(player, 2);
        // This first frame starts the follow script with the ball at the origin and the camera at
        // (0, 5, -10).
        Engine.Frame(0.02f);
        MoveTo(player, 3, 1, 20);
        // y and z keep the start gap, 1 + 5 = 6 and 20 - 10 = 10, while x is expected at 2 rather
        // than the ball's 3.
        Assert.Equal(new Vector3(2, 6, 10), camera.transform.position);
        player.isJump = true;
        // With isJump set, moving the ball to z 40 is expected to leave the camera where it was.
        MoveTo(player, 0, 0, 40);
        Assert.Equal(new Vector3(2, 6, 10), camera.transform.position);
    }

    [Fact]
    public void CameraWidensTheViewWhileBoostingAndEasesBack()
    {
        Player_Controller player = Ball();
        Camera camera = Follow(player, 2);
        player.zVelocity = 20;
        player.isBoosting = true;
        player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 30);
        Engine.Frame(0.02f);
        // The view is expected to rise from 60 to 60.5 in one boosting frame, settle at 65 after
        // 200 more, and drop to 64.5 in the first frame after the boost ends.
        Assert.Equal(60.5f, camera.fieldOfView, 3);
        for (int i = 0; i < 200; i++)
        {
            Engine.Frame(0.02f);
        }
        Assert.Equal(65f, camera.fieldOfView, 3);
        player.isBoosting = false;
        Engine.Frame(0.02f);
        Assert.Equal(64.5f, camera.fieldOfView, 3);
    }

    [Fact]
    public void AnObstacleHittingTheWallTurnsTheOtherWayUntilItHitsAgain()
    {
        rotateObject obstacle = Obstacle(out Collider arm, out Collider wall);
        // Start and Update both run in this frame, so speed 90 times direction 1 times 0.5 s turns
        // the obstacle 45 degrees.
        Engine.Frame(0.5f);
        Assert.Equal(45, obstacle.transform.eulerAngles.y);
        // Only the wall has a script, so of the two OnCollisionEnter calls it is the wall's
        // ChangeDirection that gets one, carrying the arm's collider; the next half second then
        // turns -45 degrees, back to 0.
        Engine.Collide(arm, wall);
        Engine.Frame(0.5f);
        Assert.Equal(-1, obstacle.direction);
        Assert.Equal(0, obstacle.transform.eulerAngles.y);
        Engine.Collide(arm, wall);
        Assert.Equal(1, obstacle.direction);
    }

    [Fact]
    public void ABallTouchingTheWallFlipsNothing()
    {
        rotateObject obstacle = Obstacle(out Collider arm, out Collider wall);
        // Renaming the arm's object to Ball is the only change from the test above, and the
        // direction is expected to stay 1.
        arm.gameObject.name = "Ball";
        Engine.Collide(arm, wall);
        Assert.Equal(1, obstacle.direction);
    }

    [Fact]
    public void PassingAChunkAlongZScoresOnceClearsTheJumpAndDeletesItZSizeLater()
    {
        // With the chunk at the origin and zSize 10, the score is expected to go from 12 to 12 +
        // Level 3 = 15, once, by z 10.
        PlayerPrefs.SetInt("Level", 3);
        PlayerPrefs.SetInt("Current_Score", 12);
        Player_Controller player = Ball();
        Chunk chunk = Chunk(player, 2);
        // Starting at z -1, behind the chunk, with isJump set, the text is still null before the
        // ball passes it.
        MoveTo(player, 0, 0, -1);
        player.isJump = true;
        Assert.Null(player.currentScoreText.text);
        MoveTo(player, 0, 0, 1);
        MoveTo(player, 0, 0, 10);
        Assert.Equal("15", player.currentScoreText.text);
        Assert.Equal(15, PlayerPrefs.GetInt("Current_Score", 0));
        Assert.False(player.isJump);
        Assert.True(chunk != null);
        // A Destroy during a frame takes effect at that frame's end, so at z 11 the chunk already
        // compares equal to null when MoveTo returns, while at z 10 it remained.
        MoveTo(player, 0, 0, 11);
        Assert.True(chunk == null);
    }

    [Fact]
    public void UnsetLevelAndScoreCountAsOneAndZero()
    {
        Player_Controller player = Ball();
        Chunk(player, 2);
        // With neither key set, the expected score is 0 + 1.
        MoveTo(player, 0, 0, 1);
        Assert.Equal("1", player.currentScoreText.text);
    }

    [Theory]
    [InlineData(0, -1)]
    [InlineData(1, 0)]
    [InlineData(2, 1)]
    [InlineData(4, 2)]
    public void OneFireEffectShowsForThePerfectStreak(int perfectNo, int shown)
    {
        // Every effect starts active, so the second assert checks that the others were turned off:
        // 1 and 2 pick the first and second effect, 4 is expected to show the third, and 0 shows
        // none.
        Player_Controller player = Ball();
        Chunk(player, 2);
        player.perfectNo = perfectNo;
        MoveTo(player, 0, 0, 1);
        Assert.Equal(shown, Array.FindIndex(player.FireObject, fire => fire.activeSelf));
        Assert.Equal(shown < 0 ? 0 : 1, player.FireObject.Count(fire => fire.activeSelf));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void AlongXAndYAChunkGoesThreeSizesBehindWithoutScoring(int endlessMode)
    {
        Player_Controller player = Ball();
        Chunk chunk = Chunk(player, endlessMode);
        // With size 10 the chunk stays while the ball is 30 along the axis and goes at 31, three
        // sizes past its origin; z 100 shows z plays no part in these modes.
        MoveTo(player, endlessMode == 0 ? 30 : 0, endlessMode == 1 ? 30 : 0, 100);
        player.isJump = true;
        Engine.Frame(0.02f);
        Assert.True(chunk != null);
        Assert.True(player.isJump);
        MoveTo(player, endlessMode == 0 ? 31 : 0, endlessMode == 1 ? 31 : 0, 100);
        Assert.True(chunk == null);
        Assert.False(player.isJump);
        Assert.Null(player.currentScoreText.text);
        // The -1 default comes back because nothing wrote Current_Score.
        Assert.Equal(-1, PlayerPrefs.GetInt("Current_Score", -1));
    }

    [Fact]
    public void AFallingLayerDropsItsTilesThenTakesThemAndTheChunkAway()
    {
        Chunk chunk = Chunk(Ball(), 2);
        chunk.transform.position = new Vector3(0, 0, 100);
        Animator layer = new GameObject("Layer").AddComponent<Animator>();
        layer.transform.parent = chunk.transform;
        Transform tile = new GameObject("Tile").transform;
        tile.parent = layer.transform;
        // StartCoroutine runs the routine to its first yield before returning, so the animator is
        // disabled and the tile detached without any frame.
        chunk.StartCoroutine(chunk.destroyLayerCoroutine(layer.gameObject));
        Assert.False(layer.enabled);
        Assert.True(tile.parent == null);
        // The tile has no Rigidbody and Frame applies no gravity, so any drop below y 0 comes from
        // the routine, which Frame resumes after Update.
        Engine.Frame(0.5f);
        Assert.True(tile.position.y < 0);
        Assert.True(tile != null && chunk != null);
        Engine.Frame(0.5f);
        Engine.Frame(0.5f);
        // Two more half-second frames are expected to finish the routine and take out both the
        // tile and the chunk.
        Assert.True(tile == null && chunk == null);
    }

    [Fact]
    public void AGizmoPassDrawsTheChunksTwelveEdgesInMagentaOnlyWhenAsked()
    {
        Chunk chunk = Chunk(Ball(), 2);
        Engine.DrawGizmos();
        // The ball's script has no OnDrawGizmos, so with drawGizmos off nothing at all is
        // expected.
        Assert.Equal("", Printed());
        chunk.drawGizmos = true;
        Engine.DrawGizmos();
        string[] lines = Printed().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        // A box has 12 edges; the count is taken over distinct lines.
        Assert.Equal(12, lines.Distinct().Count());
        Assert.All(lines, line => Assert.EndsWith(Color.magenta.ToString(), line.Trim()));
    }

    [Fact]
    public void StartLoadsEveryAdAndAnInterstitialShowsOnceThenIsRequestedAgain()
    {
        AdmobSetting ads = Ads("test-unit");
        AssertPrinted("HandleInterstitialLoaded event received.", "HandleAdLoaded event received.", "HandleRewardBasedVideoLoaded event received.");
        ads.showinterstitial();
        AssertPrinted("HandleInterstitialOpened event received", "HandleInterstitialClosed event received");
        // Ad.Play clears the loaded flag, so one load shows once; the second call is expected to
        // show nothing and print only a fresh load.
        ads.showinterstitial();
        Assert.Equal("HandleInterstitialLoaded event received." + Environment.NewLine, Printed());
    }

    [Fact]
    public void AReloadedSceneKeepsTheFirstAdManagerAndRequestsNoAdsAgain()
    {
        AdmobSetting ads = Ads("test-unit");
        Printed();
        // The second manager is expected to be destroyed within the frame Ads runs, so it compares
        // equal to null, while the first stays AdmobSetting.instance and requests nothing more.
        Assert.True(Ads("test-unit") == null);
        Assert.Same(ads, AdmobSetting.instance);
        Assert.Equal("", Printed());
    }

    [Fact]
    public void TheBannerIsShownAndHidden()
    {
        AdmobSetting ads = Ads("test-unit");
        Printed();
        ads.showBanner();
        AssertPrinted("banner test-unit shown at the Bottom");
        ads.hidebanner();
        AssertPrinted("banner test-unit hidden");
    }

    [Fact]
    public void ARewardedVideoPlaysAndIsRequestedAgainOnceClosed()
    {
        AdmobSetting ads = Ads("test-unit");
        Assert.True(ads.isRewardAdLoad());
        Printed();
        // Play raises the started and rewarded events between opening and closing; after the close
        // the video is expected to be requested and loaded again.
        ads.showRV();
        AssertPrinted("HandleRewardBasedVideoStarted event received", "HandleRewardBasedVideoClosed event received", "HandleRewardBasedVideoLoaded event received.");
        Assert.True(ads.isRewardAdLoad());
    }

    [Fact]
    public void AnAdWithNoUnitIdFailsToLoadWithTheHandlersMessage()
    {
        // An empty id makes Ad.Load raise OnAdFailedToLoad with its fixed message, which each
        // handler is expected to print.
        AdmobSetting ads = Ads("");
        AssertPrinted("Interstitial failed to load: no ad unit id was given", "HandleFailedToReceiveAd event received with message: no ad unit id was given", "HandleRewardBasedVideoFailedToLoad: no ad unit id was given");
        Assert.False(ads.isRewardAdLoad());
    }
}
