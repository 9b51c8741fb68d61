using UnityEngine;

/// <summary>
/// Turns its object about the y axis; ChangeDirection negates direction when the obstacle hits.
/// </summary>
public class rotateObject : MonoBehaviour
{
    [Header(" Rotation ")]
    public float speed;
    public int direction = 1;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, speed * direction * Time.deltaTime, 0);
    }
}
