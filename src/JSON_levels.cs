using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level server's answer to get_lev_data.php: n is the total count as a string, par one page.
/// </summary>
[System.Serializable]
public class JSON_levels {
	public string n;
	public List<LevPar> par = new List<LevPar>();
}
