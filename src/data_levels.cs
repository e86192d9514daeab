using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cells of a level list by row: lev[row].n holds indexes into the list's cells.
/// </summary>
[System.Serializable]
public class data_levels {
	public List<lev_prop> lev = new List<lev_prop>();
}
