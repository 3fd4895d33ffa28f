/*
 * Points the Cinemachine camera's follow and look-at targets and the orbit script at the assigned
 * player, once at Start; with no player set, nothing changes.
 */
using Cinemachine;

using UnityEngine;

public class AssignPlayerToFollow : MonoBehaviour {
	public CinemachineVirtualCamera vcam0;
	public MouseOrbitImproved mouseOrbitImproved;
	public PlayerScript player;

	private void Start() {
		if (player != null) {
			vcam0.m_Follow = player.transform;
			vcam0.m_LookAt = player.transform;

			mouseOrbitImproved.target = player.transform;
			mouseOrbitImproved.followTarget = player.lookAtTarget;
		}
	}
}
