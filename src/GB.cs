/*
 * Static fields shared across scripts: the RageSpline being worked on with its marker objects,
 * vertex list and selected control-point indices, grid and depth settings, level, login and menu
 * strings, and camera zoom. The lists are created once, so every script reads and changes the same
 * instances.
 */
using UnityEngine;
using System.Collections.Generic;

static class GB {
	public static RageSpline Rage;
	public static List<GameObject> pointMarker = new List<GameObject>();
	public static List<Vector2> vert = new List<Vector2>();
	public static int Order = 0;
	
	public static List<int> selectedControlPoints = new List<int>();
	
	
	public static string LevelName;
	public static string Perehod;
	
	public static float Grid;

	/// <summary>
	/// Grid display starts off, and the Grid value stays 0 until something assigns it.
	/// </summary>
	public static bool Grid_on = false;
	public static float Depth = 0f;
	
	
	public static string keyboard_tip;
	


	
	public static string tool;
	public static string LevelMenu;
	public static string Login;
	
	public static string LevUser;
	
	public static string password;
	
	public static string LevelData;
	
	public static byte[] LoadLevel;
	public static int ads;
	
	public static bool dead = false;
	
	
	

	
	
	public static float CameraZoom = -20.0f;
}
