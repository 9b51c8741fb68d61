using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ball. The scene and the game's other scripts set these fields; the camera and the chunks
/// read them.
/// </summary>
public class Player_Controller : MonoBehaviour
{
    [Header(" Movement ")]
    public bool isJump;
    public bool isBoosting;
    public float zVelocity;

    [Header(" Perfect Streak ")]
    public int perfectNo;
    public GameObject[] FireObject;

    [Header(" UI ")]
    public Text currentScoreText;
    public Text perfectText;
}
