/*
 * Each frame draws the selected character's NavMesh path with a LineRenderer raised by yOffset.
 * The line is hidden when there is no selected agent or path.
 */
using UnityEngine;
using UnityEngine.AI;

public class DrawAgentPath : Singleton<DrawAgentPath>
{
	public LineRenderer line;

	public float yOffset = 0.05f;

	private void Update()
	{
		Character selectedCharacter = CharacterManager.instance.selectedCharacter;
		if (selectedCharacter != null && selectedCharacter.agent != null)
		{
			DrawPath(selectedCharacter.agent);
		}
		else
		{
			line.enabled = false;
		}
	}

	public void DrawPath(NavMeshAgent agent)
	{
		// Point 0 is the agent's live position rather than the path's first corner, so the line
		// starts at the character; the loop fills points 1 onward from the corners.
		line.SetPosition(0, agent.transform.position + new Vector3(0f, yOffset, 0f));
		DrawPathFromPath(agent.path);
	}

	private void DrawPathFromPath(NavMeshPath path)
	{
		if (path.corners.Length < 2)
		{
			line.enabled = false;
			return;
		}
		line.enabled = true;
		line.positionCount = path.corners.Length;
		for (int i = 1; i < path.corners.Length; i++)
		{
			line.SetPosition(i, path.corners[i] + new Vector3(0f, yOffset, 0f));
		}
	}
}
