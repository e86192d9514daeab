/*
 * Drags this object with the mouse through a physics joint instead of setting its position
 * directly. Pressing adds a TargetJoint2D and records the cursor offset, dragging moves the
 * joint's target, and releasing destroys the joint.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    float posX;
    float posY;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// The cursor is converted to world space at the object's own screen depth. The
    /// object-to-cursor offset is stored so that dragging keeps the grab point rather than snapping
    /// the centre to the cursor.
    /// </summary>
    void OnMouseDown()
    {
        float distance = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
        Vector3 oldpos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));

        gameObject.AddComponent<TargetJoint2D>();
        GetComponent<TargetJoint2D>().enabled = true;
        GetComponent<TargetJoint2D>().maxForce = 200000;
        posX = transform.position.x - oldpos.x;
        posY = transform.position.y - oldpos.y;
    }
    void OnMouseUp()
    {
        GetComponent<TargetJoint2D>().enabled = false;
        Destroy(GetComponent<TargetJoint2D>());

    }

    /// <summary>
    /// For example, an offset of (0.5, -0.2) with the cursor at world (3, 4) puts the target at
    /// (3.5, 3.8).
    /// </summary>
    void OnMouseDrag()
    {
        float distance = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
        Vector3 oldpos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));
        GetComponent<TargetJoint2D>().target = new Vector3(oldpos.x + posX, oldpos.y + posY, oldpos.z);
    }
}
