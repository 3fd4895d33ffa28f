/*
 * Shows the NameText label and rewrites it each frame with the NavMeshAgent's remaining distance,
 * a newline, then its destination.
 */
using TMPro;
using UnityEngine;
using UnityEngine.AI;

public class DebugPerson : MonoBehaviour
{
	private void Start()
	{
		base.transform.Find("CharCanvas").Find("NameText").gameObject.SetActive(true);
	}

	private void Update()
	{
		base.transform.Find("CharCanvas").Find("NameText").GetComponent<TextMeshProUGUI>().text = GetComponent<NavMeshAgent>().remainingDistance.ToString() + "\n" + GetComponent<NavMeshAgent>().destination;
	}
}
