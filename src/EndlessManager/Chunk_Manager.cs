using UnityEngine;

namespace EndlessManager
{
    /// <summary>
    /// Parent of the track chunks: each Chunk reads from it the player and the endless axis.
    /// </summary>
    public class Chunk_Manager : MonoBehaviour
    {
        [Header(" Player ")]
        public GameObject Player;

        [Header(" Endless Settings ")]
        // 0, 1, 2 run the track along the x, y, z axis.
        public int endlessMode;
    }
}
