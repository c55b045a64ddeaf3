using UnityEngine;

// The camera script: in LateUpdate it moves its own object toward a point behind and above the
// target, a share of the gap each frame.
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float damping = 3.0f;

	void LateUpdate ()
	{
		if (target == null)
			return;
		Vector3 wanted = new Vector3(target.position.x, target.position.y + height, target.position.z - distance);
		transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
	}
}
