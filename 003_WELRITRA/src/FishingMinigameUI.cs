/*
 * Runs a timing minigame for catching a fish from a piece of debris. A line sweeps back and forth
 * across a bar. Each click while the line overlaps the safe zone counts as a hit, shrinks the zone
 * and moves it to a random spot, while a miss freezes the line for a second. Open starts a round
 * keyed on currentRewardItemType, which holds -1 while no round is active, and Update then handles
 * clicks, line motion and the background flash each frame. When hits reach the required count,
 * OnSucceedCatchFish grants the reward, closes the panel and uses Boathouse RPCs so that other
 * players hide the minigame and the fish is removed.
 */
using NaughtyAttributes;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;

public class FishingMinigameUI : UIPanel
{
    public RectTransform bgRect;
    public RectTransform safeRect;
    public RectTransform line;
    public Image rewardIcon;

    public Color successBgColor;
    public Color failBgColor;
    public Transform circleGroup;

    public AudioClip collectSnd;
    public AudioClip successSnd;
    public AudioClip failSnd;

    /// <summary>
    /// Sweep speed in the bar's local units per second; at 60 frames per second the line moves
    /// about 13.3 units a frame.
    /// </summary>
    float lineMoveSpeed => 800f * (1f + successCount * 0f);

    [ReadOnly] public ClickableDebris currentTrash;
    /// <summary>
    /// -1 marks "no round in progress". Open only resets progress while it holds this value, and
    /// ClosePanel puts it back.
    /// </summary>
    public ItemType currentRewardItemType = (ItemType)(-1);
    bool isInitialized;
    bool isLineMovingLeft;
    bool isLineMovingRight;
    int successCount;
    int requiredSuccessCount;
    /// <summary>
    /// Seconds the line stays frozen after a miss; Update counts it down before moving the line
    /// again.
    /// </summary>
    float lineStationaryDurationLeft;
    float safeRectWidthMultiplier;
    float bufferWidth;
    float colorLerpElapsed;

    Image bgRectImage;
    Color bgRectOriginalColor;
    Vector2 defaultSafeRectSize;

    public void Open(ClickableDebris trash)
    {
        // The layout values are captured once, on the first open, so later rounds size the safe
        // zone from its original width rather than from a width already shrunk by earlier hits.
        // bufferWidth is the line's own width, which widens the hit window on both sides.
        if (!isInitialized)
        {
            defaultSafeRectSize = safeRect.sizeDelta;
            bufferWidth = line.sizeDelta.x;
            bgRectImage = bgRect.GetComponent<Image>();
            bgRectOriginalColor = bgRectImage.color;

            isInitialized = true;
        }
        currentTrash = trash;

        // When a round is already running, reopening only changes currentTrash and keeps the
        // earlier hits, zone size and line direction.
        if (currentRewardItemType == (ItemType)(-1))
        {
            successCount = 0;
            requiredSuccessCount = 3;
            safeRectWidthMultiplier = 1f;

            // Big fish need five hits and start with a safe zone half as wide; every other debris
            // type needs three.
            if (trash.trashType != TrashType.BigFishBH)
            {
                currentRewardItemType = ItemType.FartFish;
            }
            else
            {
                currentRewardItemType = ItemType.YourFartFish;
                requiredSuccessCount = 5;
                safeRectWidthMultiplier = 0.5f;
            }

            // resize safe rect
            safeRect.sizeDelta = new Vector2(defaultSafeRectSize.x * safeRectWidthMultiplier, defaultSafeRectSize.y);
            isLineMovingRight = true;

            // show circles
            int count = 0;
            // Child circles are shown by index, so with three required hits only the first three
            // children are visible and any extra children stay hidden.
            foreach (Transform circle in circleGroup)
            {
                circle.gameObject.SetActive(count < requiredSuccessCount);
                count++;
            }

            // set reward sprite
            rewardIcon.sprite = Inventory.instance.getItemData(currentRewardItemType).icon;

            // show blue line fishing minigame on everyone's UI
            Boathouse.instance.photonView.RPC(nameof(Boathouse.instance.ShowBlueLineRpc),
                RpcTarget.Others, PhotonNetwork.LocalPlayer.ActorNumber, trash.GetComponent<PhotonView>().ViewID);
        }
    }

    void ClosePanel()
    {
        currentRewardItemType = (ItemType)(-1);
        Close();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (line.localPosition.x >= safeRect.localPosition.x - safeRect.sizeDelta.x / 2f - bufferWidth &&
                line.localPosition.x <= safeRect.localPosition.x + safeRect.sizeDelta.x / 2f + bufferWidth)
            {
                successCount++;

                AudioPlayer.PlaySound(successSnd);

                bgRectImage.color = successBgColor;
                colorLerpElapsed = 0;

                // shrink safe rect
                safeRect.sizeDelta = new Vector2(safeRect.sizeDelta.x * 0.9f, safeRect.sizeDelta.y);

                // randomize position
                float x_left = -bgRect.sizeDelta.x / 2f + safeRect.sizeDelta.x / 2f;
                float x_right = bgRect.sizeDelta.x / 2f - safeRect.sizeDelta.x / 2f;
                // The zone has just shrunk by 10% (200, 180, 162 and so on), and its new centre is
                // drawn between x_left and x_right so the whole zone fits within the bar's width.
                safeRect.transform.localPosition = new Vector3(Random.Range(x_left, x_right),
                    safeRect.transform.localPosition.y, safeRect.transform.localPosition.z);

                // update circles
                int count = 0;
                foreach (Transform circle in circleGroup)
                {
                    // Circles now show the hits still needed: with 3 required and 1 hit, two
                    // remain visible.
                    circle.gameObject.SetActive(count < requiredSuccessCount - successCount);
                    count++;
                }

                if (successCount >= requiredSuccessCount)
                {
                    // succeed
                    OnSucceedCatchFish();
                }
            }
            else
            {
                // make line pause
                lineStationaryDurationLeft = 1f;

                AudioPlayer.PlaySound(failSnd);

                bgRectImage.color = failBgColor;
                colorLerpElapsed = 0;
            }
        }

        // move line
        if (lineStationaryDurationLeft > 0f)
        {
            // While frozen, the line neither moves nor bounces. The countdown can dip slightly
            // below zero, which just ends the pause.
            lineStationaryDurationLeft -= Time.deltaTime;
        }
        else
        {
            if (isLineMovingLeft)
            {
                line.transform.localPosition -= new Vector3(lineMoveSpeed * Time.deltaTime, 0f, 0f);
            }
            else if (isLineMovingRight)
            {
                line.transform.localPosition += new Vector3(lineMoveSpeed * Time.deltaTime, 0f, 0f);
            }

            // When the line passes either end of the bar it is snapped back onto the edge and its
            // direction flips, so it bounces. Open starts it moving right, and if neither flag is
            // set the line stays put.
            if (line.localPosition.x <= bgRect.localPosition.x - bgRect.sizeDelta.x / 2f)
            {
                isLineMovingLeft = false;
                isLineMovingRight = true;
                line.localPosition = new Vector3(bgRect.localPosition.x - bgRect.sizeDelta.x / 2f,
                    line.localPosition.y, line.localPosition.z);
            }

            if (line.localPosition.x >= bgRect.localPosition.x + bgRect.sizeDelta.x / 2f)
            {
                isLineMovingLeft = true;
                isLineMovingRight = false;
                line.localPosition = new Vector3(bgRect.localPosition.x + bgRect.sizeDelta.x / 2f,
                    line.localPosition.y, line.localPosition.z);
            }
        }

        // background color lerp
        if (colorLerpElapsed < 1f)
        {
            colorLerpElapsed += Time.deltaTime;
            // Each frame blends from the current colour toward the original with a growing t, so
            // the flash fades faster than linearly. Color.Lerp clamps t at 1, so the last step
            // lands exactly on the original colour.
            bgRectImage.color = Color.Lerp(bgRectImage.color, bgRectOriginalColor, colorLerpElapsed);
        }
    }

    void OnSucceedCatchFish()
    {
        // The reward goes to the rogue boat's inventory, and a flying icon starts from the local
        // player's position.
        Boathouse.instance.rogueBoat.inventory.AddItem(currentRewardItemType, 1, true);
        Boathouse.instance.uiManager.CreateFlyToBoathouseInventoryObject(currentRewardItemType, LocalPlayer.instance.transform.position);
        AudioPlayer.PlaySound(collectSnd);
        // ClosePanel clears currentRewardItemType, so the reward has to be used above this call.
        // currentTrash stays set and is still read below.
        ClosePanel();

        // make fish disappear
        if (PhotonNetwork.OfflineMode)
        {
            // Offline, the fish is removed by a direct local call. Online, the RPC targets All, so
            // this client removes it through the same path as everyone else.
            Boathouse.instance.rogueBoat.fishingMinigame.MakeFishDisappear(currentTrash.gameObject);
        }
        else
        {            
            PhotonView.Get(Boathouse.instance).RPC(nameof(Boathouse.instance.MakeFishDisappearRpc), RpcTarget.All,
                currentTrash.GetComponent<PhotonView>().ViewID);
        }

        // hide blue line fishing minigame on everyone's UI
        Boathouse.instance.photonView.RPC(nameof(Boathouse.instance.HideBlueLineRpc),
            RpcTarget.Others, PhotonNetwork.LocalPlayer.ActorNumber);

        // play animation
        Boathouse.instance.rogueBoat.fishingMinigame.PlayGroundedIdleAnimation();
    }
}
