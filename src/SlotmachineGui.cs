/// <summary>The slot machine screen opened from the results.</summary>
public class SlotmachineGui : MenuPanel
{
}
