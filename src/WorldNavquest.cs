/*
 * Serializable pair of quest name and step strings.
 */
using UnityEngine;

[System.Serializable]
public class WorldNavQuest
{
	public string questNameActive;
	public string questStepActive;
}
