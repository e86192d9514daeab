using UnityEngine;

/// <summary>
/// One community level in the server's list: its name and its author.
/// </summary>
[System.Serializable]
public class LevPar {
	public string name;
	public string user;
}
