/*
 * Lets the user set the main camera's background colour and the grid value with four sliders.
 * Start hides the settings panel, routes every slider change to ValueChangeCheck and prepares the
 * gradient materials and number labels. LoadBackgroundColor copies the current camera colour and
 * GB.Grid into the sliders under the load flag, so those programmatic changes refresh the display
 * without writing back. Changes the user makes write the camera colour and GB.Grid.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderBackgroundColor : MonoBehaviour
{
	public GameObject SettingMenu;
	public Slider SliderR;
	public Slider SliderG;
	public Slider SliderB;
	public Slider SliderGrid;
	/// <summary>
	/// True only during LoadBackgroundColor; assigning Slider.value raises onValueChanged, and this
	/// flag stops ValueChangeCheck from writing the values back.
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
	private Text[] text_grid;


	// Use this for initialization
	void Start ()
	{
		SettingMenu.SetActive (false);
		SliderR.onValueChanged.AddListener ((float a) => {

			ValueChangeCheck ();

		});
		SliderG.onValueChanged.AddListener ((float a) => {

			ValueChangeCheck ();

		});
		SliderB.onValueChanged.AddListener ((float a) => {

			ValueChangeCheck ();

		});
		SliderGrid.onValueChanged.AddListener ((float a) => {

			ValueChangeCheck ();

		});

		col_r = SliderR.transform.GetComponentsInChildren<Image> (true);
		// The first Image in each slider's hierarchy gets the gradient colours; ValueChangeCheck
		// later replaces them from the current values.
		col_r [0].material.SetColor ("_TopColor", Color.red);
		col_r [0].material.SetColor ("_BottomColor", Color.blue);
		col_g = SliderG.transform.GetComponentsInChildren<Image> (true);
		col_g [0].material.SetColor ("_TopColor", Color.white);
		col_g [0].material.SetColor ("_BottomColor", Color.white);
		col_b = SliderB.transform.GetComponentsInChildren<Image> (true);
		col_b [0].material.SetColor ("_TopColor", Color.blue);
		col_b [0].material.SetColor ("_BottomColor", Color.white);


		text_r = SliderR.transform.GetComponentsInChildren<Text> (true);
		// Labels show 0–255 rounded to a whole number: a value of 0.2 displays as "51".
		text_r [0].text = (SliderR.value * 255).ToString ("#0");
		text_g = SliderG.transform.GetComponentsInChildren<Text> (true);
		text_g [0].text = (SliderG.value * 255).ToString ("#0");
		text_b = SliderB.transform.GetComponentsInChildren<Text> (true);
		text_b [0].text = (SliderB.value * 255).ToString ("#0");

		text_grid = SliderGrid.transform.GetComponentsInChildren<Text> (true);
		text_grid [0].text = SliderGrid.value.ToString ("#0");

	}
	void show_setting ()
	{
		SettingMenu.SetActive (true);


		LoadBackgroundColor ();


	}
	void hide_setting ()
	{
		SettingMenu.SetActive (false);

	}


	public void LoadBackgroundColor ()
	{
		load = true;
		SliderR.value = Camera.main.backgroundColor.r;
		SliderG.value = Camera.main.backgroundColor.g;
		SliderB.value = Camera.main.backgroundColor.b;
		// The slider holds 40 times GB.Grid and ValueChangeCheck stores slider × 0.025, so the two
		// round-trip: GB.Grid 0.5 gives slider 20 and back 0.5.
		SliderGrid.value = GB.Grid * 40;
		print("LLL "+ GB.Grid);
		load = false;
	}
	public void ValueChangeCheck ()
	{
		if (!load) {
			
			Camera.main.backgroundColor = new Color(SliderR.value, SliderG.value, SliderB.value, 1);
			GB.Grid = SliderGrid.value *0.025f;
		
		}

		// Each bar shows its own channel swept across the others' current values: top with that
		// channel at 0, bottom with it raised by 1.
		col_r [0].material.SetColor ("_TopColor", new Color (0f, SliderG.value, SliderB.value, 1f));
		col_r [0].material.SetColor ("_BottomColor", new Color (SliderR.value + 1, SliderG.value, SliderB.value, 1f));
		col_g [0].material.SetColor ("_TopColor", new Color (SliderR.value, 0, SliderB.value, 1f));
		col_g [0].material.SetColor ("_BottomColor", new Color (SliderR.value, SliderG.value + 1, SliderB.value, 1f));
		col_b [0].material.SetColor ("_TopColor", new Color (SliderR.value, SliderG.value, 0f, 1f));
		col_b [0].material.SetColor ("_BottomColor", new Color (SliderR.value, SliderG.value, SliderB.value + 1, 1f));


		// Labels are looked up again on every change; the grid label shows the raw slider value
		// rounded to a whole number.
		text_r = SliderR.transform.GetComponentsInChildren<Text> (true);
		text_r [0].text = (SliderR.value * 255).ToString ("#0");
		text_g = SliderG.transform.GetComponentsInChildren<Text> (true);
		text_g [0].text = (SliderG.value * 255).ToString ("#0");
		text_b = SliderB.transform.GetComponentsInChildren<Text> (true);
		text_b [0].text = (SliderB.value * 255).ToString ("#0");

		text_grid = SliderGrid.transform.GetComponentsInChildren<Text> (true);
		text_grid [0].text = SliderGrid.value.ToString ("#0");
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
