/*
 * Stacks storeys on a house and keeps its roof and both colliders in step. increaseHeight turns on
 * the next block, lifts the roof, grows and recenters the main collider, and copies its size and
 * center to the second collider. It then recalculates housing and raises onIncreaseHeight.
 * UpdateColor picks white or brown marble for every block and the chimney from a research check.
 */
using UnityEngine;

public class House : MonoBehaviour {
	public BuildingScript buildingScript;
    public GameObject[] houseBlocks;
    [Tooltip("Collider with 'TransparentFX' layer for detecting the hitbox to make this building transparent if blocking player")]
    public BoxCollider secondBoxCollider;
	public static int MAX_HEIGHT = 3;

	[Header("Roof")]
	public Transform roof;
	public MeshRenderer chimney;
	public Material whiteMarble;
	public Material brownMarble;
	public float roofHeightIncreasePerUpgrade = 0.5f;

	[NaughtyAttributes.ReadOnly]
	public int height = 0;

	public OnIncreaseHeight onIncreaseHeight;
	public delegate void OnIncreaseHeight();

	void Start () {
		UpdateColor ();
        secondBoxCollider.size = buildingScript.boxCollider.size;
        secondBoxCollider.center = buildingScript.boxCollider.center;
    }
	
	public void increaseHeight() {
        // Stops once the last block is active, so height stays a valid index. With four blocks,
        // height stops at 3.
        if (height >= houseBlocks.Length-1) {
            Debug.LogError(name + "'s Height is TOO HIGH. Likely caused by multiplayer where 2 ppl stack house at same time, resulting in 4 storeys when max is 3.");
            return;
        }
        height ++;
		houseBlocks[height].SetActive(true);
		roof.transform.position += new Vector3(0, roofHeightIncreasePerUpgrade, 0);
        buildingScript.boxCollider.size += new Vector3(0, roofHeightIncreasePerUpgrade, 0);
        // A size of 1.0 grows to 1.5 with the center at 0.75, which keeps the box's bottom on the
        // anchor.
        buildingScript.boxCollider.center = new Vector3(0, buildingScript.boxCollider.size.y/2, 0); // cause the center is at the anchor position, not the position position
		Toolbox.instance.houseManager.RecalculateMaxHousing ();
		
        secondBoxCollider.size = buildingScript.boxCollider.size;
        secondBoxCollider.center = buildingScript.boxCollider.center;
        
        onIncreaseHeight?.Invoke();
    }

	public void UpdateColor() {
		bool hasWhite = Game.current.CheckIfHasResearched(6);
		foreach (GameObject go in houseBlocks) {
			go.transform.Find("HouseBody").GetComponent<MeshRenderer>().material = hasWhite ? whiteMarble : brownMarble;
		}
		chimney.material = hasWhite ? whiteMarble : brownMarble;
	}
}
