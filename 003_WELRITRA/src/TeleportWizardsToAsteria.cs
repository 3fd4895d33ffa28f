/*
 * Moves this object and its child wizards onto another island at startup. Reset runs when the
 * component is added or reset in the editor, and records each child Wizard's local position and
 * rotation in two matching arrays. TeleportWizardPositionsToArteria later snaps this root onto the
 * first scene object whose name starts with a fixed prefix, then restores those saved local poses.
 * Children are matched to array slots by the order GetComponentsInChildren returns them.
 */
using UnityEngine;

public class TeleportWizardsToAsteria : MonoBehaviour
{
	[Tooltip("If true, will re-position this object and child wizards in Start to be on Arteria instead of Krexel island")]
	public bool isArteria = true;

	public Vector3[] positions;

	public Quaternion[] rotations;

	private void Reset()
	{
		Wizard[] componentsInChildren = GetComponentsInChildren<Wizard>(includeInactive: true);
		positions = new Vector3[componentsInChildren.Length];
		rotations = new Quaternion[componentsInChildren.Length];
		int num = 0;
		foreach (Wizard wizard in componentsInChildren)
		{
			positions[num] = wizard.transform.localPosition;
			rotations[num] = wizard.transform.localRotation;
			num++;
		}
	}

	private void Start()
	{
		// Teleports when either the inspector flag or the saved game's island flag is set.
		if (isArteria || Main.instance.gameData.hasAsteriaIsland)
		{
			TeleportWizardPositionsToArteria();
		}
	}

	private static GameObject FindByNamePrefix(string prefix)
	{
		foreach (GameObject obj in Object.FindObjectsOfType<GameObject>())
		{
			if (obj.name.StartsWith(prefix, System.StringComparison.Ordinal))
			{
				return obj;
			}
		}
		return null;
	}

	[ContextMenu("Teleport Wizards")]
	public void TeleportWizardPositionsToArteria()
	{
		// The trigger component is disabled, has its prefab cleared and is destroyed before the
		// move, so its trigger cannot spawn anything afterwards.
		if (GetComponent<OnTriggerEnterInstantiateObject>() != null)
		{
			GetComponent<OnTriggerEnterInstantiateObject>().enabled = false;
			GetComponent<OnTriggerEnterInstantiateObject>().prefab = null;
			Debug.LogWarning("Warning: isArteria is ticked but OnTriggerEnterInstantiateObject script on WizardManager.prefab was not removed and will thus instantiate krexel island! Deleting that script for safety");
			Object.Destroy(GetComponent<OnTriggerEnterInstantiateObject>());
		}
		GameObject gameObject = FindByNamePrefix("OnTriggerInstantiateWizardIsland");
		if ((bool)gameObject)
		{
			base.transform.position = gameObject.transform.position;
			base.transform.rotation = gameObject.transform.rotation;
		}
		else
		{
			Debug.LogError("TeleportWizardsToArteria.cs: arteriaRootObj is null! Failed to correctly set wizard positions to Arteria");
		}
		Wizard[] componentsInChildren = GetComponentsInChildren<Wizard>(includeInactive: true);
		int num = 0;
		foreach (Wizard wizard in componentsInChildren)
		{
			wizard.transform.localPosition = positions[num];
			wizard.transform.localRotation = rotations[num];
			num++;
		}
	}
}
