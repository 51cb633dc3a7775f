/*
 * Wraps an array of Achievements in a serializable class with one field.
 */
using System;

[Serializable]
public class AchievementList {
	public Achievements[] MyList;
}
