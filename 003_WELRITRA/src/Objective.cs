/*
 * Serializable data for one objective: a goal that defaults to 1, a progress offset, settler and
 * mice counts, optional required research, building, item, recipe, prop or trader that default to
 * None, text fields, and indices that default to -1.
 */
using System;

[Serializable]
public class Objective
{
	public int goal = 1;

	public int progressOffset;

	public int settlers;

	public int mice;

	public int uniqueId;

	public int arrayIndex;

	public ResearchType researchRequired = ResearchType.None;

	public BuildingType buildingRequired = BuildingType.None;

	public ItemType itemRequired = ItemType.NONE;

	public ItemType recipeRequired = ItemType.NONE;

	public PropID propRequired = PropID.None;

	public string shortDesc = "";

	public string shortDescFormat0 = "";

	public string shortDescFormat1 = "";

	public string longDesc = "";

	public int notificationToShow = -1;

	public int traderToTalkTo = -1;

	public int questToEnable = -1;

	public TraderType traderName = TraderType.None;

	public ObjectivesPanel.ObjectiveType objectiveType;
}
