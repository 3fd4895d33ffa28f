/*
 * Shows an emoticon bubble over a character, either locally or on every client through a Photon
 * RPC, and hides it after a timeout. manualUpdate is not a Unity message, so its hotkeys are only
 * checked when it is called. emoteToAll sends the RPC when online and calls emoteRpc directly when
 * offline. emoteRpc sets the sprite, replays the animation and schedules hideBubble, keeping the
 * coroutine handle so a newer emote cancels the older timer.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class ChatBubble : MonoBehaviour
{
	public bool isOpen
	{
		get
		{
			return base.gameObject.activeSelf;
		}
	}

	public void manualUpdate()
	{
		// Hotkeys are skipped while typing in chat, so letters such as T and Y are not taken as
		// emotes.
		if (Chat.instance != null && Chat.instance.isUserTyping)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Insert))
		{
			this.emoteToAll(0, 2f);
		}
		if (Input.GetKeyDown(KeyCode.Home))
		{
			this.emoteToAll(9, 2f);
		}
		if (Input.GetKeyDown(KeyCode.PageUp))
		{
			this.emoteToAll(2, 2f);
		}
		if (Input.GetKeyDown(KeyCode.Delete))
		{
			this.emoteToAll(3, 2f);
		}
		if (Input.GetKeyDown(KeyCode.End))
		{
			this.emoteToAll(4, 2f);
		}
		if (Input.GetKeyDown(KeyCode.PageDown))
		{
			this.emoteToAll(5, 2f);
		}
		if (Input.GetKeyDown(KeyCode.U))
		{
			this.emoteToAll(6, 2f);
		}
		if (Input.GetKeyDown(KeyCode.I))
		{
			this.emoteToAll(7, 2f);
		}
		if (Input.GetKeyDown(KeyCode.O))
		{
			this.emoteToAll(8, 2f);
		}
		if (Input.GetKeyDown(KeyCode.T))
		{
			this.emoteToAll(10, 2f);
		}
		if (Input.GetKeyDown(KeyCode.Y))
		{
			this.emoteToAll(11, 2f);
		}
	}

	public void emoteToAll(int index, float duration = 2f)
	{
		// RpcTarget.All includes the sender, so the local bubble also shows. In offline mode the
		// method is called directly instead.
		if (!PhotonNetwork.OfflineMode)
		{
			PhotonView.Get(this).RPC("emoteRpc", RpcTarget.All, new object[]
			{
				index,
				duration
			});
			return;
		}
		this.emoteRpc(index, duration);
	}

	public void emoteLocal(int index, float duration = 2f)
	{
		this.emoteRpc(index, duration);
	}

	public void emoteLocalPermanently(int index)
	{
		// A duration of -1 starts no timer, so the bubble stays until HideBubble or another emote
		// replaces it.
		this.emoteRpc(index, -1f);
	}

	[PunRPC]
	private void emoteRpc(int index, float duration)
	{
		// Emotes are ignored while the parent is inactive, since StartCoroutine cannot run on an
		// object that is not active in the hierarchy.
		if (!base.transform.parent.gameObject.activeInHierarchy)
		{
			return;
		}
		this.icon.sprite = this.emoticons[index];
		if (this.animator == null)
		{
			this.animator = base.GetComponent<Animator>();
		}
		// Switching to a different emote while visible replays the animation from time 0;
		// otherwise activating the object alone starts it.
		if (base.gameObject.activeSelf && this.index != index)
		{
			this.animator.Play(0, -1, 0f);
		}
		else
		{
			base.gameObject.SetActive(true);
		}
		// Stopping the previous timer stops an earlier emote from hiding this one early.
		if (this.hideCR != null)
		{
			base.StopCoroutine(this.hideCR);
		}
		if (duration > 0f)
		{
			this.hideCR = base.StartCoroutine(this.hideBubble(duration));
		}
		this.index = index;
	}

	public bool IsEmoting(int emojiIndex)
	{
		return this.index == emojiIndex && base.gameObject.activeSelf;
	}

	private IEnumerator hideBubble(float duration)
	{
		if (duration > 0f)
		{
			yield return new WaitForSeconds(duration);
		}
		this.HideBubble();
		yield break;
	}

	public void HideBubble()
	{
		base.gameObject.SetActive(false);
	}

	public Image icon;

	public const int HAPPINESS = 0;

	public const int SAD_FACE = 1;

	public const int MEAL = 2;

	public const int WATER = 5;

	public const int OWO = 6;

	public const int STAR_STRUCK = 9;

	public const int HUNGER_APPLE = 13;

	public const int HOUSE = 14;

	public const int BISCUIT = 15;

	public const int INJURY_BROKEN_BONE = 16;

	public const int ZZZ = 17;

	public const int Power = 18;

	public const int DEVIL_FACE = 19;

	public const int CRY_TEAR = 20;

	public const int CRY_TEARS = 21;

	public const int TIRED_FACE = 22;

	public const int SQUID = 23;

	public const int BED = 24;

	public const int HAMMER_BUFF_ICON = 25;

	/// <summary>
	/// Last emote index shown; IsEmoting compares against it.
	/// </summary>
	private int index;

	public Sprite[] emoticons;

	private Animator animator;

	private Coroutine hideCR;
}
