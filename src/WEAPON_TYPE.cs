/// <summary>
/// Ten weapon kinds; Scene.Weapons stores each at the index equal to its value.
/// </summary>
public enum WEAPON_TYPE {
	Donut,
	Tennis,
	Billar,
	Fork,
	Bee,
	WitchHand,
	Snake,
	Soul,
	Boomerang,
	Gold
}
