/// <summary>Tells that a level pack has been unlocked.</summary>
public class PackUnlockedPopup : MenuPanel
{
}
