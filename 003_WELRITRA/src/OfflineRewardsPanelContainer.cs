/*
 * Hosts the offline rewards panel with default container behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
public class OfflineRewardsPanelContainer : UIContainer<OfflineRewardsPanel>
{

}
