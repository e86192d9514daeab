/*
 * Spawns moving bullet copies under the canvas: four at start at x -1, 8, 15 and 18, then one at x
 * 20 every two seconds, each destroyed after 20 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class addFonMenu : MonoBehaviour {
    public GameObject bullet;
    public GameObject tohk;

    public  GameObject canvas;
    public float bulletSpeed = 0.01f;
    private float timeLeft = 2f;
    private float timeLeftT = 1f;
    void Fire(int xx)
    {
        GameObject buttet = Instantiate(bullet, transform.position, transform.rotation);
        buttet.transform.SetParent(canvas.transform);
        // Random.Range with int bounds excludes the top, so random is always 3 and the scale is
        // 12.
        int random = Random.Range(3, 4);
        buttet.transform.localScale = new Vector3(4*random,4*random,1);
        buttet.transform.position = new Vector3(20,  Random.Range(-3, 6),0);
	// The value 999 means no x was given, leaving the copy at x 20; y is a whole number from -3 to
	// 5.
	if(xx!=999){buttet.transform.position = new Vector3(xx,  Random.Range(-3, 6),0);}
        Rigidbody2D rigidbody = buttet.GetComponent<Rigidbody2D>();
        // Range(-3, 2) gives -3 to 1, so the horizontal speed runs from -3 to -7.
        rigidbody.velocity = new Vector2(-6 - Random.Range(-3, 2), 0);
        Destroy(buttet, 20.0f);
    }
    void Tohk(int xx)
    {
        GameObject buttet = Instantiate(tohk, transform.position, transform.rotation);
        buttet.transform.SetParent(canvas.transform);
        int random = Random.Range(3, 4);
        buttet.transform.localScale = new Vector3(0.5f*random,0.5f*random,1);
        buttet.transform.position = new Vector3(20,  Random.Range(-3, 6),0);
	if(xx!=999){buttet.transform.position = new Vector3(xx,  Random.Range(-3, 6),0);}

        Rigidbody2D rigidbody = buttet.GetComponent<Rigidbody2D>();
        rigidbody.velocity = new Vector2(-4 - Random.Range(-2, 1),0.1f*Random.Range(-1, 1));
        Destroy(buttet, 20.0f);
    }
    // Use this for initialization
     void Start ()
    {
        Fire(-1);
	Fire(8);
	Fire(15);
	Fire(18);
    }
    void Update ()
    {
        timeLeft -= Time.deltaTime;
        timeLeftT -= Time.deltaTime;
        if (timeLeft < 0)
        {

        Fire(999);
        timeLeft = 2f;
        }
        if (timeLeftT < 0)
        {
        timeLeftT = 1f;
        }
    }
}
