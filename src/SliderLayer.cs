/*
 * Edits the draw order and depth of the splines in Draw_my.object_sel through two sliders. An
 * order change reinserts the selection under Objects at the slider's sibling index. OrderUpdate
 * then renumbers sortingOrder from sibling indices and parks the selection under Centr. A depth
 * change sets z position, sorting layer and layer together. The load flag lets LoadChangePhysic
 * move the sliders to the selection's values without writing them back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public class SliderLayer : MonoBehaviour {

	public GameObject SelectLayer;
	public GameObject Objects;


	public GameObject Centr;

	public Slider ORDER;
	public Slider DEPTH;

	bool load;

	Image[] col_r;
	Image[] col_g;
	Image[] col_b;
	Image[] col_a;

	Text[] text_ORDER;
	Text[] text_DEPTH;
	Text[] text_b;
	Text[] text_a;
	float size_z=1;

	/// <summary>
	/// Inverse of OrderUpdate: puts each spline, inactive ones included, at the sibling index equal
	/// to its sortingOrder.
	/// </summary>
	public void OrderReset(){RageSpline[] sss = Objects.GetComponentsInChildren<RageSpline>(true);
		foreach(RageSpline s in sss){
			Renderer sp = s.GetComponent<Renderer>();
			s.transform.SetSiblingIndex(sp.sortingOrder);
		}
	}

	/// <summary>
	/// Renumbering runs before the selection is moved under Centr, so the selected splines are
	/// numbered while they are still among Objects' children.
	/// </summary>
	public void OrderUpdate(){
			RageSpline[] sss = Objects.GetComponentsInChildren<RageSpline>(true);
			foreach(RageSpline s in sss){
				Renderer sp = s.GetComponent<Renderer>();
				sp.sortingOrder=s.transform.GetSiblingIndex();
			}
			foreach(RageSpline s in Draw_my.object_sel){
				Renderer sp = s.GetComponent<Renderer>();
				print("PPPP "+sp.sortingOrder); 
				s.transform.parent=Centr.transform;
			}
	}

	void OrderBack(){
			// Highest order first, each set as first sibling, so the lowest ends up first: orders
			// 5 and 3 give 3 then 5 at the front.
			Draw_my.object_sel=Draw_my.object_sel.OrderByDescending(x=>x.GetComponent<Renderer>().sortingOrder).ToList();

			foreach(RageSpline s in Draw_my.object_sel){
				Renderer sp = s.GetComponent<Renderer>();
				s.transform.parent=Objects.transform;
				s.transform.SetAsFirstSibling();
				print(s.name+" pppp  "+sp.sortingOrder); 
			}

		OrderUpdate();
	}

	void OrderTop(){
		// Lowest first, each set as last sibling: orders 3 and 5 end as 3 then 5 at the back,
		// keeping their relative order.
		Draw_my.object_sel=Draw_my.object_sel.OrderBy(x=>x.GetComponent<Renderer>().sortingOrder).ToList();
		
		
		
		foreach(RageSpline s in Draw_my.object_sel){
			s.transform.parent=Objects.transform;
			s.transform.SetAsLastSibling();
		}
		OrderUpdate();
	}

	void Start () {
		Objects=GameObject.Find("Objects");
		SelectLayer.SetActive(false);

		ORDER.onValueChanged.AddListener(delegate {
			ValueChangeORDER();
		});
		//---------------------------------------------------------------------
		text_ORDER = ORDER.transform.GetComponentsInChildren<Text>(true);
		text_ORDER[0].text = (ORDER.value).ToString("#0");
		//---------------------------------------------------------------------

		DEPTH.onValueChanged.AddListener(delegate {
			ValueChangeDEPTH();
		});
		//---------------------------------------------------------------------
		text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
		text_DEPTH[0].text = (DEPTH.value).ToString("#0");
		//---------------------------------------------------------------------

	}
	void show_layer(){
		SelectLayer.SetActive(true);
		// The selection's count is added to Objects' child count, giving the top sibling index
		// once the selection is reinserted: 10 children and 2 selected give 11.
		ORDER.maxValue=Objects.transform.childCount+Draw_my.object_sel.Count-1;
	}

	void hide_layer(){
		SelectLayer.SetActive(false);
	}

	public void LoadChangePhysic(){
		load=true;
		// With several selected, the sliders end on the last spline's values; the change handlers
		// still fire, but with load set they only refresh the labels.
		foreach(RageSpline s in Draw_my.object_sel){
			MeshRenderer mr = s.GetComponent<MeshRenderer>();
			ORDER.value=mr.sortingOrder;
			DEPTH.value=s.layer;
		}
		load=false;
	}

	public void ValueChangeDEPTH(){
		if(Draw_my.object_sel.Count>0 & !load){
			foreach(RageSpline s in Draw_my.object_sel){

				int h = (int)DEPTH.value;

				// Depth -1 puts the spline at z 0; any other depth h gives z = h / size_z, so
				// depth 3 gives z 3, sorting layer "z 3" and layer 3.
				if(h==-1){
					s.transform.position = new Vector3(s.transform.position.x, s.transform.position.y, 0);


				}else{
					s.transform.position = new Vector3(s.transform.position.x, s.transform.position.y, h/size_z);


				}

				Renderer render = s.GetComponent<Renderer>();  
				render.sortingLayerName="z "+h;

				s.layer=(int)DEPTH.value;

			}
		}
		text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
		text_DEPTH[0].text = (DEPTH.value).ToString("#0");
	}


	public void ValueChangeORDER(){
		if(Draw_my.object_sel.Count>0 & !load){
				// Highest order first: each inserted at the same index then pushes the ones before it
				// down, which keeps the selection's relative order.
				Draw_my.object_sel=Draw_my.object_sel.OrderByDescending(x=>x.GetComponent<Renderer>().sortingOrder).ToList();

			foreach(RageSpline s in Draw_my.object_sel){
					MeshRenderer mr = s.GetComponent<MeshRenderer>();
					s.transform.parent=Objects.transform;
					// With ORDER at 4 and selected orders 7 and 2, 7 goes to index 4, then 2 takes
					// index 4 and pushes 7 to 5.
					s.transform.SetSiblingIndex((int)ORDER.value);
					mr.sortingOrder=(int)ORDER.value;

			}
				OrderUpdate();
		}
		text_ORDER = ORDER.transform.GetComponentsInChildren<Text>(true);
		text_ORDER[0].text = (ORDER.value).ToString("#0");
	}

    void Update()
    {
        
    }
}
