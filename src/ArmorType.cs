/// <summary>
/// Armour slot kinds, numbered 0 to 3: helmet, two pads and shield.
/// </summary>
public enum ArmorType
{
	Helmet = 0,
	LeftPad = 1,
	RightPad = 2,
	Shield = 3
}
