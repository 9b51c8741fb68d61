// The start: Unity can't run here, so this does the engine's part. It builds the scene from the
// project's classes, as the inspector would set it, and runs the frames through the stand-in.
using System;
using EndlessManager;
using UnityEngine;
using UnityEngine.UI;

// The position is set before the parent, and moving a parent does not move its children, so every
// object is placed by its own world coordinates.
GameObject Make(string name, float x, float y, float z, Transform parent = null)
{
    GameObject made = new GameObject(name);
    made.transform.position = new Vector3(x, y, z);
    made.transform.parent = parent;
    return made;
}

// The ball, launched once along z.
GameObject ball = Make("Ball", 0, 0, 0);
// Engine.Frame moves the ball by this body's velocity: at zVelocity 20 and frames of 0.05 s that
// is 1 unit of z per frame, 1.5 while the boost sets it to 30.
Rigidbody body = ball.AddComponent<Rigidbody>();
Player_Controller player = ball.AddComponent<Player_Controller>();
player.zVelocity = 20;
player.FireObject = new[] { Make("Fire1", 0, 0, 0, ball.transform), Make("Fire2", 0, 0, 0, ball.transform), Make("Fire3", 0, 0, 0, ball.transform) };
player.currentScoreText = Make("Score", 0, 0, 0).AddComponent<Text>();
body.velocity = new Vector3(0, 0, player.zVelocity);

GameObject cameraObject = Make("Main Camera", 0, 5, -10);
Camera camera = cameraObject.AddComponent<Camera>();
Camera_Behavior follow = cameraObject.AddComponent<Camera_Behavior>();
follow.player = ball;
follow.fovMultiplier = 2;
follow.xOffsetMultiplier = 1.5f;

// The track along z, with a gap after the third chunk where the ball jumps off a spring.
Chunk_Manager manager = Make("Chunk Manager", 0, 0, 0).AddComponent<Chunk_Manager>();
manager.endlessMode = 2;
manager.Player = ball;
Chunk[] chunks = new Chunk[6];
float[] chunkZ = { 10, 20, 30, 50, 60, 90 };
for (int i = 0; i < chunks.Length; i++)
{
    // Parented to the manager, each chunk counts in manager.transform.childCount, which the frame
    // loop watches.
    chunks[i] = Make("Chunk" + (i + 1), 0, 0, chunkZ[i], manager.transform).AddComponent<Chunk>();
    chunks[i].xSize = chunks[i].ySize = chunks[i].zSize = 10;
}
chunks[0].drawGizmos = true;
// Engine takes children out with their parent, so once the sixth chunk goes, the layer's tiles
// compare equal to null too.
GameObject layer = Make("Layer", 0, 0, 90, chunks[5].transform);
layer.AddComponent<Animator>();
Transform[] tiles = { Make("Tile1", -2, 0, 90, layer.transform).transform, Make("Tile2", 2, 0, 90, layer.transform).transform };

rotateObject obstacle = Make("Obstacle", 5, 0, 30).AddComponent<rotateObject>();
obstacle.speed = 90;
Collider arm = Make("Arm", 7, 0, 30, obstacle.transform).AddComponent<Collider>();
Collider wall = Make("Wall", 9, 0, 30).AddComponent<Collider>();
wall.gameObject.AddComponent<ChangeDirection>();
Collider ballCollider = ball.AddComponent<Collider>();

AdmobSetting ads = Make("Ads", 0, 0, 0).AddComponent<AdmobSetting>();
ads.interstitial_Android = "example-interstitial";
ads.Banner_Android = "example-banner";
ads.Rv_Android = "example-rewarded-video";

Console.WriteLine("-- gizmo pass (Chunk1 has drawGizmos)");
Engine.DrawGizmos();

Console.WriteLine("-- frames of 0.05 s; the ball rolls at zVelocity " + player.zVelocity);
string score = null;
bool jumped = false, layerFalling = false;
// Runs until every chunk has been taken out, or for at most 399 frames.
for (int frame = 1; manager.transform.childCount > 0 && frame < 400; frame++)
{
    Engine.Frame(0.05f);
    if (!jumped && ball.transform.position.z > 41)
    {
        jumped = true;
        player.isJump = true;
        Console.WriteLine($"spring jump at z {ball.transform.position.z:F1}: camera holds at {camera.transform.position}");
    }
    if (layerFalling && chunks[5] == null)
    {
        layerFalling = false;
        Console.WriteLine($"the layer's chunk is gone, and so are its tiles: {tiles[0] == null && tiles[1] == null}");
    }
    // The score text changes only when a chunk is scored, so the rest of the body runs once per
    // chunk passed.
    if (player.currentScoreText.text == score)
    {
        continue;
    }
    score = player.currentScoreText.text;
    // No Level is set, so, as UnsetLevelAndScoreCountAsOneAndZero expects, each chunk adds 1 and
    // this is the count of chunks passed.
    int passed = PlayerPrefs.GetInt("Current_Score", 0);
    Console.WriteLine($"chunk passed: score {score}, perfectNo {player.perfectNo}, fire {Array.FindIndex(player.FireObject, fire => fire.activeSelf) + 1} (0 is none), camera {camera.transform.position} fov {camera.fieldOfView:F1}, isJump {player.isJump}, chunks left {manager.transform.childCount}");
    player.perfectNo = passed;
    if (passed == 1)
    {
        player.isBoosting = true;
        body.velocity = new Vector3(0, 0, 30);
        Console.WriteLine("boost: velocity 30");
    }
    else if (passed == 2)
    {
        player.isBoosting = false;
        body.velocity = new Vector3(0, 0, player.zVelocity);
        Console.WriteLine($"boost ends with fov {camera.fieldOfView:F1}: velocity {player.zVelocity}");
        layerFalling = true;
        // StartCoroutine runs the routine to its first yield at once, so the tiles are already
        // detached when the next line prints; later frames resume it after Update.
        chunks[5].StartCoroutine(chunks[5].destroyLayerCoroutine(layer));
        Console.WriteLine($"{chunks[5].gameObject.name}'s layer falls: tile y {tiles[0].position.y:F2}");
    }
    else if (passed == 3)
    {
        Console.WriteLine($"the fov has eased back to {camera.fieldOfView:F1}; the falling tiles are at y {tiles[0].position.y:F2}");
    }
}

Console.WriteLine($"-- the obstacle turns with direction {obstacle.direction}, at {obstacle.transform.eulerAngles.y:F1} degrees");
Engine.Collide(arm, wall);
Console.WriteLine($"its arm touches the wall: direction {obstacle.direction}");
// ChangeDirection is expected to ignore a collider on the object named Ball, so the direction
// stays as it was.
Engine.Collide(ballCollider, wall);
Console.WriteLine($"the ball touches the wall: direction {obstacle.direction}");

Console.WriteLine("-- the game's ad buttons");
// The AdmobSetting script was started in the first frame, so the ads have been requested before
// these calls show them.
ads.showinterstitial();
ads.showBanner();
ads.hidebanner();
Console.WriteLine("isRewardAdLoad: " + ads.isRewardAdLoad());
ads.showRV();
