/*
 * Hosts the potion panel with default container behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotionUIContainer : UIContainer<PotionUI>
{

}
