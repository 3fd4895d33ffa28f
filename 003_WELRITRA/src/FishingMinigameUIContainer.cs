/// <summary>
/// A UI container specialised for FishingMinigameUI, with no members of its own.
/// </summary>
public class FishingMinigameUIContainer : UIContainer<FishingMinigameUI>
{
    
}
