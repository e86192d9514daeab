/*
 * Rebuilds a saved level from LZMA-compressed UTF-8 JSON, read from
 * persistentDataPath/levels/GB.LevelName or, for the community menu, from the GB.LoadLevel bytes.
 * When GBgame.load_level is false, load_obj creates every RageSpline object under
 * GameObjectStatic, which Awake then keeps across scenes. When it is true, load_obj_physic walks
 * the RageSplines already under "Objects" and reapplies physics state from the save list, matched
 * by position. Load reads load_level before Awake sets it true, so the value left by the previous
 * scene picks the path. DeleteStatic and DeleteBlood defer their cleanup to the next sceneUnloaded
 * event.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class Game_start : MonoBehaviour
{
    public GameObject GameObjectStatic, boxColliderObj;
    public PolygonCollider2D Collider2D;
	public string json;
    public GameObject Player, Finish;
    public string Test_level;
	/// <summary>
	/// Overwritten in place by Load; its obj list drives both builders.
	/// </summary>
	public SaveClass SaveJSON = new SaveClass();

	/// <summary>
	/// A single struct reused as the template for every hinge motor. Assigning it to a hinge's
	/// motor copies it, so later edits to jm don't reach joints already set up.
	/// </summary>
	JointMotor2D jm;
	/// <summary>
	/// Clearing load_level makes the next Awake build objects from scratch. Community levels also
	/// drop GameObjectStatic. The handler unsubscribes itself after the unload that triggered it.
	/// </summary>
	public void DeleteObj(){	
		GBgame.load_level = false;
		Object.Destroy(GameObject.Find ("Objects"));
		if(GB.LevelMenu=="community")
			Object.Destroy(GameObject.Find("GameObjectStatic"));
		UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= SceneUnloaded;
	}	
	void Awake(){
		
		if(GameObject.Find ("Loading"))	GameObject.Find ("Loading").SendMessage("FadeOut");
	    // Load runs before the flag is set below, so it still sees the load_level value left by
	    // the previous scene. Blood tracking is then reset for the new level.
	    Load();    
	    GBgame.add_blood.Clear ();
	    GBgame.index_add = 1;
		GBgame.index_blood = 0;
		// GameObjectStatic is marked persistent only on the load_obj path, where it has just been
		// filled.
		if (!GBgame.load_level) {
			DontDestroyOnLoad(GameObjectStatic);
		}
		 GBgame.load_level = true;
    }

	/// <summary>
	/// Cleanup waits for the current scene to unload; DeleteObj then runs and unsubscribes.
	/// </summary>
	public void DeleteStatic(){
		UnityEngine.SceneManagement.SceneManager.sceneUnloaded += SceneUnloaded;
	}
	private void SceneUnloaded(UnityEngine.SceneManagement.Scene scene){
		DeleteObj();
	}

	public void DeleteBlood(){
		UnityEngine.SceneManagement.SceneManager.sceneUnloaded += BloodUnloaded;
	}
	/// <summary>
	/// Unsubscribing here makes each DeleteBlood call clear blood on one unload only.
	/// </summary>
	private void BloodUnloaded(UnityEngine.SceneManagement.Scene scene){
		DestroyBlood();
		UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= BloodUnloaded;
	}
	// Update is called once per frame
    void Update()
    {
	      
	    } 
 
	/// <summary>
	/// Setting load_level before loading the editor scene makes a following Awake take the
	/// load_obj_physic path.
	/// </summary>
	void go_editor(){
		GBgame.load_level = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene("editor");
	}

    public void DestroyBlood(){
		GameObject[] b_obj = GameObject.FindGameObjectsWithTag("blood");
		for (int i = 0; i < b_obj.Length; i++) 	Object.Destroy(b_obj[i]);
    }
    public void Load()
    {	    	
		string loadjson; 
		// Community levels come from the bytes in GB.LoadLevel and need no file. If neither source
		// applies, Load does nothing, and the camera, player and finish keep their positions.
		if (File.Exists (Application.persistentDataPath + "/levels/" + GB.LevelName) || GB.LevelMenu=="community") {
			print ("LOAD LEV "+GBgame.load_level);
			if (GB.LevelMenu=="community") {
				byte[] decompressed = LZMAtools.DecompressLZMAByteArrayToByteArray(GB.LoadLevel);
				loadjson = System.Text.Encoding.UTF8.GetString(decompressed);
			} else{
				byte[] bytes = File.ReadAllBytes(Application.persistentDataPath+"/levels/"+GB.LevelName);
				byte[] decompressed = LZMAtools.DecompressLZMAByteArrayToByteArray(bytes);
				loadjson = System.Text.Encoding.UTF8.GetString(decompressed);
			}
			// FromJsonOverwrite fills the existing SaveJSON rather than creating a new one.
			JsonUtility.FromJsonOverwrite(loadjson, SaveJSON);
			print (" GBgame.load_level "+GBgame.load_level);
			if (!GBgame.load_level) load_obj(SaveJSON.obj);
			else load_obj_physic(SaveJSON.obj);
			        		 
			// Alpha is fixed at 1; b_col supplies only red, green and blue as x, y, z.
			Camera.main.backgroundColor = new Color(SaveJSON.b_col.x, SaveJSON.b_col.y, SaveJSON.b_col.z, 1f);
			Player.transform.position = SaveJSON.player;
			// This object is moved to the player's start as well.
			this.transform.position = SaveJSON.player;
			Finish.transform.position = SaveJSON.fin;
		}	
    	
    }

    public void load_obj_physic(List<objects_prop> obj_load)
    {        // Загрузка объекта

        // Inactive children are included. Save entry i is paired with the i-th RageSpline found,
        // so both must list the same objects in the same order. A save list shorter than the
        // spline count throws when indexed.
        RageSpline[] Obj_brushes = GameObject.Find("Objects").GetComponentsInChildren<RageSpline>(true);
		int i = 0;
        foreach (RageSpline Arrob in Obj_brushes) {
			
			// Objects off z layer 0 get their own material copy with _Reff set to 0, as load_obj
			// does.
			if (obj_load[i].i != 0) {
				Renderer renderer = Arrob.GetComponent<Renderer>();
		        renderer.material = new Material(renderer.material); //  -----КРИТИЧЕСКИ ВАЖНО-------
				renderer.material.SetInt("_Reff", 0);		
			}
			 		
			// m == 0 marks a static object. Only its collider, layer and optional motor are
			// reapplied; its position is left as found.
			if(obj_load[i].m==0){ // Добавляем объект
				boxColliderObj = Arrob.gameObject;
			
				if (obj_load[i].o == 1 && obj_load[i].k == 0) 	Arrob.DestroyPolygonCollider ();
				if (obj_load[i].o == 2) 	boxColliderObj.layer = LayerMask.NameToLayer ("player only"); // Слой
				if (obj_load[i].o == 3) 	boxColliderObj.layer = LayerMask.NameToLayer ("objects only"); // Слой

				// Движущее и вращающиеся объект
				if (obj_load [i].k != 0) {
					GB.Rage = Arrob;
					if (obj_load [i].o == 1)	GB.Rage.DestroyPolygonCollider ();
					GB.Rage.tag = "dynamic";

					boxColliderObj.transform.rotation = Quaternion.AngleAxis (obj_load [i].r, Vector3.forward);

					// Only an object that lacks a body gets one. It has mass 800 and is hinged to
					// a kinematic EmptyRot anchor placed at its position, and the motor runs at
					// 100 * k with 10000 max torque; for example, k = 2 gives motorSpeed 200.
					if (!boxColliderObj.GetComponent<Rigidbody2D> ()) {

						Rigidbody2D rg = boxColliderObj.AddComponent<Rigidbody2D> (); 
						rg.mass = 800;
						rg.interpolation = RigidbodyInterpolation2D.Interpolate;

						GameObject EmptyRot = (GameObject)(Resources.Load ("Sprites/EmptyRot", typeof(GameObject)));
						GameObject EmptyRotObj = Instantiate (EmptyRot, new Vector3 (0f, 0f, 0f), EmptyRot.transform.localRotation);
						EmptyRotObj.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Kinematic;
						EmptyRotObj.transform.parent = rg.transform;
						EmptyRotObj.transform.position = rg.transform.position;


						HingeJoint2D hg_j2d = boxColliderObj.AddComponent<HingeJoint2D> (); 
						hg_j2d.useMotor = true;
						hg_j2d.connectedBody = EmptyRotObj.GetComponent<Rigidbody2D> ();
						jm.maxMotorTorque = 10000f;
						jm.motorSpeed = 100 * obj_load [i].k;

						hg_j2d.motor = jm;

					} else {

						Rigidbody2D rg = boxColliderObj.GetComponent<Rigidbody2D> ();
						rg.bodyType = RigidbodyType2D.Kinematic;

						rg.bodyType = RigidbodyType2D.Dynamic;
					}
				}
			}
        // m > 0 marks a free dynamic object. Its saved pose is restored because its body may have
        // moved during the previous run.
        if (obj_load[i].m>0){
				
				boxColliderObj = Arrob.gameObject;
				boxColliderObj.transform.position =  new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
				boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
				boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1);
				
				GB.Rage = Arrob;
		
					// слои Видимости objecks 
					if (obj_load[i].o == 1)	GB.Rage.DestroyPolygonCollider(); //Objects
					if (obj_load[i].o == 2)	boxColliderObj.layer = LayerMask.NameToLayer("player only");
					if (obj_load[i].o == 3)	boxColliderObj.layer = LayerMask.NameToLayer("objects only"); 	
					
					if (obj_load[i].m >0) {
						
						GB.Rage.GetComponent<Renderer>().material.SetInt("_Reff", 0); 						
						
						GB.Rage.tag  = "dynamic"; 

						// Mass comes straight from m. A motor hinge is added only when k is
						// nonzero, and here the EmptyRot anchor keeps its prefab body type.
						if (!boxColliderObj.GetComponent<Rigidbody2D> ()) {
							Rigidbody2D rg = boxColliderObj.AddComponent<Rigidbody2D>();
							rg.mass = obj_load [i].m;
							rg.interpolation = RigidbodyInterpolation2D.Interpolate;

							if (obj_load[i].k != 0) {

								GameObject EmptyRotJs = (GameObject)(Resources.Load ("Sprites/EmptyRot", typeof(GameObject)));
								GameObject EmptyRotObj = Instantiate (EmptyRotJs, new Vector3 (0f, 0f, 0f), EmptyRotJs.transform.localRotation);
								EmptyRotObj.transform.parent = rg.transform;
								EmptyRotObj.transform.position = rg.transform.position;

								HingeJoint2D hg_j2d = boxColliderObj.AddComponent<HingeJoint2D>(); 
								hg_j2d.useMotor = true;
								hg_j2d.connectedBody = EmptyRotObj.GetComponent<Rigidbody2D>();
								jm.maxMotorTorque = 10000f;
								jm.motorSpeed = 100 * obj_load[i].k;
								hg_j2d.motor =jm;
							}
						} else {
							Rigidbody2D rg = boxColliderObj.GetComponent<Rigidbody2D> ();
							rg.bodyType = RigidbodyType2D.Kinematic;
							rg.bodyType = RigidbodyType2D.Dynamic;
						}
					}
					// Every m > 0 object has a body by this point, so clearing both velocities
					// starts it at rest.
					Rigidbody2D rg2 = boxColliderObj.GetComponent<Rigidbody2D>();
					rg2.velocity = Vector2.zero;
					rg2.angularVelocity = 0;
				}
					// i advances once per RageSpline, whatever its m.
					i++;
        }

    
    }	
	/// <summary>
	/// Creates each saved object as a new GameObject tagged drag with a RageSpline. Load calls it
	/// when load_level is false.
	/// </summary>
	public void load_obj(List<objects_prop> obj_load)
    {

        for (int i = 0; i < obj_load.Count; i++)
        {

					boxColliderObj = new GameObject(); // Имя 
					boxColliderObj.name = obj_load[i].t;
					
					boxColliderObj.tag = "drag";				
					
					boxColliderObj.transform.position =  new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
					boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
					
					boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1);
					
					
					GB.Rage = boxColliderObj.AddComponent<RageSpline>(); // Компонент RageSpline
	    
	       	GB.Rage.SetFill(RageSpline.Fill.Solid);
	      	GB.Rage.SetFillColor1(new Color(obj_load[i].c.x, obj_load[i].c.y, obj_load[i].c.z, obj_load[i].c.w));
	        
					// Points 0 and 1 are set in place, while points from index 2 onward are
					// appended with AddPoint.
					GB.Rage.SetNatural(0, obj_load[i].v[0].natural);
					GB.Rage.SetPoint(0, obj_load [i].v [0].point);
				  GB.Rage.SetInControlPositionPointSpace(0, obj_load[i].v[0].inCtrl);
				  GB.Rage.SetOutControlPositionPointSpace(0, obj_load[i].v[0].outCtrl);
					
					GB.Rage.SetNatural(1, obj_load[i].v[1].natural);
					GB.Rage.SetPoint(1, obj_load[i].v[1].point);
					GB.Rage.SetInControlPositionPointSpace(1, obj_load[i].v[1].inCtrl);
					GB.Rage.SetOutControlPositionPointSpace(1, obj_load[i].v[1].outCtrl);	
					
					for (int j = 2; j < obj_load[i].v.Length; j++) {
						GB.Rage.AddPoint (j, obj_load[i].v [j].point); 								
						GB.Rage.SetNatural (j, obj_load [i].v [j].natural);
						GB.Rage.SetInControlPositionPointSpace (j, obj_load[i].v[j].inCtrl);
						GB.Rage.SetOutControlPositionPointSpace (j, obj_load[i].v[j].outCtrl);
					}
					
	        GB.Rage.VertexDensity =obj_load[i].g;
	        GB.Rage.antiAliasingWidth = 0;
					GB.Rage.LockPhysicsToAppearence = true;
					
					// Линии
					if (GB.Rage.name == "l") {
						GB.Rage.SetOutline (RageSpline.Outline.Free);
						GB.Rage.fill = RageSpline.Fill.None;
						GB.Rage.SetPhysics (RageSpline.Physics.Line);									
						GB.Rage.SetOutlineColor1 (new Color (obj_load [i].c.x, obj_load [i].c.y, obj_load [i].c.z, obj_load [i].c.w));
						GB.Rage.OutlineWidth = obj_load [i].w;
					} else	GB.Rage.SetPhysics (RageSpline.Physics.Polygon);

		        GB.Rage.RefreshMeshInEditor(true, true, true);
					
					Renderer renderer = GB.Rage.GetComponent<Renderer>();
					// The sorting layer name is built from i; for example, i = 3 gives "z 3".
					renderer.sortingLayerName = "z " + obj_load[i].i; // Уровень Z
					renderer.sortingOrder = obj_load[i].l; // Order
					
					// Новый материал рендерер , что бы письме цвет объекта
					renderer.material = new Material(renderer.material); //  -----КРИТИЧЕСКИ ВАЖНО-------
					renderer.material.name = "newMat";
					
					if (obj_load[i].i != 0){// Если объект не 0 , то письма цвет без свечения
						renderer.material = new Material(renderer.material);
						renderer.material.SetInt("_Reff", 0);
					}
					
					// Добавляем PhysicsMaterial2D
					PhysicsMaterial2D f_col = new PhysicsMaterial2D();
					f_col.name = "m";
					// Friction grows with the square of f and bounciness grows linearly with b: f
					// = 5 gives 0.25, and b = 10 gives 0.2.
					f_col.friction = obj_load[i].f * obj_load[i].f * 0.01f;
					f_col.bounciness = obj_load[i].b * 0.02f;
					
					// The material is set before the o == 1 case below removes the collider.
					PolygonCollider2D colliderFriction = boxColliderObj.GetComponent<PolygonCollider2D>();
					colliderFriction.sharedMaterial = f_col;
					
					// слои Видимости objecks 
					if (obj_load[i].o == 1)	GB.Rage.DestroyPolygonCollider(); //Objects
					if (obj_load[i].o == 2)	boxColliderObj.layer = LayerMask.NameToLayer("player only");
					if (obj_load[i].o == 3)	boxColliderObj.layer = LayerMask.NameToLayer("objects only"); 	
					
					
					// Parenting under GameObjectStatic lets these objects outlive the scene once
					// Awake marks it DontDestroyOnLoad.
					boxColliderObj.transform.parent = GameObjectStatic.transform;
					

					// A static but spinning object gets a mass-800 body on a hinge motor around a
					// kinematic EmptyRot anchor, matching load_obj_physic.
					if (obj_load[i].m == 0 && obj_load[i].k != 0) {
						Rigidbody2D rg = boxColliderObj.AddComponent<Rigidbody2D>();
						rg.mass = 800;
						rg.interpolation = RigidbodyInterpolation2D.Interpolate;
						GB.Rage.tag  = "dynamic"; 

						GameObject EmptyRot = (GameObject)(Resources.Load ("Sprites/EmptyRot", typeof(GameObject)));
						GameObject EmptyRotObj = Instantiate (EmptyRot, new Vector3 (0f, 0f, 0f), EmptyRot.transform.localRotation);
						EmptyRotObj.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Kinematic;
						EmptyRotObj.transform.parent = rg.transform;
						EmptyRotObj.transform.position = rg.transform.position;


						HingeJoint2D hg_j2d = boxColliderObj.AddComponent<HingeJoint2D>(); 
						hg_j2d.useMotor = true;
						hg_j2d.connectedBody = EmptyRotObj.GetComponent<Rigidbody2D>();
						jm.maxMotorTorque = 10000f;
						jm.motorSpeed = 100 * obj_load[i].k;
						hg_j2d.motor =jm;
					} 
					
					
					// A dynamic object takes its mass from m, is tagged dynamic, and gets a motor
					// hinge only if k is nonzero.
					if (obj_load[i].m >0) {
						
						renderer.material.SetInt("_Reff", 0); 						
						
						GB.Rage.tag  = "dynamic"; 
						
						Rigidbody2D rg = boxColliderObj.AddComponent<Rigidbody2D>();
						rg.mass = obj_load[i].m;
						rg.interpolation = RigidbodyInterpolation2D.Interpolate;

						if (obj_load[i].k != 0) {
							GameObject EmptyRotJs = (GameObject)(Resources.Load ("Sprites/EmptyRot", typeof(GameObject)));
							GameObject EmptyRotObj = Instantiate (EmptyRotJs, new Vector3 (0f, 0f, 0f), EmptyRotJs.transform.localRotation);
							EmptyRotObj.transform.parent = rg.transform;
							EmptyRotObj.transform.position = rg.transform.position;

							HingeJoint2D hg_j2d = boxColliderObj.AddComponent<HingeJoint2D>(); 
							hg_j2d.useMotor = true;
							hg_j2d.connectedBody = EmptyRotObj.GetComponent<Rigidbody2D>();
							jm.maxMotorTorque = 10000f;
							jm.motorSpeed = 100 * obj_load[i].k;
							hg_j2d.motor =jm;
						}
					}
        }

    }

}
