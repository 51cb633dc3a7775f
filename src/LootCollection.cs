/*
 * Serializable container holding one public list of LootItem entries.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class LootCollection
{
	public List<LootItem> Items;
}
