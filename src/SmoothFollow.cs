/*
 * Moves the camera toward the target's position minus cameraOffset, smoothing each axis with
 * Mathf.SmoothDamp. It updates in LateUpdate, or in FixedUpdate when useFixedUpdate is set. While
 * the target is missing, a coroutine looks for the object named "Prisalia" once per frame.
 */
using UnityEngine;
using System.Collections;


public class SmoothFollow : MonoBehaviour
{
	public Transform chartarget;
	[HideInInspector] public Transform transform;

	public Vector3 cameraOffset;

	public bool useFixedUpdate;


	public float smoothDampTime = 0.2f;
	public float smoothDampTimeY = 0.8f;

	private Vector3 _smoothDampVelocity;
	/// <summary>
	/// Per-axis velocities that SmoothDamp reads and updates on each call, so they must persist
	/// between frames.
	/// </summary>
	private float _x;
	private float _y;
	private float _z;

	/// <summary>
	/// Stays true while trytarget is running, so Update callbacks do not start a second search.
	/// </summary>
	private bool intry;

	void Awake()
	{
		transform = gameObject.transform;
	}

	void LateUpdate()
	{
		if (!useFixedUpdate && chartarget != null)
		{
			updateCameraPosition();
		}
		else if (!useFixedUpdate && chartarget == null && !intry)
		{
			StartCoroutine("trytarget");
		}
	}

	void FixedUpdate()
	{
		if (useFixedUpdate && chartarget != null)
		{
			updateCameraPosition();
		}
		else if (useFixedUpdate && chartarget == null && !intry)
		{
			StartCoroutine("trytarget");
		}
	}

	private IEnumerator trytarget()
	{
		intry = true;
		try
		{
			GameObject p = GameObject.Find("Prisalia");
			// GameObject.Find returns null when nothing matches, so p.transform throws here. The
			// exception is logged, intry stays true, and the coroutine retries itself next frame.
			chartarget = p.transform;
			intry = false;
		}
		catch (System.Exception ex)
		{
			Debug.LogWarning("target null " + ex.Message);
		}

		yield return null;

		if (chartarget == null)
		{
			StartCoroutine("trytarget");
		}
	}

	void updateCameraPosition()
	{
		if (chartarget == null)
		{
			chartarget = GameObject.Find("Prisalia").transform;
		}

		// Y uses smoothDampTimeY, 0.8 by default against 0.2, so vertical movement lags more. With
		// camera x 0, target x 10 and offset x 2, x eases toward 8.
		float new_x = Mathf.SmoothDamp(transform.position.x, chartarget.position.x - cameraOffset.x, ref _x, smoothDampTime);
		float new_y = Mathf.SmoothDamp(transform.position.y, chartarget.position.y - cameraOffset.y, ref _y, smoothDampTimeY);
		float new_z = Mathf.SmoothDamp(transform.position.z, chartarget.position.z - cameraOffset.z, ref _z, smoothDampTime);


		transform.position = new Vector3(new_x, new_y, new_z);
	}
}
