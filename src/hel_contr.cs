/*
 * Turns keyboard keys and cross-platform buttons into physics changes on a 2D rider and bike,
 * every frame, unless GB.dead is set. In normal riding, left, right and jump slide the connected
 * anchors of two SpringJoint2D on tors_a to lean the torso, and left and right also spin rama.
 * Holding jump builds up sila_jmp, and releasing it while coliss_jump.isGrounded sets rama's
 * upward velocity. Up spins the rear wheel and drives the zve hinge motor. While join.upal is
 * true, the same keys instead put torque on tors_a, run the hag hinge motor, switch the leg
 * springs and set the torso hinge limits.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class hel_contr : MonoBehaviour
{
    /// <summary>
    /// Only 1 and 2 assign key names in Start; any other value leaves all five key strings
    /// unassigned.
    /// </summary>
    public int Player;
    public int inv;
    public GameObject bone;
    public float speed;
    public float speedcol;
    public float speedmax;
    public GameObject zve;
    public GameObject coleso_zad;
    public GameObject noga_l_c;
    public GameObject noga_r_c;
    public GameObject hag;
    public float speedhag;
    public Vector2 pod;

    //naklon
    SpringJoint2D[] sj;
    public GameObject tors_a, rama;
    /// <summary>
    /// new_ramanacl grows by 20 each frame that left or right is held and is capped at ramanacl;
    /// with ramanacl 100 it reaches 100 after five frames.
    /// </summary>
    public float torq, ramanacl, jump, speed_naklon, new_ramanacl;
    public Vector2 sj_l_new, sj_r_new;
    Vector2 sj_l_def, sj_r_def;
    public Vector2 sj2jimp;



    /// <summary>
    /// Starts at 8 and gains 0.7 per frame while jump is held; on release it is clamped to 30,
    /// applied only above 10, then reset to 8.
    /// </summary>
    float sila_jmp = 8;
    string left_b, right_b, up_b, down_b, jump_b;
    
    /// <summary>
    /// Makes a release count only after this script has seen the matching press.
    /// </summary>
    bool jump_beg;

    void Start ()
    {
        // Expects at least two SpringJoint2D on tors_a: index 0 moves for left lean and index 1
        // for right lean; their starting anchors are stored so they can be returned to later.
        sj = tors_a.GetComponents<SpringJoint2D>();
        sj_l_def = sj[0].connectedAnchor;
        sj_r_def = sj[1].connectedAnchor;

        if (Player == 1)
        {
            left_b = "left";
            right_b = "right";
            up_b = "up";
            down_b = "down";
            // Each string is used both as a Unity key name and as a CrossPlatformInputManager
            // button name.
            jump_b = "left shift";
        }

        if (Player == 2)
        {
            left_b = "a";
            right_b = "d";
            up_b = "w";
            down_b = "s";
            jump_b = "right shift";
        }
    }

    void Update ()
    {
        // Always true, so each "== u" test is just a check for true.
        bool u = true;

        if (!GB.dead)
        {

            //naklon ------------
            if ((Input.GetKey(left_b) || CrossPlatformInputManager.GetButton(left_b)) && !join.upal && !FinishCollision.fin && Time.timeScale > 0)
            {
                // The anchor steps only while x is still at or above the target, so it can pass
                // sj_l_new.x by at most one step of speed_naklon.
                if (sj[0].connectedAnchor.x >= sj_l_new.x)
                {
                    sj[0].connectedAnchor -= new Vector2(speed_naklon, speed_naklon * 0.5f);
                }
                new_ramanacl += 20;
                if (new_ramanacl > ramanacl) new_ramanacl = ramanacl;
                rama.GetComponent<Rigidbody2D>().angularVelocity = new_ramanacl;
            }

            if ((Input.GetKey(right_b) || CrossPlatformInputManager.GetButton(right_b)) && !join.upal && !FinishCollision.fin && Time.timeScale > 0)
            {
                if (sj[1].connectedAnchor.x <= sj_r_new.x)
                {
                    sj[1].connectedAnchor += new Vector2(speed_naklon, -speed_naklon * 0.5f);
                }
                new_ramanacl += 20;
                if (new_ramanacl > ramanacl) new_ramanacl = ramanacl;
                // The sign is flipped from the left branch, so rama spins the other way.
                rama.GetComponent<Rigidbody2D>().angularVelocity = -new_ramanacl;
            }

            // Holding jump pulls both anchors outward at once while the jump charge builds.
            if ((Input.GetKey(jump_b) || CrossPlatformInputManager.GetButton(jump_b)) && !join.upal && !FinishCollision.fin && Time.timeScale > 0)
            {
                if (sj[1].connectedAnchor.x <= sj_r_new.x)
                {
                    sj[1].connectedAnchor += new Vector2(speed_naklon, -speed_naklon * 0.5f);
                }
                if (sj[0].connectedAnchor.x >= sj_l_new.x)
                {
                    sj[0].connectedAnchor -= new Vector2(speed_naklon, speed_naklon * 0.5f);
                }
                // With a charge of 8, five held frames give 11.5, which is above 10 and so jumps;
                // two frames give 9.4, which does not.
                sila_jmp += 0.7f;
            }

            // Unlike charging, the press is recorded even when FinishCollision.fin is set or time
            // is paused.
            if ((Input.GetKeyDown(jump_b) || CrossPlatformInputManager.GetButtonDown(jump_b)) && !join.upal)
            {
                jump_beg = true;
            }
            if ((Input.GetKeyUp(jump_b) || CrossPlatformInputManager.GetButtonUp(jump_b)) && !join.upal && jump_beg == u)
            {
               
                
                if (coliss_jump.isGrounded)
                {
                    if (sila_jmp > 30)
                    {
                        sila_jmp = 30;
                    }
                    if (sila_jmp > 10)
                    {
                        rama.GetComponent<Rigidbody2D>().velocity = new Vector2(rama.GetComponent<Rigidbody2D>().velocity.x, sila_jmp);
                    }
                    sila_jmp = 8;
                }
                print("jjj");
                jump_beg = false;
            }
            else
            {
                // This else pairs with the release test, so rama's ConstantForce2D torque is
                // zeroed on every frame without a jump release.
                rama.GetComponent<ConstantForce2D>().torque = 0;
            }

            

            // Returns the left anchor toward its default only while neither left nor jump is held;
            // new_ramanacl is cleared only if right is also released, so a held right keeps
            // building it.
            if (!Input.GetKey(left_b) && !(Input.GetKey(jump_b) || CrossPlatformInputManager.GetButton(jump_b)) && !CrossPlatformInputManager.GetButton(left_b) && !join.upal)
            {
                if (sj[0].connectedAnchor.x <= sj_l_def.x)
                {
                    sj[0].connectedAnchor += new Vector2(speed_naklon, speed_naklon * 0.5f);
                }
                if (!(Input.GetKey(right_b) || CrossPlatformInputManager.GetButton(right_b)))
                {
                    new_ramanacl = 0;
                }
            }


            if (!Input.GetKey(right_b) && !(Input.GetKey(jump_b) || CrossPlatformInputManager.GetButton(jump_b)) && !CrossPlatformInputManager.GetButton(right_b) && !join.upal)
            {
                if (sj[1].connectedAnchor.x >= sj_r_def.x)
                {
                    // Subtracting (speed_naklon, -speed_naklon*0.5) reverses the step used for
                    // right lean, moving the anchor back toward sj_r_def.
                    sj[1].connectedAnchor -= new Vector2(speed_naklon, - speed_naklon * 0.5f);
                }
                if (!(Input.GetKey(left_b) || CrossPlatformInputManager.GetButton(left_b)))
                {
                    new_ramanacl = 0;
                }
            }





            //------------------------------------------------------------------------


            HingeJoint2D moter = zve.GetComponent<HingeJoint2D>();
            // JointMotor2D is a struct copy, so each change must be assigned back to the hinge's
            // motor to take effect.
            JointMotor2D motorа2d = moter.motor;

            HingeJoint2D bike_zad_hin = coleso_zad.GetComponent<HingeJoint2D>();
            JointMotor2D motorа2d_zad = bike_zad_hin.motor;

            
            
            
            
            //vpered
            if (!join.upal)
            {
                if ((Input.GetKey(up_b) || CrossPlatformInputManager.GetButton(up_b)) && !FinishCollision.fin && Time.timeScale > 0)
                {
                    // The motor speed is |wheel angular velocity| / (2·speed); for example, -600
                    // with speed 5 gives 60.
                    motorа2d.motorSpeed = Mathf.Abs((coleso_zad.GetComponent<Rigidbody2D>().angularVelocity) / (speed * 2));
                    moter.motor = motorа2d;
                }
                // The wheel turns in the negative direction; it gains speedcol per frame until it
                // reaches -speedmax.
                if ((Input.GetKey(up_b) || CrossPlatformInputManager.GetButton(up_b)) && coleso_zad.GetComponent<Rigidbody2D>().angularVelocity > -speedmax && !FinishCollision.fin && Time.timeScale > 0)
                {
                    coleso_zad.GetComponent<Rigidbody2D>().angularVelocity -= speedcol;

                }
                // After up is released, the motor slows by 70 per frame and stops at 0, for
                // example 150 → 80 → 10 → 0.
                if (!(Input.GetKey(up_b) || CrossPlatformInputManager.GetButton(up_b)) && motorа2d.motorSpeed > 0 && !FinishCollision.fin && Time.timeScale > 0)
                {
                    motorа2d.motorSpeed -= 70;
                    moter.motor = motorа2d;
                    if (motorа2d.motorSpeed< 0)
                    {
                        motorа2d.motorSpeed = 0;
                        moter.motor = motorа2d;
                    }
                }

                //nazad
                if ((Input.GetKey(down_b) || CrossPlatformInputManager.GetButton(down_b)) && !FinishCollision.fin && Time.timeScale > 0)
                {
                    motorа2d_zad.motorSpeed = 0;
                    bike_zad_hin.motor = motorа2d_zad;
                }
                else
                {
                    coleso_zad.GetComponent<Rigidbody2D>().AddTorque(0);
                    bike_zad_hin.motor = motorа2d_zad;
                    // Whenever down is not held, the rear hinge motor is turned off.
                    bike_zad_hin.useMotor = false;
                }

            }
            //--------------------------------     tors

            if ((Input.GetKey(left_b) || CrossPlatformInputManager.GetButton(left_b)) && join.upal == u && !FinishCollision.fin)
            {
                // This torso torque applies only while join.upal is true and the finish has not
                // been reached.
                tors_a.GetComponent<ConstantForce2D>().torque = torq;
            }
            else if ((Input.GetKey(right_b) || CrossPlatformInputManager.GetButton(right_b)) && join.upal == u && !FinishCollision.fin)
            {
                tors_a.GetComponent<ConstantForce2D>().torque = -torq;
            }else
            {
                // This else also runs on every frame where join.upal is false, so these bone and
                // torso forces are cleared throughout normal riding.
                colission.isJumping = 0;
                bone.GetComponent<ConstantForce2D>().torque = 0;
                tors_a.GetComponent<ConstantForce2D>().torque = 0;
                bone.GetComponent<ConstantForce2D>().force = new Vector2(0, 0);
            }

            HingeJoint2D hingeJoint2d_hag = hag.GetComponent<HingeJoint2D>();
            JointMotor2D motorа2d_hag = hingeJoint2d_hag.motor;

            if ((Input.GetKey(up_b) || CrossPlatformInputManager.GetButton(up_b)) && join.upal == u)
            {

                // Up while join.upal is set runs the hag motor at speedhag, pushes the bone with
                // pod and turns the leg springs on.
                hingeJoint2d_hag.useMotor = true;
                motorа2d_hag.motorSpeed = speedhag;
                hingeJoint2d_hag.motor = motorа2d_hag;

                // The tors block above clears this force earlier in the same frame unless left or
                // right is driving the torso, so pod is set again on each frame up is held.
                bone.GetComponent<ConstantForce2D>().force = pod;

                SpringJoint2D nogi_l_spj = noga_l_c.GetComponent<SpringJoint2D>();
                if (nogi_l_spj) nogi_l_spj.enabled = true;

                SpringJoint2D nogi_r_spj = noga_r_c.GetComponent<SpringJoint2D>();
                if (nogi_r_spj) nogi_r_spj.enabled = true;


                // JointAngleLimits2D is also a struct, so the changed limits are written back;
                // here the torso range narrows to -5..0.
                JointAngleLimits2D tors_pos = tors_a.GetComponent<HingeJoint2D>().limits;
                tors_pos.min = -5;
                tors_pos.max = 0;
                tors_a.GetComponent<HingeJoint2D>().limits = tors_pos;
            }

            // This branch is skipped while left Shift is held, whichever jump key this player
            // uses.
            if (!(Input.GetKey(up_b) || CrossPlatformInputManager.GetButton(up_b)) && join.upal == u && !(Input.GetKey(KeyCode.LeftShift)))
            {
                hingeJoint2d_hag.useMotor = false;

                SpringJoint2D nogi_l_spj = noga_l_c.GetComponent<SpringJoint2D>();
                if (nogi_l_spj) nogi_l_spj.enabled = false;

                SpringJoint2D nogi_r_spj = noga_r_c.GetComponent<SpringJoint2D>();
                if (nogi_r_spj) nogi_r_spj.enabled = false;

                JointAngleLimits2D tors_pos = tors_a.GetComponent<HingeJoint2D>().limits;
                tors_pos.min = -5;
                // With up released, the torso range widens to -5..40 and the leg springs are off.
                tors_pos.max = 40;
                tors_a.GetComponent<HingeJoint2D>().limits = tors_pos;
            }

        }

          }
}
