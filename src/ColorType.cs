/// <summary>
/// Keys that Database.GetColor matches against its colour entries to pick a colour.
/// </summary>
public enum ColorType
{
	ButtonBlue,
	ButtonGray,
	ButtonGreen,
	ButtonPurple,
	Pack1,
	Pack2,
	TileEasy,
	TileHard,
	TileMedium,
}
