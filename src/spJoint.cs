/*
 * At Start, halves the distance of every SpringJoint2D on this object once.
 */
using UnityEngine;

public class spJoint : MonoBehaviour {
    public GameObject charSc;
	void Start ()
    {
        SpringJoint2D [] jjj;
        jjj = GetComponents<SpringJoint2D>();
        foreach (SpringJoint2D item in jjj)
        {
            item.distance = item.distance * 0.5f;
        }
    }
	
	void Update ()
    {
		
	}
}
