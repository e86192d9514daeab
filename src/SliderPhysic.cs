/*
 * Binds six sliders to physics fields of the selected splines. Any slider change runs
 * ValueChangeCheck, which copies all six values onto every selected spline, rebuilds its mesh,
 * updates its collider's PhysicsMaterial2D and relabels the sliders. LoadChangePhysic sets load,
 * so moving the sliders to a spline's values only refreshes the labels instead of writing back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SliderPhysic : MonoBehaviour {

	public GameObject SelectPhysic;

	public Slider MASS;
	public Slider FRICTION;
	public Slider BOUNCE;
	public Slider SMOOTH;
	public Slider ROTATE;
	public Slider COLLISION;

	bool load;

	Text[] text_r;
	Text[] text_g;
	Text[] text_b; 
	Text[] text_SMOOTH;
	Text[] text_ROTATE;
	Text[] text_COLLISION;

	void Start () {
        SelectPhysic.SetActive(false);

		MASS.onValueChanged.AddListener(delegate {
			ValueChangeCheck();
		});
		//---------------------------------------------------------------------
		FRICTION.onValueChanged.AddListener(delegate {
			ValueChangeCheck();
		});
		//---------------------------------------------------------------------
		BOUNCE.onValueChanged.AddListener(delegate {
			ValueChangeCheck();
		});
		//---------------------------------------------------------------------
		COLLISION.onValueChanged.AddListener(delegate {
			ValueChangeCheck();
		});
		//---------------------------------------------------------------------
		SMOOTH.onValueChanged.AddListener(delegate {
			ValueChangeCheck();
		});
		//---------------------------------------------------------------------
		ROTATE.onValueChanged.AddListener(delegate {
			ValueChangeCheck();
		});
		//---------------------------------------------------------------------
		text_r = MASS.transform.GetComponentsInChildren<Text>(true);
		// Each label is the first Text under its slider, inactive ones included; "#0" rounds the
		// value to a whole number.
		text_r[0].text = (MASS.value).ToString("#0");
		//---------------------------------------------------------------------
		text_g = FRICTION.transform.GetComponentsInChildren<Text>(true);
		text_g[0].text = (FRICTION.value).ToString("#0");
		//---------------------------------------------------------------------
		text_b = BOUNCE.transform.GetComponentsInChildren<Text>(true);
		text_b[0].text = (BOUNCE.value).ToString("#0");
		//---------------------------------------------------------------------
		text_SMOOTH = SMOOTH.transform.GetComponentsInChildren<Text>(true);
		text_SMOOTH[0].text = (SMOOTH.value).ToString("#0");
		//---------------------------------------------------------------------
		text_ROTATE = ROTATE.transform.GetComponentsInChildren<Text>(true);
		text_ROTATE[0].text = (ROTATE.value).ToString("#0");
		//---------------------------------------------------------------------
		text_COLLISION = COLLISION.transform.GetComponentsInChildren<Text>(true);
		text_COLLISION[0].text = (COLLISION.value).ToString("#0");
		//---------------------------------------------------------------------
	}
	void show_physic(){
		SelectPhysic.SetActive(true);
	}

	void hide_physic(){
		print("hide mmm");
		SelectPhysic.SetActive(false);
	}

	public void LoadChangePhysic(){
		load=true;
		// With several selected, the sliders end on the last spline's values.
		foreach(RageSpline s in Draw_my.object_sel){
			MASS.value=s.mass;
			FRICTION.value=s.friction;
			BOUNCE.value=s.bounce;
			COLLISION.value=s.coll;
			SMOOTH.value=s.VertexDensity;
			ROTATE.value=s.rot;
		}
		if(MASS.value==0){
			text_r[0].text="STATIC";
		}
		load=false;
	}

	public void ValueChangeCheck(){
		if(Draw_my.object_sel.Count>0 & !load){
			foreach(RageSpline s in Draw_my.object_sel){
				// Each slider value is truncated to int before it is stored, so fractional slider
				// positions are dropped.
				s.mass=(int)MASS.value;
				s.friction=(int)FRICTION.value;
				s.bounce=(int)BOUNCE.value;
				s.coll=(int)COLLISION.value;
				s.VertexDensity=(int)SMOOTH.value;


	        	// The mesh is rebuilt after VertexDensity is set, so the new smoothing shows at
	        	// once.
	        	s.RefreshMeshInEditor(true,true,false);
				s.rot=(int)ROTATE.value;
				// SendMessage reaches this GameObject's components, once for each selected spline.
				SendMessage("update_line_mes");
				PolygonCollider2D pc = s.GetComponent<PolygonCollider2D>();
				// This is the shared material, so edits reach every collider holding the same
				// instance; a new one is created only when the collider has none.
				PhysicsMaterial2D p = pc.sharedMaterial;
				if(p==null){
					p=new PhysicsMaterial2D();
					pc.sharedMaterial=p;
				}
				// Friction grows with the square of the slider: 10 gives 1.0 and 5 gives 0.25;
				// bounciness is linear, so 25 gives 0.5.
				p.friction=s.friction*s.friction*0.01f;
				p.bounciness=s.bounce*0.02f;

				// Disabling and re-enabling the collider makes it take up the edited material
				// values.
				pc.enabled=false;
				pc.enabled=true;
			}
		}
		//---------------------------------------------------------------------
		text_r = MASS.transform.GetComponentsInChildren<Text>(true);
		text_r[0].text = (MASS.value).ToString("#0");
		// Mass 0 is labelled STATIC instead of 0.
		if(MASS.value==0){
			text_r[0].text="STATIC";
		}
		//---------------------------------------------------------------------
		text_g = FRICTION.transform.GetComponentsInChildren<Text>(true);
		text_g[0].text = (FRICTION.value).ToString("#0");
		//---------------------------------------------------------------------
		text_b = BOUNCE.transform.GetComponentsInChildren<Text>(true);
		text_b[0].text = (BOUNCE.value).ToString("#0");
		//---------------------------------------------------------------------
		text_SMOOTH = SMOOTH.transform.GetComponentsInChildren<Text>(true);
		text_SMOOTH[0].text = (SMOOTH.value).ToString("#0");
		//---------------------------------------------------------------------
		text_ROTATE = ROTATE.transform.GetComponentsInChildren<Text>(true);
		text_ROTATE[0].text = (ROTATE.value).ToString("#0");
		//---------------------------------------------------------------------
		text_COLLISION = COLLISION.transform.GetComponentsInChildren<Text>(true);
		text_COLLISION[0].text = (COLLISION.value).ToString("#0");
		// Collision modes 0 to 3 show as names; any other value keeps its number.
		if(COLLISION.value==0){
			text_COLLISION[0].text ="ALL";
		}else	if(COLLISION.value==1){
			text_COLLISION[0].text ="NO";
		}else	if(COLLISION.value==2){
			text_COLLISION[0].text ="PLAYER";
		}else	if(COLLISION.value==3){
			text_COLLISION[0].text ="OBJECTS";
		}

	}

    void Update()
    {
        
    }
}
