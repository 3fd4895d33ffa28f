/// <summary>
/// Specializes the generic UIContainer for the sky lantern panel, adding no members.
/// </summary>
public class SkyLanternUIContainer : UIContainer<SkyLanternUI>
{
}
