/// <summary>
/// Platforms named by the game; PlatformChecker yields only Android, Editor or Unknown.
/// </summary>
public enum PlatformTypes
{
	Android,
	ChromeCast,
	Editor,
	IOS,
	iOS,
	Mobile_Android,
	PC,
	Television,
	TVOS,
	Unity,
	Unknown,
	Uno,
}
