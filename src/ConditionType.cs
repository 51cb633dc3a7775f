// Negative values are run statistics; 0 and up are enemy IDs.
public enum ConditionType {
	Attack = -1,
	Distance = -2,
	Duration = -3,
	Hit = -4,
	Jump = -5,
	Souls = -6,
	Villagers = -7,
	Score = -8
}
