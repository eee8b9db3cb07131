/// <summary>
/// Lanes from bottom to top; LaneCalculator caps any higher lane at Bonus.
/// </summary>
public enum LaneType { Easy, Medium, Hard, Bonus }
