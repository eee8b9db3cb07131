/// <summary>Tells that more level packs are coming, with the stars they will ask for.</summary>
public class ComingSoonPopup : PackLockedPopup
{
}
