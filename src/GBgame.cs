/*
 * Static state kept across scene loads; Game_start resets the blood fields and reads load_level.
 */
using System.Collections.Generic;
using UnityEngine;

static class GBgame
{
	public static bool load_level = false;
	public static List<GameObject> add_blood = new List<GameObject> (); 
	public static int index_add=1;
	public static int index_blood = 0;
}
