/*
 * Serializable snapshot of a level: camera position and scale, player and finish positions, two
 * colours, a grid value and one objects_prop entry per object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


[System.Serializable]
public class SaveClass {
	
	public Vector3 cam_pos;
	public float cam_scal;
	public Vector2 player;
	public Vector2 fin;
	public Vector4 col;
	public Vector3 b_col;
	public float grid;
	public List<objects_prop> obj=new List<objects_prop>();

}
