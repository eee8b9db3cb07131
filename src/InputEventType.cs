/// <summary>
/// The two input events: a tap or click, and the back key.
/// </summary>
public enum InputEventType { InputDown, Back }
