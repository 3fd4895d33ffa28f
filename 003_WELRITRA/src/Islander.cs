/*
 * At Awake, looks up the Character and DoJobs on the same object and, when workBuilding is set,
 * assigns that building to the character through assignBuilding.
 */
using NaughtyAttributes;
using UnityEngine;

public class Islander : MonoBehaviour
{
  [Tooltip("The building to work at when free")]
  [InfoBox("Tells this NPC to work at workBuilding and carry its resources to depositBuilding", EInfoBoxType.Normal)]
  public BuildingScript workBuilding;
  public BuildingScript depositBuilding;

  private Character c;
  private DoJobs doJobs;

  private void Awake()
  {
    this.c = this.GetComponent<Character>();
    this.doJobs = this.GetComponent<DoJobs>();
    if (!(this.workBuilding != null))
      return;
    this.c.assignBuilding(this.workBuilding);
  }
}
