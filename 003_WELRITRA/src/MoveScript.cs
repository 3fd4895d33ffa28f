/*
 * Moves its object every frame by the three speed fields, using Translate in the chosen space.
 * Start can first step the object back, schedule disabling or removing the component, and hold it
 * disabled for a delay. OnEnable can limit each enabled period to duration. With loop set, the
 * script adds up the distance travelled; past maxDistanceToTravel, it returns the object to its
 * starting local position, hiding it first for any pause.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{
	public Space space = Space.Self;

	[Tooltip("Moves along object's local Z axis (blue axis)")]
	public float forwardSpeed;

	[Tooltip("Moves along object's local X axis (red axis)")]
	public float rightSpeed;

	[Tooltip("Moves along object's local Y axis (green axis)")]
	public float ySpeed;

	[Tooltip("move back this amt of distance when object Starts()")]
	public float initialMoveBackDistance;

	public float disableAfterDuration;

	public Vector3 movement;

	public float removeComponentAfterDuration;

	[Header("Loop variables")]
	public bool loop;

	public float maxDistanceToTravel;

	[Tooltip("When the loop ends, stop for this duration before restarting")]
	public float pauseDurationBetweenLoops;

	private float distTravelled;

	private Vector3 initialLocalPosition;

	[Header("Delay")]
	public float delay;

	public float duration;

	private float durationActive;

	private void Start()
	{
		// The step back uses only one axis, chosen in the order right, up, forward; with
		// rightSpeed 2 and initialMoveBackDistance 3, the object moves 3 units along local -X.
		if (rightSpeed != 0f)
		{
			base.transform.Translate(Vector3.right * (0f - initialMoveBackDistance));
		}
		else if (ySpeed != 0f)
		{
			base.transform.Translate(Vector3.up * (0f - initialMoveBackDistance));
		}
		else
		{
			base.transform.Translate(Vector3.forward * (0f - initialMoveBackDistance));
		}
		if (disableAfterDuration > 0f)
		{
			Invoke("disableScript", disableAfterDuration);
		}
		if (removeComponentAfterDuration > 0f)
		{
			Invoke("removeScript", removeComponentAfterDuration);
		}
		// Recorded after the step back, so each loop restarts from the stepped-back position.
		initialLocalPosition = base.transform.localPosition;
		if (delay > 0f)
		{
			// OnEnable has already started the duration timer before Start runs; stopping it here
			// means that timer starts only when Enable turns the component back on.
			StopAllCoroutines();
			base.enabled = false;
			Invoke("Enable", delay);
		}
	}

	private void Enable()
	{
		base.enabled = true;
	}

	private void OnEnable()
	{
		if (duration > 0f)
		{
			StartCoroutine(Disable());
		}
	}

	private System.Collections.IEnumerator Disable()
	{
		yield return new WaitForSeconds(duration);
		base.enabled = false;
	}

	private void Update()
	{
		movement = base.transform.forward * forwardSpeed + base.transform.right * rightSpeed + base.transform.up * ySpeed;
		base.transform.Translate(Vector3.forward * forwardSpeed * Time.deltaTime + Vector3.right * rightSpeed * Time.deltaTime + Vector3.up * ySpeed * Time.deltaTime, space);
		if (loop)
		{
			distTravelled += Mathf.Abs(forwardSpeed) * Time.deltaTime;
			distTravelled += Mathf.Abs(rightSpeed) * Time.deltaTime;
			distTravelled += Mathf.Abs(ySpeed) * Time.deltaTime;
			if (distTravelled >= maxDistanceToTravel)
			{
				if (pauseDurationBetweenLoops > 0f)
				{
					// The object stays hidden for the pause; restartLoop makes it active again.
					base.gameObject.SetActive(value: false);
					Invoke("restartLoop", pauseDurationBetweenLoops);
				}
				else
				{
					restartLoop();
				}
			}
		}
	}

	private void restartLoop()
	{
		base.transform.localPosition = initialLocalPosition;
		distTravelled = 0f;
		base.gameObject.SetActive(value: true);
	}

	private void disableScript()
	{
		base.enabled = false;
	}

	private void removeScript()
	{
		Object.Destroy(this);
	}
}
