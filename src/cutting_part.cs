/*
 * Detaches one body part once its hinge's reaction force x exceeds Force. It destroys the first
 * FixedJoint2D in it or its children, and the torso also drops six SpringJoint2D components and
 * sets join.upal. Names matching arm_r_a, arm_l_a or l_leg_a only disable the hinge. For other
 * parts, it picks the nearest SkinnedMeshRenderer, shows blood objects, disables that renderer's
 * SpriteMeshInstance and passes it to chopScript.chopRagDoll.
 */
using Anima2D;
using UnityEngine;




public class cutting_part : MonoBehaviour
{
    HingeJoint2D hj;
    SkinnedMeshRenderer sprMesh;
    bool find_ok;


    public GameObject Hel;

    // Use this for initialization
    void Start()
    {
        hj = GetComponent<HingeJoint2D>();
    }
    void Cutter(string mesh, string obj1, string fix)
    {

    }

    public float Force;

    // Update is called once per frame
    void Update()
    {
        if (hj.reactionForce.x > Force && hj.enabled)
        {
            // The hinge stays enabled for most parts, so this large threshold is what stops the
            // branch from repeating on later frames.
            Force = 10000000;
            FixedJoint2D[] target;

            target = this.transform.GetComponentsInChildren<FixedJoint2D>();

            if (target.Length > 0)
            {
                Destroy(target[0]);
            }


            if (this.name == "tors_a")
            {
                join.upal = true;
                SpringJoint2D[] target2;

                target2 = this.transform.GetComponentsInChildren<SpringJoint2D>();

                // Six SpringJoint2D components must exist on tors_a or its children, or indexing
                // throws.
                Destroy(target2[0]);
                Destroy(target2[1]);
                Destroy(target2[2]);
                Destroy(target2[3]);
                Destroy(target2[4]);
                Destroy(target2[5]);
            }


            if (!this.name.Contains("arm_r_a") && !this.name.Contains("arm_l_a") &&
                !this.name.Contains("l_leg_a"))
            {
                // GetComponentsInParent lists this object first, then its ancestors, so find_ok
                // keeps the nearest renderer; find_ok is never reset.
                var target3 = this.transform.GetComponentsInParent<SkinnedMeshRenderer>();

                foreach (var skin in target3)
                {
                    print("find " + skin.name);


                    if (!find_ok)
                    {
                        print(skin.name);
                        find_ok = true;

                        sprMesh = skin;
                    }
                }

                // Index 0 is this transform, so target4[1] is its parent, whose children (inactive
                // ones included) are searched for BloodCollision.
                var target4 = this.transform.GetComponentsInParent<Transform>();
                var target4a = target4[1].transform.GetComponentsInChildren<BloodCollision>(true);

                if (target4a[0])
                {
                    print("bbbb 1 " + target4a[0].gameObject.name);
                    target4a[0].gameObject.SetActive(true);
                }

                if (target4a.Length > 1)
                {
                    print("bbbb 2 " + target4a[1].gameObject.name);
                    target4a[1].gameObject.SetActive(true);
                }


                var target5 = this.transform.GetComponentsInChildren<SkinnedMeshRenderer>();

                foreach (var skin in target5)
                {
                    print("find 2 " + skin.name);
                }




            

                sprMesh.gameObject.GetComponent<SpriteMeshInstance>().enabled = false;

                chopScript.chopRagDoll(sprMesh.gameObject, this.gameObject, 0.5f);


            }
            else
            {
                hj.enabled = false;
            }


        }
    }
}
