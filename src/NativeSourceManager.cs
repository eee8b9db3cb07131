/// <summary>The audio channels of a screen (held by the debug screen; it keeps none yet).</summary>
public class NativeSourceManager
{
}
