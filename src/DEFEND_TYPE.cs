/// <summary>
/// The twelve shield kinds; Scene.Defenders builds one prefab named after each.
/// </summary>
public enum DEFEND_TYPE {
	Banana,
	Cactus,
	Carrot,
	Corn,
	Dragonfruit,
	Eggplant,
	Guava,
	Lemon,
	Mangosteen,
	Mushroom,
	PineApple,
	Starfruit
}
