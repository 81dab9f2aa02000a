/*
 * Serializable class with no fields; only its empty constructor is defined.
 */
using UnityEngine;

[System.Serializable]
public class GameStat {
	public GameStat() {
		
	}
}
