/*
 * Edits the outline width of the last spline in the selection only, through one slider whose value
 * is twenty times the width. Slider 10 sets OutlineWidth 0.5, and loading a width of 0.5 puts the
 * slider back at 10. The load flag keeps loading from writing the value back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SliderWidth : MonoBehaviour {

	public GameObject SelectLayer;

	public Slider WIDTH;

	bool load;

	Text[] text_WIDTH;	
	float size_z=1;

	void Start () {
		SelectLayer.SetActive(false);
		WIDTH.onValueChanged.AddListener(delegate {
			ValueChangeWIDTH();
		});
		text_WIDTH = WIDTH.transform.GetComponentsInChildren<Text>(true);
		text_WIDTH[0].text = (WIDTH.value).ToString("#0");
	}
	void show_width(){
		SelectLayer.SetActive(true);
	}

	void hide_width(){
		SelectLayer.SetActive(false);
	}

	public void LoadChangeWidth(){
		load=true;
		foreach(RageSpline s in Draw_my.object_sel){
			WIDTH.value=s.OutlineWidth*20;
		}
		load=false;
	}

	public void ValueChangeWIDTH(){
		if(Draw_my.object_sel.Count>0 & !load){


			Draw_my.object_sel[Draw_my.object_sel.Count-1].OutlineWidth=WIDTH.value*0.05f;
			Draw_my.object_sel[Draw_my.object_sel.Count-1].RefreshMeshInEditor(true,true,false);


		}
		text_WIDTH = WIDTH.transform.GetComponentsInChildren<Text>(true);
		text_WIDTH[0].text = (WIDTH.value).ToString("#0");
	}

    void Update()
    {
        
    }
}
