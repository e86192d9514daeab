/*
 * Serializable holder for a single UI Text reference named tool.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using UnityEngine.UI;


[System.Serializable]
public class TextHUD{
	
	public Text tool;
	
}
