// Each armor's value is its armor ID.
public enum ConditionArmor {
	None = 0,
	Armor1 = 1,
	Armor2 = 2,
	Armor3 = 3,
	Armor4 = 4,
	Armor5 = 5,
	Armor6 = 6
}
