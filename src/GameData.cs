/*
 * Plain container of game counters that PlayerData serializes to JSON.
 */
using UnityEngine;
using System;

[Serializable]
public class GameData
{
	public int TotalGamesCollected;
	public int TotalGamesCollectedOverall;
}
