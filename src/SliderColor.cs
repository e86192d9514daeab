/*
 * Drives an RGBA colour picker whose sliders recolour the most recently selected shape in
 * Draw_my.object_sel, or only the ColorButton swatch when nothing is selected. Start hides the
 * picker, routes every slider change to ValueChangeCheck, prepares gradient materials and labels,
 * then sets all four sliders to 1. LoadChangeColor pulls the swatch colour into the sliders under
 * the load flag, so that refresh leaves the selection untouched. show_color opens the picker and
 * re-applies the current slider values.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderColor : MonoBehaviour
{
	public Image ColorButton;
	public GameObject SelectColor;
	public Slider SliderR;
	public Slider SliderG;
	public Slider SliderB;
	public Slider SliderA;
	public Image SliderA_spr;
	/// <summary>
	/// Set only inside LoadChangeColor to keep programmatic slider changes from recolouring the
	/// selection or the swatch.
	/// </summary>
	private bool load;

	private Image[] col_r;
	private Image[] col_g;
	private Image[] col_b;
	private Image[] col_a;

	private Text[] text_r;
	private Text[] text_g;
	private Text[] text_b;
	private Text[] text_a;


	// Use this for initialization
	void Start ()
	{
		SelectColor.SetActive (false);
		SliderR.onValueChanged.AddListener ((float a) => {

			ValueChangeCheck ();

		});
		SliderG.onValueChanged.AddListener ((float a) => {

			ValueChangeCheck ();

		});
		SliderB.onValueChanged.AddListener ((float a) => {

			ValueChangeCheck ();

		});
		SliderA.onValueChanged.AddListener ((float a) => {

			ValueChangeCheck ();

		});

		col_r = SliderR.transform.GetComponentsInChildren<Image> (true);
		col_r [0].material.SetColor ("_TopColor", Color.red);
		col_r [0].material.SetColor ("_BottomColor", Color.blue);
		col_g = SliderG.transform.GetComponentsInChildren<Image> (true);
		col_g [0].material.SetColor ("_TopColor", Color.green);
		col_g [0].material.SetColor ("_BottomColor", Color.white);
		col_b = SliderB.transform.GetComponentsInChildren<Image> (true);
		col_b [0].material.SetColor ("_TopColor", Color.blue);
		col_b [0].material.SetColor ("_BottomColor", Color.white);
		col_a = SliderA.transform.GetComponentsInChildren<Image> (true);
		col_a [0].material.SetColor ("_TopColor", Color.white);
		col_a [0].material.SetColor ("_BottomColor", Color.white);

		text_r = SliderR.transform.GetComponentsInChildren<Text> (true);
		text_r [0].text = (SliderR.value * 255).ToString ("#0");
		text_g = SliderG.transform.GetComponentsInChildren<Text> (true);
		text_g [0].text = (SliderG.value * 255).ToString ("#0");
		text_b = SliderB.transform.GetComponentsInChildren<Text> (true);
		text_b [0].text = (SliderB.value * 255).ToString ("#0");
		text_a = SliderA.transform.GetComponentsInChildren<Text> (true);
		// Alpha is labelled as a percentage: 0.5 shows "50".
		text_a [0].text = (SliderA.value * 100).ToString ("#0");

		// Set after the listeners are attached, so each slider whose value actually changes calls
		// ValueChangeCheck with load false and pushes the colour out.
		SliderR.value = 1;
		SliderG.value = 1;
		SliderB.value = 1;
		SliderA.value = 1;

	}
	void show_color ()
	{
		SelectColor.SetActive (true);

		// Runs without the load flag, so opening the picker applies the current slider colour to
		// the last selected object, if any.
		ValueChangeCheck ();
	}
	void hide_color ()
	{
		SelectColor.SetActive (false);

	}


	public void LoadChangeColor ()
	{
		load = true;
		SliderR.value = ColorButton.color.r;
		SliderG.value = ColorButton.color.g;
		SliderB.value = ColorButton.color.b;
		SliderA.value = ColorButton.color.a;
		load = false;
	}
	public void ValueChangeCheck ()
	{
		// Only the last entry of object_sel is recoloured; names "l" and "l_edit" also get the
		// outline colour, and the mesh is refreshed afterwards.
		if (Draw_my.object_sel.Count > 0 && !load) {
			Draw_my.object_sel [Draw_my.object_sel.Count - 1].SetFillColor1 (new Color (SliderR.value, SliderG.value, SliderB.value, SliderA.value));
			if (Draw_my.object_sel [Draw_my.object_sel.Count - 1].name == "l" || Draw_my.object_sel [Draw_my.object_sel.Count - 1].name == "l_edit") {
				Draw_my.object_sel [Draw_my.object_sel.Count - 1].SetOutlineColor1 (new Color (SliderR.value, SliderG.value, SliderB.value, SliderA.value));
			}
			Draw_my.object_sel [Draw_my.object_sel.Count - 1].RefreshMeshInEditor (true, true, true);

			ColorButton.color = new Color (SliderR.value, SliderG.value, SliderB.value, SliderA.value);
		}

		// With an empty selection only the swatch follows the sliders; while loading neither
		// branch runs, but the gradients and labels still refresh.
		if (Draw_my.object_sel.Count == 0 && !load) {
			
			ColorButton.color = new Color (SliderR.value, SliderG.value, SliderB.value, SliderA.value);
		}
		col_r [0].material.SetColor ("_TopColor", new Color (0f, SliderG.value, SliderB.value, 1f));
		col_r [0].material.SetColor ("_BottomColor", new Color (SliderR.value + 1, SliderG.value, SliderB.value, 1f));
		col_g [0].material.SetColor ("_TopColor", new Color (SliderR.value, 0, SliderB.value, 1f));
		col_g [0].material.SetColor ("_BottomColor", new Color (SliderR.value, SliderG.value + 1, SliderB.value, 1f));
		col_b [0].material.SetColor ("_TopColor", new Color (SliderR.value, SliderG.value, 0f, 1f));
		col_b [0].material.SetColor ("_BottomColor", new Color (SliderR.value, SliderG.value, SliderB.value + 1, 1f));
		col_a [0].material.SetColor ("_TopColor", Color.white);
		// The alpha bar fades from white at the top to the current colour, fully opaque, at the
		// bottom.
		col_a [0].material.SetColor ("_BottomColor", new Color (SliderR.value, SliderG.value, SliderB.value, 1f));

	
		// Overlay alpha is 1.21 minus the slider: 1 gives 0.21, 0.5 gives 0.71 and 0.21 gives 1,
		// so the overlay fades as opacity rises.
		SliderA_spr.color = new Color (1,1,1,1-(SliderA.value - 0.21f));

		text_r = SliderR.transform.GetComponentsInChildren<Text> (true);
		text_r [0].text = (SliderR.value * 255).ToString ("#0");
		text_g = SliderG.transform.GetComponentsInChildren<Text> (true);
		text_g [0].text = (SliderG.value * 255).ToString ("#0");
		text_b = SliderB.transform.GetComponentsInChildren<Text> (true);
		text_b [0].text = (SliderB.value * 255).ToString ("#0");
		text_a = SliderA.transform.GetComponentsInChildren<Text> (true);
		text_a [0].text = (SliderA.value * 100).ToString ("#0");
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
