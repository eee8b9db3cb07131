/// <summary>
/// Steps of a one-arm slot, from Start through to Stop.
/// </summary>
public enum OneArmSlotStatus { Start, SlowDown, RollBack00, RollBack01, Correct, Stop }
