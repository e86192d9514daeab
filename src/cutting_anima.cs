/*
 * Detaches ragdoll limbs when the sideways pull on their hinges gets too strong. Each frame,
 * Update compares the reaction force on each HingeJoint2D with a per-joint threshold. When one is
 * exceeded, it either frees the limb (joint_off) or also splits the skin (Cutter). Cutter rewrites
 * bone weights so the two meshes on either side of the cut stop following each other's bones.
 * AddObj must have filled Skin, joint and obj_Tors_b in the editor, because Start builds the
 * name-keyed dictionaries that Update and Cutter read from those arrays.
 */
using System.Collections.Generic;
using System.Linq;
using Anima2D;
using UnityEngine;

using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;




public class cutting_anima : MonoBehaviour 
{
    /// <summary>
    /// Break thresholds, one per hinge, compared against that hinge's reactionForce.x; only a
    /// positive x above the value triggers, so a pull in the negative x direction never cuts.
    /// </summary>
    public float ForceHead;
    public float ForceTors;
    public float ForceRArmA;
    public float ForceLArmA;
    public float ForceRArmB;
    public float ForceLArmB;
    public float ForceRArmC;
    public float ForceLArmC;
    public float ForceRLegA;
    public float ForceLLegA;
    public float ForceRLegB;
    public float ForceLLegB;
    public float ForceRLegC;
    public float ForceLLegC;
    public GameObject obj_Tors_b;
    public GameObject Hel;
    public GameObject Gameui;

    /// <summary>
    /// Filled by AddObj in add_objects order; Start keys it by GameObject name into sk, where
    /// Cutter looks up meshes.
    /// </summary>
    public SkinnedMeshRenderer[] Skin;

    /// <summary>
    /// Keyed by name into j in Start; Update reads j by every add_physic name, so each must be
    /// present here.
    /// </summary>
    public HingeJoint2D[] joint;



    float mm;

    string[] add_objects = {
        "s_head","s_tors_a", "s_tors_b",
        "s_arm_r_a", "s_arm_r_b","s_arm_r_c", "s_arm_l_a","s_arm_l_b","s_arm_l_c",
        "s_leg_r_a", "s_leg_r_b","s_leg_r_c", "s_leg_l_a","s_leg_l_b","s_leg_l_c",
        "s_cl_tors_a", "s_cl_tors_b","s_cl_tors_c", "s_cl_tors_d",
                           };

    /// <summary>
    /// Names that must each carry a HingeJoint2D; the same strings are the keys Update and Cutter
    /// use in j.
    /// </summary>
    string[] add_physic = {
        "head","tors_a",
        "arm_r_a", "arm_r_b","arm_r_c", "arm_l_a","arm_l_b","arm_l_c",
        "leg_r_a", "leg_r_b","leg_r_c", "leg_l_a","leg_l_b","leg_l_c",
    };

    /// <summary>
    /// Bone index per mesh name, tested against BoneWeight indices in Cutter. Torso, head and right
    /// leg use 0 to 6, while the arms and left leg reuse 0 to 2, so a value only has meaning
    /// against the mesh whose weights it is compared with.
    /// </summary>
    Dictionary<string, int> bone_name = new Dictionary<string, int>();
    Dictionary<string, SkinnedMeshRenderer> sk = new Dictionary<string, SkinnedMeshRenderer>();
    /// <summary>
    /// Dictionary.Add in Start throws on a repeated GameObject name, so names within each array
    /// must be unique.
    /// </summary>
    Dictionary<string, HingeJoint2D> j = new Dictionary<string, HingeJoint2D>();

    List<int> w0 = new List<int>();
    List<int> obj_2_w0 = new List<int>();

    /// <summary>
    /// Run from the component's context menu to fill Skin, joint and obj_Tors_b by scene lookup. If
    /// GameObject.Find cannot resolve a name, it returns null and the following GetComponent call
    /// throws.
    /// </summary>
    [ContextMenu("Добавить объекты :)")]
    void AddObj()
    {
        Skin = new SkinnedMeshRenderer[add_objects.Length];

        for (int i = 0; i < add_objects.Length; i++)
        {
            GameObject obj=GameObject.Find(add_objects[i]);
            Skin[i] = obj.GetComponent<SkinnedMeshRenderer>();
        }
        joint = new HingeJoint2D[add_physic.Length];
        for (int i = 0; i < add_physic.Length; i++)
        {
            GameObject obj = GameObject.Find(add_physic[i]);
            joint[i] = obj.GetComponent<HingeJoint2D>();
        }

        obj_Tors_b= GameObject.Find("tors_b");
    }

    void Start()
    {
        // Cutter's head case relies on s_tors_a being 1, s_neck 2 and s_head 3.
        bone_name["s_tors_b"] = 0;
        bone_name["s_tors_a"] = 1;
        bone_name["s_neck"] = 2;
        bone_name["s_head"] = 3;

        bone_name["s_leg_r_a"] = 4;
        bone_name["s_leg_r_b"] = 5;
        bone_name["s_leg_r_c"] = 6;

        bone_name["s_arm_r_a"] = 0;
        bone_name["s_arm_r_b"] = 1;
        bone_name["s_arm_r_c"] = 2;

        bone_name["s_arm_l_a"] = 0;
        bone_name["s_arm_l_b"] = 1;
        bone_name["s_arm_l_c"] = 2;

        bone_name["s_leg_l_a"] = 0;
        bone_name["s_leg_l_b"] = 1;
        bone_name["s_leg_l_c"] = 2;

        foreach (var obj in Skin)
        {
            sk.Add(obj.name,obj);
            // The material is shared, so setting _Reff changes it for every renderer that uses it.
            Material mat=obj.gameObject.GetComponent<SpriteMeshInstance>().sharedMaterial;
            obj.sharedMaterial = mat;
            obj.sharedMaterial.SetInt("_Reff", 0);

        }

        foreach (var obj in joint)
        {
            j.Add(obj.name,obj);
        }
    }

    /// <summary>
    /// Frees a limb without touching meshes. It reparents obj1's hinge under Hel, shows a particle
    /// on the connected body (index 0 for right limbs, 1 for left), disables the hinge, and
    /// destroys the fix object's FixedJoint2D and any SpringJoint2D at frame end.
    /// </summary>
    void joint_off(string obj1, string fix)
    {

        j[obj1].transform.parent = Hel.transform;


        ParticleSystem[] blood2 = j[obj1].connectedBody.gameObject.GetComponentsInChildren<ParticleSystem>(true);

        if (blood2.Length > 0)
        {
            if (obj1=="arm_r_a") blood2[0].gameObject.SetActive(true);
            if (obj1 == "arm_l_a") blood2[1].gameObject.SetActive(true);

            if (obj1 == "leg_r_a") blood2[0].gameObject.SetActive(true);
            if (obj1 == "leg_l_a") blood2[1].gameObject.SetActive(true);

            print("blood2.Length " + blood2.Length);
        }




        j[obj1].enabled = false;

        Destroy(j[fix].GetComponent<FixedJoint2D>());

        var s = j[fix].gameObject.GetComponent<SpringJoint2D>();

        if (s)
        {
            Destroy(j[fix].gameObject.GetComponent<SpringJoint2D>());
        }
    }

    /// <summary>
    /// Cuts a part in two. Take Cutter("s_arm_r_b","s_arm_r_a",...) as an example, where s_arm_r_b
    /// is 1 and s_arm_r_a is 0. Slots on bone 0 in s_arm_r_b's mesh become 1, and slots on bone 1
    /// in s_arm_r_a's mesh become 0.
    /// </summary>
    void Cutter(string mesh1,string mesh2,string obj1,string fix)
    {
        w0.Clear();
        obj_2_w0.Clear();

        j[obj1].transform.parent = Hel.transform;
        print("connect "+ j[obj1].connectedBody.gameObject.name);

        ParticleSystem[] blood2= j[obj1].GetComponentsInChildren<ParticleSystem>(true);

        if (blood2.Length > 0)
        {
            if(obj1 !="leg_r_a")
            blood2[0].gameObject.SetActive(true);
        }

        ParticleSystem[] blood3 = j[obj1].connectedBody.gameObject.GetComponentsInChildren<ParticleSystem>(true);

        if (blood3.Length > 0)
        {
            blood3[0].gameObject.SetActive(true);
        }


        j[obj1].enabled = false;

        // obj_Tors_b must have at least two SpringJoint2D components.
        if (obj1 == "tors_a")
        {
                    SpringJoint2D[] sp;
                    sp = obj_Tors_b.GetComponents<SpringJoint2D>();
                    sp[0].enabled = false;
                    sp[1].enabled = false;
        }


        // An empty fix (head and torso cuts) skips joint_off. When fix equals obj1, joint_off
        // repeats the reparent and disable on the same hinge before removing its joints.
        if (fix!=string.Empty)
        {
            joint_off(obj1, fix);
        }

        sk[mesh1].gameObject.GetComponent<SpriteMeshInstance>().enabled = false;
        sk[mesh2].gameObject.GetComponent<SpriteMeshInstance>().enabled = false;

        // boneWeights returns a copy, so edits to w reach the renderer only through the new Mesh
        // below.
        var mesh = sk[mesh1].sharedMesh;
        var w = mesh.boneWeights;


        print ("id bone    ="+ bone_name[mesh1]);
        print("id bone 2  =" + bone_name[mesh2]);
      


        for (int i = 0; i < w.Length; i++)
        {
            // For the head, mesh2 becomes s_neck, so slots on bone 1 or 2 both turn into 3 and the
            // head follows bone 3 alone. Only indices change; two slots mapped to one bone add
            // their weights on it.
            if (mesh1=="s_head")
            {
                mesh2 = "s_neck";
                if (w[i].boneIndex0 == bone_name["s_tors_a"]) w[i].boneIndex0 = bone_name[mesh1]+0;
                if (w[i].boneIndex1 == bone_name["s_tors_a"]) w[i].boneIndex1 = bone_name[mesh1]+0;
                if (w[i].boneIndex2 == bone_name["s_tors_a"]) w[i].boneIndex2 = bone_name[mesh1]+0;
                if (w[i].boneIndex3 == bone_name["s_tors_a"]) w[i].boneIndex3 = bone_name[mesh1]+0;
            }

            if (w[i].boneIndex0 == bone_name[mesh2]) w[i].boneIndex0 = bone_name[mesh1]+0;
            if (w[i].boneIndex1 == bone_name[mesh2]) w[i].boneIndex1 = bone_name[mesh1]+0;
            if (w[i].boneIndex2 == bone_name[mesh2]) w[i].boneIndex2 = bone_name[mesh1]+0;
            if (w[i].boneIndex3 == bone_name[mesh2]) w[i].boneIndex3 = bone_name[mesh1]+0;

 

            w0.Add(w[i].boneIndex0);
        }
        w0 = w0.Distinct().ToList();

        // A new Mesh takes the edited weights, leaving the previous sharedMesh object as it was.
        Mesh m1 = new Mesh();

        m1.vertices = mesh.vertices;
        m1.bindposes= mesh.bindposes;
        m1.boneWeights = w;
        m1.uv = mesh.uv;
        m1.triangles = mesh.triangles;

        m1.RecalculateNormals();

 

        sk[mesh1].sharedMesh = m1;

        // In the second pass for the head, s_tors_a slots on bone 3 become 1, removing the head's
        // pull on the torso mesh.
        if (mesh1 == "s_head") mesh2 = "s_tors_a";


        var mesh2a = sk[mesh2].sharedMesh;
        var wa = mesh2a.boneWeights;

        for (int i = 0; i < wa.Length; i++)
        {
            if (wa[i].boneIndex0 == bone_name[mesh1]) wa[i].boneIndex0 = bone_name[mesh2];
            if (wa[i].boneIndex1 == bone_name[mesh1]) wa[i].boneIndex1 = bone_name[mesh2];
            if (wa[i].boneIndex2 == bone_name[mesh1]) wa[i].boneIndex2 = bone_name[mesh2];
            if (wa[i].boneIndex3 == bone_name[mesh1]) wa[i].boneIndex3 = bone_name[mesh2];

          

            obj_2_w0.Add(wa[i].boneIndex0);

        }
        obj_2_w0 = obj_2_w0.Distinct().ToList();

        Mesh m2 = new Mesh();

        m2.vertices = mesh2a.vertices;
        m2.bindposes = mesh2a.bindposes;
        m2.boneWeights = wa;
        m2.uv = mesh2a.uv;
        m2.triangles = mesh2a.triangles;
                    m2.RecalculateNormals();

        sk[mesh2].sharedMesh = m2;
    }

    void Update()
    {


        // Cutter and joint_off disable obj1's hinge, so the enabled test makes each cut fire at
        // most once. With default options, SendMessage logs an error if no component on this
        // object has Connect_false.
        if (j["head"].reactionForce.x > ForceHead && j["head"].enabled)
        {
            SendMessage("Connect_false");

            Cutter("s_head", "s_tors_a","head",string.Empty);
            Gameui.SendMessage("DeadShow"); // Вывод победы
        }

        if (j["tors_a"].reactionForce.x > ForceTors && j["tors_a"].enabled)
        {
            SendMessage("Connect_false");

            Cutter("s_tors_b", "s_tors_a", "tors_a", string.Empty);
        }

        // The upper arms and the left upper leg are freed by joint_off alone, with no mesh split.
        if (j["arm_r_a"].reactionForce.x > ForceRArmA && j["arm_r_a"].enabled)
        {
            joint_off("arm_r_a", "arm_r_c");
        }

        if (j["arm_l_a"].reactionForce.x > ForceLArmA && j["arm_l_a"].enabled)
        {
            joint_off("arm_l_a", "arm_l_c");
        }

        if (j["arm_r_b"].reactionForce.x > ForceRArmB && j["arm_r_b"].enabled)
        {
            Cutter("s_arm_r_b", "s_arm_r_a", "arm_r_b", "arm_r_c");
        }

        if (j["arm_l_b"].reactionForce.x > ForceLArmB && j["arm_l_b"].enabled)
        {
            Cutter("s_arm_l_b", "s_arm_l_a", "arm_l_b", "arm_l_c");
        }

        if (j["arm_r_c"].reactionForce.x > ForceRArmC && j["arm_r_c"].enabled)
        {
            Cutter("s_arm_r_c", "s_arm_r_b", "arm_r_c","arm_r_c");
        }

        if (j["arm_l_c"].reactionForce.x > ForceLArmC && j["arm_l_c"].enabled)
        {
            Cutter("s_arm_l_c", "s_arm_l_b", "arm_l_c","arm_l_c");
        }



        if (j["leg_r_a"].reactionForce.x > ForceRLegA && j["leg_r_a"].enabled)
        {
             Cutter("s_leg_r_a","s_tors_b","leg_r_a",  "leg_r_c");
        }

        if (j["leg_l_a"].reactionForce.x > ForceLLegA && j["leg_l_a"].enabled)
        {
            joint_off("leg_l_a",  "leg_l_c");
        }

        if (j["leg_r_b"].reactionForce.x > ForceRLegB && j["leg_r_b"].enabled)
        {
            Cutter("s_leg_r_b", "s_leg_r_a", "leg_r_b", "leg_r_c");
        }

        if (j["leg_l_b"].reactionForce.x > ForceLLegB && j["leg_l_b"].enabled)
        {
            Cutter("s_leg_l_b", "s_leg_l_a", "leg_l_b", "leg_l_c");
        }

        if (j["leg_r_c"].reactionForce.x > ForceRLegC && j["leg_r_c"].enabled)
        {
            Cutter("s_leg_r_c", "s_leg_r_b", "leg_r_c", "leg_r_c");
        }

        if (j["leg_l_c"].reactionForce.x > ForceLLegC && j["leg_l_c"].enabled)
        {
            Cutter("s_leg_l_c", "s_leg_l_b", "leg_l_c", "leg_l_c");
        }
    }
}
