/*
 * Binds the generic UIContainer to RogueMapUI, adding no members.
 */
using UnityEngine;

public class RogueMapUIContainer : UIContainer<RogueMapUI>
{

}
