using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class objects_prop {
	/// <summary>
	/// Spline control points of the shape, stored in local space before position, rotation and
	/// scale are applied.
	/// </summary>
	public RageSplinePoint[] v;
	public Vector3 p;
	public float r; // rotate
	public Vector2 s; //scale
	public Vector4 c; // color 
	public string t; //texture
	
	/// <summary>
	/// Gameplay flags use int, not bool, in the saved data.
	/// </summary>
	public int m; // move
	public int f; // freeze
	public int b; // bullet
	public int o; // friction
	public int l; // platform
	public int i; // background_sprite
	public int g; // collider
	public int z; // door
	public int k; // key
	public float w; // glass

	
}
