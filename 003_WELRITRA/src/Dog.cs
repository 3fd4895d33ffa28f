/*
 * Drives a pet dog or cat that wanders on its own and can be called to run to a player. Start
 * registers the pet and hooks the wanderer so each new wander leg heads for the local player when
 * that player is on land. RushTowardPlayer sends the call to the master client, or runs it locally
 * when offline. RushTowardPlayerRpc picks the character to follow and raises the agent speed.
 * Update then keeps steering toward that character until the agent arrives, and
 * StopRushingTowardPlayer restores normal speed.
 */
using UnityEngine;
using Photon.Pun;
using DateTime = System.DateTime;

public class Dog : Animal
{
	/// <summary>
	/// Set on the cat variant; it then registers as the cat, and the panel treats it as a cat.
	/// </summary>
	public bool isCat;
	/// <summary>
	/// Multiplier on the agent's base speed while rushing; with a base of 3.5, the default 4 gives
	/// 14.
	/// </summary>
	public float dogRunSpeed = 4;
	/// <summary>
	/// Latch so the sit roll and the rush stop happen once per arrival; it is cleared whenever a
	/// new destination is set.
	/// </summary>
	bool hasDogReachedDestination;
	[HideInInspector] public bool isRushingTowardPlayer; //server authoritative
	Character characterToFollow;
	float baseSpeed;

    private void Start()
    {
		if (isCat)
        {
			Game.current.hasBoughtHavencatFromFarmer = true;
			Toolbox.instance.characterManager.cat = this;
		} else
        {
			Game.current.hasBoughtGoldenRetrieverFromFarmer = true;
			Toolbox.instance.characterManager.dog = this;
		}

		wanderer.onBeginWander += TryToGoTowardPlayer;
		// Captured before any rush so that StopRushingTowardPlayer can undo the speed multiplier.
		baseSpeed = wanderer.agent.speed;
	}

	private void Update()
	{
		//FOLLOW PLAYER
		float dist = wanderer.agent.stoppingDistance + 0.1f;
		// Stays 0 while the agent is disabled, so the pet counts as arrived.
		float remainingDist = 0;
		if (wanderer.agent.enabled)
        {
			// A pending path reports as infinitely far, so the pet isn't treated as arrived before
			// a path exists.
			remainingDist = wanderer.agent.pathPending ? float.MaxValue : wanderer.agent.remainingDistance;
		}
		
		wanderer.animator.SetBool(isRushingTowardPlayer ? "isRunning" : "isWalking", remainingDist > dist);
		if (remainingDist > dist)
		{
			if (wanderer.animator.GetBool("isSitting")) wanderer.animator.SetBool("isSitting", false);

			if (isRushingTowardPlayer && characterToFollow != null && characterToFollow.isOnLand)
			{
				// Re-targeted every frame so the pet tracks a moving player; this is skipped while
				// that player is off land.
				wanderer.agent.SetDestination(characterToFollow.transform.position);
			}
		}

		if (remainingDist <= dist)
		{
			
			if (!hasDogReachedDestination)
            {
				// Random.Range with ints excludes the upper bound, so the pet sits half the time.
				wanderer.animator.SetBool("isSitting", Random.Range(0, 2) == 0);
				hasDogReachedDestination = true;

				if (isRushingTowardPlayer)
				{
					StopRushingTowardPlayer();
				}
			}
		}
	}
	private void TryToGoTowardPlayer()
	{
		if (Toolbox.instance.player.character.isOnLand)
		{
			wanderer.SetTargetPos(Toolbox.instance.player.transform.position);
			animator.SetBool("isSitting", false);
			hasDogReachedDestination = false;
		}
	}
	public void RushTowardPlayer() //Dogs follows whoever is using the whistle. Dogs also approach player if player steps on land
	{
		if (!Toolbox.instance.player.character.isOnLand) return;


		if (PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient)
        {
			RushTowardPlayerRpc(-1);
		} else
        {
			// Non-master clients ask the master to move the pet and pass their actor number so
			// that it follows them.
			wanderer.photonView.RPC("RushTowardPlayerRpc", RpcTarget.MasterClient, Toolbox.instance.player.character.photonPlayer.ActorNumber);
		}

	}

	[PunRPC]
	public void RushTowardPlayerRpc(int playerToFollow) //Dogs follows whoever is using the whistle. Dogs also approach player if player steps on land
	{
		Character charToFollow = null;

		if (playerToFollow == -1) //-1 === offline player
        {
			charToFollow = Toolbox.instance.player.character;
        } else
        {
			// Looks up the caller's character by actor number; if none matches, the request is
			// dropped.
			foreach (Character character in Toolbox.instance.photonManager.players)
			{
				if (character.photonPlayer.ActorNumber == playerToFollow)
				{
					charToFollow = character;
					break;
				}
			}
		}

		if (charToFollow == null) return;

		characterToFollow = charToFollow;
		isRushingTowardPlayer = true;
		hasDogReachedDestination = false;

		wanderer.agent.speed = baseSpeed * dogRunSpeed;
		wanderer.agent.SetDestination(charToFollow.transform.position);
		wanderer.animator.SetBool("isSitting", false);
		wanderer.animator.SetBool("isWalking", false);
	}

	public void StopRushingTowardPlayer()
    {
		isRushingTowardPlayer = false;
		animator.SetBool("isRunning", false);
		wanderer.agent.speed = baseSpeed;
		characterToFollow = null;
	}
}
