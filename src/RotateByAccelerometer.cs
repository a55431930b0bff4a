/*
 * Tilts this object around the screen axis to follow the device's accelerometer. It also exposes a
 * smoothed sine of the tilt angle and a shake measure. Each frame, targetFollow is reset to the
 * start pose and rotated to the averaged tilt, and LateUpdate eases this transform toward it.
 * Start disables the component, so it only runs once enabled again; disabling restores both
 * transforms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RotateByAccelerometer : MonoBehaviour
{
	public Transform targetFollow;
	public float speed = 1f;

	public float Sin { get; private set; }
	public bool IsOver90 { get; private set; }
	private int filterWindowSize = 5;
	private float prevSin;

	public float ShakeRate { get; private set; }
	private Vector3 initialPosition, lowPassShakeValue;
	private Quaternion initialRotation;
	private Queue<Vector3> filter;

	void Start()
	{
		initialPosition = transform.position;
		initialRotation = transform.rotation;

		filter = new Queue<Vector3>();
		enabled = false;
		lowPassShakeValue = Input.acceleration;
	}

	void Update()
	{
		targetFollow.SetPositionAndRotation(initialPosition, initialRotation);

		Vector3 accel = Input.acceleration;

		filter.Enqueue(accel);
		// Moving average over the last five accelerometer samples damps jitter.
		if (filter.Count > filterWindowSize) filter.Dequeue();

		float sumx = 0, sumy = 0;
		foreach (var e in filter)
		{
			sumx += e.x;
			sumy += e.y;
		}
		float averageX = sumx / filter.Count;
		float averageY = sumy / filter.Count;

		averageX = -averageX;
		// When y is positive the device is past horizontal, so x is mirrored beyond 90 degrees:
		// averaged x of -0.8 becomes 0.8, then 2 - 0.8 = 1.2, giving 108 degrees.
		if (averageY > 0) averageX = Mathf.Sign(averageX) * (2 - Mathf.Abs(averageX));
		float deg = averageX * 90;

		IsOver90 = Mathf.Abs(deg) > 90;
		Sin = Mathf.Lerp(prevSin, Mathf.Sin(Mathf.Deg2Rad * Mathf.Abs(deg)), speed * Time.deltaTime);
		prevSin = Sin;

		lowPassShakeValue = Vector3.Lerp(lowPassShakeValue, accel, 1f / 60);
		// Shake is the squared distance between the raw reading and a slow average that moves 1/60
		// of the way each frame, so sudden jolts give large values.
		ShakeRate = (accel - lowPassShakeValue).sqrMagnitude;

		targetFollow.RotateAround(targetFollow.position, Vector3.forward, deg);
	}

	void LateUpdate()
	{
		transform.rotation = Quaternion.Lerp(transform.rotation, targetFollow.rotation, speed * Time.deltaTime);
	}

	void OnDisable()
	{
		transform.SetPositionAndRotation(initialPosition, initialRotation);
		targetFollow.SetPositionAndRotation(initialPosition, initialRotation);
	}
}
