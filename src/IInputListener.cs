/// <summary>
/// Receives each input event that InputController sends while input is enabled.
/// </summary>
public interface IInputListener
{
	void InputOccured(InputEventType inputType);
}
