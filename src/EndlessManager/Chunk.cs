/*
 * Each chunk reads the player and an axis mode from the Chunk_Manager above it at Start, then
 * every frame checks how far the player has moved past it along that axis and destroys itself once
 * the player is far enough ahead. In mode 2, first passing the chunk's z also picks which
 * FireObject is shown from perfectNo and adds the stored Level to Current_Score, exactly once per
 * chunk. destroyLayerCoroutine detaches a layer's children, lets them tumble down for about a
 * second, then removes them and the chunk. OnDrawGizmos outlines the chunk's box in the editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EndlessManager
{
    public class Chunk : MonoBehaviour
    {
        [Header(" Chunk Settings ")]
        public bool drawGizmos;
        /// <summary>
        /// Full extents of the chunk box: the gizmo draws half of each on either side of the
        /// centre, and the deletion checks use multiples of them.
        /// </summary>
        public float xSize;
        public float ySize;
        public float zSize;
        [Header(" Spawning Settings ")]
        public int minDistance;
        public int maxDistance = -1;

        [Header(" Player ")]
        private GameObject Player;
        /// <summary>
        /// 0 follows x, 1 follows y, 2 follows z; any other value makes CheckIfCanDelete do
        /// nothing.
        /// </summary>
        private int endlessAxis;
        /// <summary>
        /// Stays true after the first pass so the score and fire update below never repeats for
        /// this chunk.
        /// </summary>
        private bool isCollide;

        void Start()
        {
            // -1 works as a marker: it is swapped for 1000000000 here, while any other value set
            // in the inspector is kept.
            if (maxDistance == -1)
            {
                maxDistance = 1000000000;
            }
            // Needs a Chunk_Manager on this object or an ancestor.
            Player = GetComponentInParent<Chunk_Manager>().Player;
            endlessAxis = GetComponentInParent<Chunk_Manager>().endlessMode;
        }

        // Update is called once per frame
        void Update()
        {
            CheckIfCanDelete();
        }

        void CheckIfCanDelete()
        {
            switch (endlessAxis)
            {
                case 0:
                    // Example: xSize 10 and chunk x 50 means removal once the player's x exceeds
                    // 80. isJump is cleared before the chunk goes.
                    if (Player.transform.position.x > this.transform.position.x + 3 * xSize)
                    {
                        if (Player.GetComponent<Player_Controller>().isJump)
                        {
                            Player.GetComponent<Player_Controller>().isJump = false;
                        }
                        Destroy(gameObject);
                    }
                    break;
                case 1:
                    if (Player.transform.position.y > this.transform.position.y + 3 * ySize)
                    {
                        if (Player.GetComponent<Player_Controller>().isJump)
                        {
                            Player.GetComponent<Player_Controller>().isJump = false;
                        }
                        Destroy(gameObject);
                    }
                    break;
                case 2:
                    // This test passes as soon as the player is past the chunk's centre, earlier
                    // than the deletion test further down.
                    if (Player.transform.position.z > this.transform.position.z)
                        {
                            
                            if (!isCollide)
                            {
                                // perfectNo 1, 2 and 3-or-more leave exactly FireObject[0], [1] or
                                // [2] active; 0 or below turns all three off, so FireObject needs
                                // at least three entries.
                                if (Player.GetComponent<Player_Controller>().perfectNo == 1)
                                {
                                    Player.GetComponent<Player_Controller>().FireObject[0].SetActive(true);
                                    Player.GetComponent<Player_Controller>().FireObject[1].SetActive(false);
                                    Player.GetComponent<Player_Controller>().FireObject[2].SetActive(false);
                                }
                   
                                else if (Player.GetComponent<Player_Controller>().perfectNo == 2)
                                {
                                    Player.GetComponent<Player_Controller>().FireObject[0].SetActive(false);
                                    Player.GetComponent<Player_Controller>().FireObject[1].SetActive(true);
                                    Player.GetComponent<Player_Controller>().FireObject[2].SetActive(false);
                                }
                    
                                else if (Player.GetComponent<Player_Controller>().perfectNo >= 3)
                                {
                                    Player.GetComponent<Player_Controller>().FireObject[0].SetActive(false);
                                    Player.GetComponent<Player_Controller>().FireObject[1].SetActive(false);
                                    Player.GetComponent<Player_Controller>().FireObject[2].SetActive(true);
                                }
                                else
                                {
                                    Player.GetComponent<Player_Controller>().FireObject[0].SetActive(false);
                                    Player.GetComponent<Player_Controller>().FireObject[1].SetActive(false);
                                    Player.GetComponent<Player_Controller>().FireObject[2].SetActive(false);
                                }
                                // Example: Current_Score 10 and Level 3 give 13; an unset Level
                                // counts as 1, an unset score as 0.
                                PlayerPrefs.SetInt("Current_Score", (PlayerPrefs.GetInt("Current_Score", 0) + PlayerPrefs.GetInt("Level", 1)));
                                Player.GetComponent<Player_Controller>().currentScoreText.text = (PlayerPrefs.GetInt("Current_Score", 0)).ToString();
                                isCollide = true;
                            }
                
                            // Unlike the block above, this runs on every frame the player is past
                            // the centre, not just once.
                            if ( Player.GetComponent<Player_Controller>().isJump)
                            {
                                Player.GetComponent<Player_Controller>().isJump = false;
                            }
                        }
                        // Example: zSize 20 and chunk z 100: scoring happens past z 100 and
                        // removal past z 120.
                        if (Player.transform.position.z > this.transform.position.z + 1 * zSize)
                        {
                            Destroy(gameObject);
                        }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Drives perfectText's alpha from 1 to 0 over 0.03 seconds, stepping once per frame and
        /// keeping its rgb.
        /// </summary>
        IEnumerator FadeOutCR()
        {
            float duration = 0.03f;
            float currentTime = 0;

            while (currentTime < duration)
            {
                float alpha = Mathf.Lerp(1f, 0f, currentTime / duration);
                Player.GetComponent<Player_Controller>().perfectText.color = new Color(Player.GetComponent<Player_Controller>().perfectText.color.r, Player.GetComponent<Player_Controller>().perfectText.color.g, Player.GetComponent<Player_Controller>().perfectText.color.b, alpha);
                currentTime += Time.deltaTime;
                yield return null;
            }
        }

        // falling tile
        public IEnumerator destroyLayerCoroutine(GameObject layer)
        {
            // Children are copied out first, because detaching them one by one would shrink
            // childCount and shift indices while looping.
            List<Transform> objectList = new List<Transform>();
            float speed = 0f;
            float time = 0f;
            // Turned off so the Animator no longer drives the layer while the loop below moves the
            // pieces by hand.
            if (layer.GetComponent<Animator>() != null)
            {
                layer.GetComponent<Animator>().enabled = false;
            }

            for (int i = 0; i < layer.transform.childCount; i++)
            {
                objectList.Add(layer.transform.GetChild(i));
            }

            for (int i = 0; i < objectList.Count; i++)
            {
                // Detached pieces move independently of the layer and are no longer children of
                // it, so they are destroyed one by one at the end.
                objectList[i].parent = null;
            }

            // Runs for about one second of frames. speed gathers gravity each frame: with gravity
            // y at -9.81, after 0.5 s it is about -4.9 units per second downward.
            while (time < 1f)
            {
                time += Time.deltaTime;
                speed += Time.deltaTime * Physics.gravity.y;

                for (int i = 0; i < objectList.Count; i++)
                {
                    Transform cube = objectList[i];
                    // Each piece drifts 15 units per second along its own forward on x and z,
                    // while spinning 45, 90 and 20 degrees per second.
                    Vector3 cubeForward = cube.forward * Time.deltaTime * 15;
                    cube.position += new Vector3(cubeForward.x, speed * Time.deltaTime, cubeForward.z);
                    cube.Rotate(45 * Time.deltaTime, 90 * Time.deltaTime, 20 * Time.deltaTime);
                }

                yield return null;
            }

            // Every piece is hidden and destroyed, then the chunk itself, even if the layer was
            // not a child of it.
            for (int i = 0; i < objectList.Count; i++)
            {
                objectList[i].gameObject.SetActive(false);
                Destroy(objectList[i].gameObject);
            }
            Destroy(this.gameObject);
        }

        void OnDrawGizmos()
        {
            if (drawGizmos)
            {
                Gizmos.color = Color.magenta;
                float posX = transform.position.x;
                float posY = transform.position.y;
                float posZ = transform.position.z;

                // a to d form the face at -zSize/2 and a1 to d1 the face at +zSize/2; the twelve
                // lines below trace both faces and join them edge by edge.
                Vector3 a = new Vector3(xSize / 2 + posX, ySize / 2 + posY, -zSize / 2 + posZ);
                Vector3 b = new Vector3(xSize / 2 + posX, -ySize / 2 + posY, -zSize / 2 + posZ);
                Vector3 c = new Vector3(-xSize / 2 + posX, -ySize / 2 + posY, -zSize / 2 + posZ);
                Vector3 d = new Vector3(-xSize / 2 + posX, ySize / 2 + posY, -zSize / 2 + posZ);

                Vector3 a1 = new Vector3(xSize / 2 + posX, ySize / 2 + posY, zSize / 2 + posZ);
                Vector3 b1 = new Vector3(xSize / 2 + posX, -ySize / 2 + posY, zSize / 2 + posZ);
                Vector3 c1 = new Vector3(-xSize / 2 + posX, -ySize / 2 + posY, zSize / 2 + posZ);
                Vector3 d1 = new Vector3(-xSize / 2 + posX, ySize / 2 + posY, zSize / 2 + posZ);

                Gizmos.DrawLine(a, b);
                Gizmos.DrawLine(b, c);
                Gizmos.DrawLine(c, d);
                Gizmos.DrawLine(d, a);

                Gizmos.DrawLine(a1, b1);
                Gizmos.DrawLine(b1, c1);
                Gizmos.DrawLine(c1, d1);
                Gizmos.DrawLine(d1, a1);

                Gizmos.DrawLine(a, a1);
                Gizmos.DrawLine(b, b1);
                Gizmos.DrawLine(c, c1);
                Gizmos.DrawLine(d, d1);
            }
        }
    }

}
