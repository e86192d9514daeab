/*
 * Scales this object with the mouse scroll wheel, using LeanTouch to scale around the cursor
 * position, but only while the cursor is inside the screen.
 */
using UnityEngine;
using Lean;

public class SimpleZoom : MonoBehaviour
{
    public Camera cam;

    private Vector3 mousePos;
    public float MinFov = 10f;
    public float MaxFov = 60f;
    public float cameraMin = 0;
    public float cameraMax = 20f;
    private Vector3 dragOrigin;
    public float hag = 0.05f;

    private void ZoomOrthoCamera(Vector3 zoomTowards, float amount)
    {
        // Amount is divided by the z scale: with z scale 2 and amount 0.5, the object moves a
        // quarter of the way toward zoomTowards and z scale becomes 1.5.
        float multiplier = (1.0f / transform.localScale.z * amount);
        transform.position += (zoomTowards - transform.position) * multiplier;
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z - amount);
}

    
    // Update is called once per frame
    void Update()
{
    // The bounds checks are strict, so a cursor on a screen edge or outside it causes no scaling.
    if (Input.mousePosition.y > 0)
    {
        if (Input.mousePosition.y < Screen.height)
        {
            if (Input.mousePosition.x > 0)
            {
                if (Input.mousePosition.x < Screen.width)
                {
                    if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                    {
                        // One wheel step up then one down gives 1.1 × 0.9 = 0.99, so scale slowly
                        // drifts downward.
                        LeanTouch.ScaleObjectRelative(transform, 1.1f, Input.mousePosition);
                    }

                    if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                    {
                        LeanTouch.ScaleObjectRelative(transform, 0.9f, Input.mousePosition);
                    }

                }
            }
        }
    }
}
}
