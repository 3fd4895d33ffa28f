using UnityEngine;

/// <summary>
/// Slowly orbits a cinematic camera around its target; the bias is the starting angle.
/// </summary>
public class OrbitCM : MonoBehaviour
{
	public float orbitSpeed = 10f;
	float bias;

	public void SetBias(float bias)
	{
		this.bias = bias;
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, bias, transform.localEulerAngles.z);
	}

	void Update()
	{
		bias += orbitSpeed * Time.deltaTime;
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, bias, transform.localEulerAngles.z);
	}
}
