/*
 * When something not named with "Ball" collides and its parent carries a rotateObject, that
 * component's direction is multiplied by -1, flipping its sign.
 */
using UnityEngine;

public class ChangeDirection : MonoBehaviour
{
	private void OnCollisionEnter(Collision other)
	{
		if (!other.collider.gameObject.name.Contains("Ball") && other.collider.gameObject.transform.parent.gameObject.GetComponent<rotateObject>() != null)
		{
            other.collider.gameObject.transform.parent.gameObject.GetComponent<rotateObject>().direction = other.collider.gameObject.transform.parent.gameObject.GetComponent<rotateObject>().direction * -1;
        }
    }
}
