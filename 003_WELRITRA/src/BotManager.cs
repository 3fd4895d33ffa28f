/*
 * Powers bots according to working AI hubs, each of which supplies as many bot slots as the hub's
 * building data power, read once at start. Tick hands slots to bots in character-list order and
 * powers down the rest.
 */
using UnityEngine;

public class BotManager : MonoBehaviour
{
    public int botsPerAiHub;

    // Start is called before the first frame update
    void Start()
    {
        botsPerAiHub = Toolbox.instance.buildingManager.GetBuildingData(BuildingType.AI_Hub).power;
    }

    public void Tick()
    {
        int totalBotPower = 0;
        foreach (var b in Toolbox.instance.buildingManager.buildings)
        {
            if (b.buildingType == BuildingType.AI_Hub && b.state == BuildingScript.BuildingState.Working)
            {
                totalBotPower += botsPerAiHub;
            }
        }
        foreach (Character c in Toolbox.instance.characterManager.characters)
        {
            if (c.isBot)
            {
                if (totalBotPower > 0)
                {
                    c.agentAi.isBotPoweredDownDueToNoPoweredAiHub = false;
                    c.agentAi.UpdateAgentEnabled();
                    // With 2 working hubs of power 3, the first 6 bots are powered and any later
                    // bot is powered down.
                    totalBotPower--;
                }
                else
                {
                    c.agentAi.isBotPoweredDownDueToNoPoweredAiHub = true;
                    c.agentAi.UpdateAgentEnabled();
                }
            }
        }
    }
}
