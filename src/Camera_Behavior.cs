using UnityEngine;

/// <summary>
/// Keeps the camera at a fixed Y and Z offset behind the player and damps sideways follow; the
/// offsets are taken once in Start, so the scene layout at start defines them.
/// </summary>
public class Camera_Behavior : MonoBehaviour
{
    // Referencias dos elementos da cena
    [Header(" Camera ")]
    private Camera cam;
    private float initialFov;

    [Header(" Player ")]
    public GameObject player;
    private Player_Controller playerController;
    private Rigidbody playerRigidbody;
    private float initialZ;
    private float initialY;

    [Header(" Boost Effect ")]
    public float fovMultiplier;

    [Header(" InitialPos ")]
    public float xOffsetMultiplier = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
        initialFov = cam.fieldOfView;
        // Offsets are player minus camera, so later subtracting them restores the starting gap.
        initialZ = player.transform.position.z - this.transform.position.z;
        initialY = player.transform.position.y - this.transform.position.y;
        playerController = player.GetComponent<Player_Controller>();
        playerRigidbody = player.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Faz a camera seguir a bola, suavemente
        if (playerController.isJump)
        {
            // Desative o movimento da câmera na plataforma da mola
        }
        else
        {
            Vector3 tempPos = transform.position;
            // Dividing by xOffsetMultiplier damps lateral follow: with 1.5, a player at x = 3 puts
            // the camera at x = 2. A value of 0 divides by zero.
            tempPos.x = player.transform.position.x /  xOffsetMultiplier;
            tempPos.z = this.player.transform.position.z - initialZ;
            tempPos.y = player.transform.position.y - initialY;
            this.transform.position = tempPos;

            // Opções de boost, alterando o FOV da camera
            if (playerController.isBoosting)
            {

                // Widens FOV by the speed above zVelocity scaled down; e.g. initial 60, velocity
                // 30, zVelocity 20, multiplier 2 gives 65. fovMultiplier must not be 0.
                float newFov = initialFov + ((playerRigidbody.velocity.z - playerController.zVelocity) / fovMultiplier);
                // Lerp by 0.1 per frame moves 10% toward the target each frame, so easing speed
                // depends on frame rate.
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, newFov, 0.1f);
            }
            else
            {
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, initialFov, 0.1f);
            }
        }
    }
}
