using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of a level list: the indexes of its cells.
/// </summary>
[System.Serializable]
public class lev_prop {
	public List<int> n = new List<int>();
}
