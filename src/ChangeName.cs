/*
 * Declares a static MoreSpeed event on a component with no other members.
 */
using UnityEngine;
using System;

public class ChangeName : MonoBehaviour {
	public static event Action MoreSpeed;
}
