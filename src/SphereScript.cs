/*
 * Spins its object one degree about its local Y axis every frame.
 */
using UnityEngine;

public class SphereScript : MonoBehaviour
{
	private void Update()
	{
		transform.Rotate(0f, 1f, 0f);
	}
}
