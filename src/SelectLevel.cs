/*
 * Builds a grid of level tiles in a Unity menu and lets the player move a highlight over it with
 * input buttons and open the chosen level. The tiles come either from files in the persistent-data
 * levels folder or from pages fetched from a web service. SelectLevel places tiles in rows of
 * NumberRow inside page containers (str) and records each tile's index per row in the static
 * d_levels, so select_lev_x/select_lev_y map to an entry of Levels. It scrolls by writing static
 * fields on ScrollSnapRect. LoadLevels clears everything through RemoveLevels and then runs ADDLEV
 * after 0.1 s to rebuild the grid; SelectLevelCommunity repeats the local-file path and loads the
 * "game" scene directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
public class SelectLevel : MonoBehaviour
{
	public GameObject content;
	public GameObject levs;
	/// <summary>
	/// Index of the next tile to create, which is also the number of tiles created so far; it
	/// indexes Levels, LevelName and LevelUser together.
	/// </summary>
	private int count=0;
	/// <summary>
	/// Tiles placed in the current row; reset to 0 when it reaches NumberRow.
	/// </summary>
	private int count_r=0;
	/// <summary>
	/// Index in str of the page container that receives new tiles.
	/// </summary>
	private int n_scr=0;
	public int NumberLevel;
	public int NumberRow;
	/// <summary>
	/// Total reported by the server in LevJSON.n; compared with count to decide whether more pages
	/// remain.
	/// </summary>
	int AllLevels;
	private Vector2 Pos;
    public Vector2 PosStart;
	public Vector2 WeightHeight;
	/// <summary>
	/// Column of the highlighted tile within row select_lev_y of d_levels.lev.
	/// </summary>
	public int select_lev_x;
    public int select_lev_y;
	/// <summary>
	/// Number of extra pages requested; the request offset is level_sdv*25.
	/// </summary>
	public int level_sdv;
	/// <summary>
	/// Rows scrolled so far; the scroll target is Levels_pos+350*level_sdv_mov, 350 being one row
	/// height.
	/// </summary>
	public int level_sdv_mov;
    private int Levels_pos;
	/// <summary>
	/// Row of d_levels.lev that receives the indices of new tiles.
	/// </summary>
	private int i_lev=0;
    public List <GameObject> Levels = new List<GameObject>();
	public List <GameObject> str = new List<GameObject>();
	List<string> LevelName = new List<string>();
	List<string> LevelUser = new List<string>();
	/// <summary>
	/// Static, so it is shared by every instance; each lev_prop holds in n the Levels indices of
	/// one visual row.
	/// </summary>
	public static data_levels d_levels=new data_levels();
	public static JSON_levels LevJSON=new JSON_levels();
	/// <summary>
	/// True while a page request is pending; it blocks downward moves and further requests until
	/// get_lev_data clears it.
	/// </summary>
	private bool LOAD=false;
	public Image Loading;
	private float Fade_a;
	private bool start_load;
	int gf;
	
	/// <summary>
	/// Each call adds 0.1 to the overlay alpha; the 0.99 threshold sits below 1 so float rounding
	/// after ten additions still starts the scene load.
	/// </summary>
	void FadeinT()
	{
		Fade_a+=0.1f;
		Loading.color = new Color(0f, 0f, 0f,Fade_a);
		print("a "+Fade_a);
		if(Fade_a>0.99f)
		{
			StartCoroutine(AsynchronousLoad ("editor"));
		}
	}
	/// <summary>
	/// Schedules ten FadeinT calls 0.02 s apart, so the fade lasts 0.2 s.
	/// </summary>
	void Fadein()
	{
		for (int i=1;i<11;i++)
		{
			Invoke("FadeinT",0.02f*i);
		}
	}
	/// <summary>
	/// Waits one frame, then loads with activation held back; Unity stops progress at 0.9 until
	/// activation is allowed.
	/// </summary>
	IEnumerator AsynchronousLoad (string scene) {
		yield return null;
		AsyncOperation ao =
			SceneManager.LoadSceneAsync (scene);
		ao.allowSceneActivation = false;
		while (!ao.isDone) {
			// Maps 0–0.9 to 0–1, e.g. a raw 0.45 is shown as 50%.
			float progress = Mathf.Clamp01 (ao.progress / 0.9f);
			Debug.Log ("Loading progress: " + (progress * 100) + "%");
			if (ao.progress == 0.9f) {
				Debug.Log ("Press a key to start");
				ao.allowSceneActivation = true;
			}
			yield return null;
		}
	}
IEnumerator LoadNewScene() {
  // проверяейм, что сцена загрузилась на 90%
  AsyncOperation async = SceneManager.LoadSceneAsync("editor", LoadSceneMode.Single);
  while (async.progress< 0.9f) {
    // Выводим текущий прогресс
    float progress = 0.5f*async.progress/0.9f;
    print("<Loading Map : "+ "editor" + " : " + (progress * 100).ToString("F0") + ">");
    yield return null;
	}

  //Когда сцена достигла 90% процент включаем возможность открыть сцену
  async.allowSceneActivation = true;
	float count=0.5f;
//пока сцена не закончит загружаться будем идти дальше
  while (!async.isDone) {
    yield return null;
	
	 // Eases the shown value toward 1 by 5% of the remaining gap per frame: 0.5, 0.525, 0.549 and
	 // so on.
	 count=Mathf.Lerp(count,1,0.05f);
     print("<Loading Map : "+ "editor" + " : " + (count * 100).ToString("F0") + ">");
	}

  print("<Loading Complete : " + "editor" + " : 100>");
  SceneManager.LoadSceneAsync("editor");
	}
	/// <summary>
	/// On success stores the downloaded level bytes in GB.LoadLevel, empties the shared row table
	/// and spawns the loading canvas; on error it only logs and leaves state unchanged.
	/// </summary>
	IEnumerator loadLevelURL(string url) //и грузим в текстуру
    {
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("ERROR: " + www.error);
			yield break;
		}
		GB.LoadLevel=www.bytes;
		GB.Perehod="community";
		d_levels.lev.Clear();
        GameObject loadingPrefab=(GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        GameObject loading_obj = Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation) as GameObject;
    }
	
	/// <summary>
	/// nn indexes LevelUser and is read only in community mode, where the level is downloaded;
	/// otherwise GB.Perehod is set to "GameEditor" and the loading canvas is spawned at once.
	/// </summary>
	public void GoLevel(string levName,int nn)
	{
		if(GB.LevelMenu=="community")
		{
			string usrNameL = Regex.Replace(LevelUser[nn], @"_", @" ");
			GB.LevUser=usrNameL;

		GB.LevelName=levName;
		StartCoroutine(loadLevelURL("http://game-levels.example/dr2/lev/"+levName));
		
		}
		else
		{
		GB.Perehod="GameEditor";
		GB.LevelName=levName;
		d_levels.lev.Clear();
        GameObject loadingPrefab=(GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        GameObject loading_obj = Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation) as GameObject;
		}
	}
	
	IEnumerator get_lev_data(int sdv)
    {
		// Pages hold 25 entries, so sdv=2 requests offset s=50.
		string url = "http://game-levels.example/dr2/get_lev_data.php?t=levels&c=date&n=DESC&s="+sdv*25;
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error == null)
    	{
		// Overwrites the static LevJSON in place; int.Parse throws if n is not a number.
		JsonUtility.FromJsonOverwrite(www.text, LevJSON);
		AllLevels=int.Parse(LevJSON.n);
		foreach(LevPar row in LevJSON.par)
		{
			LevelName.Add(row.name);
			LevelUser.Add(row.user);
			CreateObject("Sprites/LevelSelect");
		}
		// Highlight and page setup run 0.1 s later; start_load ensures LoadPage runs only once
		// until RemoveLevels resets it.
		Invoke("scale_icon",0.1f);
		if(!start_load)
		{
		Invoke("LoadPage",0.1f);
		start_load=true;
		}
		LOAD=false;
		}
		else 
	{
		Debug.Log("ERROR: " + www.error);
		// Nothing more can be fetched, so the list ends at the levels it holds and moves are free.
		AllLevels=count;
		LOAD=false;
	}
	}
	
	IEnumerator loadImage(Image obj , string url) //и грузим в текстуру
    {
		WWW www = new WWW(url);
		yield return www;
		// Uses the whole texture with a centred pivot; loadImageURL below differs only in its
		// bottom-left pivot.
		Sprite load_spr=Sprite.Create(www.texture, new Rect(0, 0, www.texture.width,www.texture.height), new Vector2(0.5f,0.5f)); 
		obj.sprite=load_spr;
    }
	IEnumerator loadImageURL(Image obj , string url) //и грузим в текстуру
    {
		WWW www = new WWW(url);
		yield return www;
		obj.sprite=Sprite.Create(www.texture, new Rect(0, 0, www.texture.width,www.texture.height), new Vector2(0f,0f)); 
    }
	/// <summary>
	/// Requires LevelName[count] to be filled, d_levels.lev[i_lev] and str[n_scr] to exist; ADDLEV
	/// creates the first row and page.
	/// </summary>
	public void CreateObject(string prefabName)
	{
		Levels.Add(Instantiate(Resources.Load (prefabName)) as GameObject);//создаем уровни
		
		RectTransform rt= Levels[count].GetComponent<RectTransform>();
		Levels[count].name="L"+count;
		// Starts a new page once count reaches the end of the current one, e.g. tile 25 with
		// NumberLevel 25 and n_scr 0, parking it far outside the view at 99999.
		if(count==NumberLevel*(n_scr+1))
		{
			Pos=PosStart;
			Pos.x=Pos.x;
			n_scr++;
			str.Add(Instantiate(Resources.Load ("Sprites/LevelStr")) as GameObject);
			str[n_scr].transform.SetParent(levs.transform);
			str[n_scr].transform.localPosition = new Vector3(99999,99999,str[n_scr].transform.localPosition.z);
			str[n_scr].name = "str"+n_scr;
			str[n_scr].transform.localScale=new Vector3(1,1,1);
		}
		Levels[count].transform.SetParent(str[n_scr].transform);
		// A tile sits at Pos plus one cell: with PosStart (-1700,350) and cells of (550,350) the
		// first is at (-1150,700), the next at (-600,700).
		rt.anchoredPosition3D = new Vector3(Pos.x+WeightHeight.x, Pos.y+WeightHeight.y, 0);
		Levels[count].transform.localScale=new Vector3(1,1,1);
		
		Text[] LevelText = Levels[count].transform.GetComponentsInChildren<Text>();
				string levName = Regex.Replace(LevelName[count], @"_", @" "); // подменяем подчеркивание на пробел
		LevelText[0].text=levName;
		// Copies go into locals so each listener keeps this tile's name and index instead of
		// fields that later change.
		string name_old=LevelName[count];
		int sav_count=count;
		Button levelButton = Levels[count].GetComponent<Button>();
		levelButton.onClick.AddListener(() => {GoLevel(name_old,sav_count); });
		// GetComponentsInChildren also searches the tile itself, so spr[1] is the second Image
		// found in that order, used as the preview.
		Image[] spr=Levels[count].transform.GetComponentsInChildren<Image>();
		if(GB.LevelMenu=="leveleditor")
		{
			LevelText[0].gameObject.transform.localPosition = new Vector3(LevelText[0].gameObject.transform.localPosition.x,LevelText[0].gameObject.transform.localPosition.y-14f, LevelText[0].gameObject.transform.localPosition.z);
		// The preview is a .jpg stored beside the level file and is loaded only when present.
		if (File.Exists(Application.persistentDataPath + "/levels/"+LevelName[count]+".jpg")) //если превью есть то перезаментим на новую
		 {
		 StartCoroutine(loadImage(spr[1],"file:/" + Application.persistentDataPath + "/levels/"+LevelName[count]+".jpg"));
		 }
		
		}
		if(GB.LevelMenu=="community")
		{
			string usrNameL = Regex.Replace(LevelUser[count], @"_", @" "); // подменяем подчеркивание на пробел
		LevelText[1].text=usrNameL;
		 StartCoroutine(loadImageURL(spr[1],"http://game-levels.example/dr2/lev_im/"+LevelName[count]+".jpg"));
		}
		count_r++;
		// Records this tile in the current row before count advances, so the stored index matches
		// its Levels entry.
		d_levels.lev[i_lev].n.Add(count);
		count++;
		// After five tiles the row wraps: x returns to the start, y drops by 350 and an empty row
		// is added, so d_levels.lev always ends with the row now filling.
		if(count_r==NumberRow)
		{
			Pos.x=PosStart.x;
			Pos.y-=WeightHeight.y;
			i_lev++;
			d_levels.lev.Add(new lev_prop() );
			count_r=0;
		}
		else
		{
		Pos.x+=WeightHeight.x;
		}
		// Outside community mode the next page is opened right after a page fills; in community
		// mode pages are opened from Update when scrolling down.
		if(GB.LevelMenu!="community")
		{
		if(count==NumberLevel*(n_scr+1))
		{
			Pos=PosStart;
			Pos.x=PosStart.x;
			n_scr++;
			str.Add(Instantiate(Resources.Load ("Sprites/LevelStr")) as GameObject);
			str[n_scr].transform.parent = levs.transform;
			str[n_scr].name = "str"+n_scr;
			str[n_scr].transform.localScale=new Vector3(1,1,1);
			print(count+"+ "+Pos.x);
		}
		}
    }
	/// <summary>
	/// Destroys every object under levs except those named "Levels" and resets all counters, so the
	/// next build starts at tile 0, row 0, page 0.
	/// </summary>
	public void RemoveLevels()
	{
		Transform[] CurObjects = levs.GetComponentsInChildren<Transform>(true);   
        foreach (Transform CurObject in CurObjects)     
        {     
            if (CurObject.name == "Levels") continue;    
            GameObject.Destroy(CurObject.gameObject);  
        }
		Levels.Clear();
		str.Clear();
		LevelName.Clear();
		LevelUser.Clear();
		n_scr = 0;
		count = 0;
		count_r=0;
		level_sdv=0;
		level_sdv_mov=0;
		select_lev_x=0;
		select_lev_y=0;
		Pos=PosStart;
		i_lev=0;
		start_load=false;
		ScrollSnapRect.startingPage=0;
		d_levels.lev.Clear();
	}
	/// <summary>
	/// In editor mode the scroll base becomes levs' current y, replacing the value ADDLEV set.
	/// </summary>
	public void LoadPage()
	{
		content.SendMessage("StartPage");
		if(GB.LevelMenu=="leveleditor")
		{
		Levels_pos=(int)levs.transform.localPosition.y;
		print("ffff "+levs.transform.localPosition.y);
		}
	}
	public void ADDLEV()
	{
		if(GB.LevelMenu=="community")
		{
		
		// The coroutine runs only up to its first yield, so the layout below is set before any
		// tiles arrive.
		StartCoroutine(get_lev_data(0));
		d_levels.lev.Add(new lev_prop() );
		        WeightHeight = new Vector2(550, 350);
        NumberRow = 5;
        NumberLevel = 25;
        PosStart = new Vector2(-1700, 350);
		// With PosStart.y 350 this gives 175; the scroll page height is 5*350 = 1750 and offsetY
		// 700+350 = 1050.
		Levels_pos=(int)(PosStart.y*0.5f);
		ScrollSnapRect.height=(int)(WeightHeight.y*5);
		ScrollSnapRect.offsetY=PosStart.y*2+WeightHeight.y;
        Pos = PosStart;
		str.Add(Instantiate(Resources.Load ("Sprites/LevelStr")) as GameObject);
			str[n_scr].transform.SetParent(levs.transform);
			str[n_scr].name = "str"+n_scr;
			str[n_scr].transform.localScale=new Vector3(1,1,1);
		}
		
		if(GB.LevelMenu=="leveleditor")
		{
			d_levels.lev.Add(new lev_prop() );
		GB.LevelName="111";
		        WeightHeight = new Vector2(550, 350);
        NumberRow = 5;
        NumberLevel = 25;
        PosStart = new Vector2(-1700, 350);
		
		// With rows of 350 and PosStart.y 350: -(1400-700) = -700.
		Levels_pos=(int)(-(WeightHeight.y*4-PosStart.y*2));
		ScrollSnapRect.height=(int)(WeightHeight.y*5);
		ScrollSnapRect.offsetY=PosStart.y*2+WeightHeight.y;
        Pos = PosStart;
		str.Add(Instantiate(Resources.Load ("Sprites/LevelStr")) as GameObject);
			str[n_scr].transform.SetParent(levs.transform);
			str[n_scr].transform.position = levs.transform.position;
			str[n_scr].name = "str"+n_scr;
			str[n_scr].transform.localScale=new Vector3(1,1,1);
		foreach (string file in Directory.GetFiles(Application.persistentDataPath + "/levels"))
		{
			string f_name=Path.GetFileName(file);
			// Files without a dot are levels; the .jpg previews beside them are skipped.
			if (!f_name.Contains("."))
			{
			LevelName.Add(Path.GetFileName(file));
			CreateObject("Sprites/LevelSelect");
		}
		}
		Invoke("scale_icon",0.1f);
		Invoke("LoadPage",0.1f);
		}
	}
	/// <summary>
	/// Entry point for rebuilding; ADDLEV waits 0.1 s so the objects destroyed by RemoveLevels are
	/// gone, since Unity destroys them at the end of the frame.
	/// </summary>
	public void LoadLevels()
	{
		print("LLLLL");
		RemoveLevels();
		Invoke("ADDLEV",0.1f);
	}
	
	/// <summary>
	/// Both helpers translate the (x, y) selection to a Levels index through d_levels, so they need
	/// at least one tile; the highlight is a 1.1 scale plus a Shake message.
	/// </summary>
	void scale_norm()
	{
			int i=d_levels.lev[select_lev_y].n[select_lev_x];
			Levels[i].transform.localScale=new Vector3(1,1,1);
	}
	void scale_icon()//запуск скейла на иконки 
	{
			int i=d_levels.lev[select_lev_y].n[select_lev_x];
			Levels[i].transform.localScale=new Vector3(1.1f,1.1f,1.1f);
			Levels[i].SendMessage ("Shake");
	}
	/// <summary>
	/// Input is read only while SelectMenu.showMenu is "editor".
	/// </summary>
	void Update()	
    {
		if(SelectMenu.showMenu=="editor")//если меню showMenu то... Считываем кнопки на small_menu
        {
		if (Input.GetButtonDown("Submit"))
        {
			int i=d_levels.lev[select_lev_y].n[select_lev_x];
			GoLevel(LevelName[i],i);
		}
		if (Input.GetButtonDown("left")&&select_lev_x!=0)
        {
			scale_norm();
			select_lev_x--;
			scale_icon();
		}
		// The right move stops at the last tile of the current row, which may be shorter than
		// NumberRow.
		if (Input.GetButtonDown("right")&&select_lev_x!=d_levels.lev[select_lev_y].n.Count-1)
		{
			scale_norm();
			select_lev_x++;
			scale_icon();
		}
		if (Input.GetButtonDown("up"))
        {
			if(select_lev_y>0)
			{
				scale_norm();
				select_lev_y--;
				scale_icon();
			}
			// Scrolls up one row when the highlight rises above the first visible row.
			if(select_lev_y<level_sdv_mov)
			{
				level_sdv_mov-=1;
				ScrollSnapRect._lerp = true;
                ScrollSnapRect._lerpTo = new Vector2(0, Levels_pos+350*level_sdv_mov);
			}
		}
		
		if (Input.GetButtonDown("down"))
		{
			// In community mode, past row 3+level_sdv with more levels on the server and the next
			// row still empty, LOAD is set before the move check so the highlight cannot step into
			// that empty row.
			if(GB.LevelMenu=="community"&&!LOAD&&select_lev_y>3+level_sdv&&AllLevels>25&&count<AllLevels&&d_levels.lev[select_lev_y+1].n.Count==0)
				{
					LOAD=true;
				}
			
			// Moves down only if the next row exists and holds a tile in the same column.
			if(select_lev_y+1<d_levels.lev.Count&&!LOAD&&select_lev_x<d_levels.lev[select_lev_y+1].n.Count)
			{
				scale_norm();
				select_lev_y++;
				scale_icon();
				print("pereskok");
			}
			print("d_levels.lev.Count "+select_lev_x+"xx "+LOAD);
			if(GB.LevelMenu=="community"&&!LOAD&&select_lev_y>3+level_sdv&&AllLevels>25&&count<AllLevels&&d_levels.lev[select_lev_y+1].n.Count==0)
				{
					Pos=PosStart;
					n_scr++;
					str.Add(Instantiate(Resources.Load ("Sprites/LevelStr")) as GameObject);
					str[n_scr].transform.parent = levs.transform;
			// A new page goes 1750 units below the previous one, five rows of 350.
			str[n_scr].transform.localPosition = new Vector3(str[n_scr-1].transform.localPosition.x,str[n_scr-1].transform.localPosition.y-1750,str[n_scr].transform.localPosition.z);
			str[n_scr].name = "str"+n_scr;
			str[n_scr].transform.localScale=new Vector3(1,1,1);
			print("get lev "+level_sdv);
					level_sdv+=1;
				StartCoroutine(get_lev_data(level_sdv));
				}
			print(" ccc "+select_lev_y+" all "+LOAD);
			// Scrolls when the highlight moves past the fifth visible row, e.g. Levels_pos 175
			// becomes a target of 525 after one step.
			if(select_lev_y>4+level_sdv_mov&&!LOAD)
			{
				level_sdv_mov+=1;
				print("ddd "+(Levels_pos+350*level_sdv_mov)+" level_sdv "+level_sdv_mov+"lpos "+Levels_pos);
                ScrollSnapRect._lerp = true;
                ScrollSnapRect._lerpTo = new Vector2(0, Levels_pos+350*level_sdv_mov);
			}
		}
        }
	}
	
}
public class SelectLevelCommunity : MonoBehaviour
{
	public GameObject content;
	private int count=0;
	private int count_r=0;
	private int n_scr=0;
	public int NumberLevel;
	public int NumberRow;
	private Vector2 Pos;
    public Vector2 PosStart;
	public Vector2 WeightHeight;
	private int select_lev_x;
    private int select_lev_y;
	private int level_sdv;
    private int Levels_pos;
	private int i_lev=0;
    public List <GameObject> Levels = new List<GameObject>();
	public List <GameObject> str = new List<GameObject>();
	List<string> LevelName = new List<string>(); 
	public static data_levels d_levels=new data_levels();
	/// <summary>
	/// Clears the shared rows and loads the "game" scene synchronously.
	/// </summary>
	public void GoLevel(string levName)
	{
		GB.LevelName=levName;
		d_levels.lev.Clear();
		SceneManager.LoadScene("game");
	}
	IEnumerator loadImage(Image obj , string url) //и грузим в текстуру
    {
		WWW www = new WWW(url);
		yield return www;
		// Takes a fixed 320 by 180 pixel region from the texture's bottom-left corner.
		Sprite load_spr=Sprite.Create(www.texture, new Rect(0, 0, 320,180), new Vector2(0.5f,0.5f)); 
		obj.sprite=load_spr;
    }
	public void CreateObject(string prefabName)
	{
		Levels.Add(Instantiate(Resources.Load (prefabName)) as GameObject);//создаем уровни
		
		RectTransform rt= Levels[count].GetComponent<RectTransform>();
		Levels[count].name="L"+count;
		Levels[count].transform.SetParent(str[n_scr].transform);
		rt.anchoredPosition3D = new Vector3(Pos.x+WeightHeight.x, Pos.y+WeightHeight.y, 0);
		Levels[count].transform.localScale=new Vector3(1,1,1);
		Text[] LevelText = Levels[count].transform.GetComponentsInChildren<Text>();
		LevelText[0].text=LevelName[count];
		Button levelButton = Levels[count].GetComponent<Button>();
		// The listener reads the label text when clicked, not the name at creation time.
		levelButton.onClick.AddListener(() => {GoLevel(LevelText[0].text); });
		Image[] spr=Levels[count].transform.GetComponentsInChildren<Image>();
		if (File.Exists(Application.persistentDataPath + "/levels/"+LevelName[count]+".jpg")) //если превью есть то перезаментим на новую
		 {
		 StartCoroutine(loadImage(spr[1],"file:/" + Application.persistentDataPath + "/levels/"+LevelName[count]+".jpg"));
		 }
		count_r++;
		d_levels.lev[i_lev].n.Add(count);
		count++;
		if(count_r==NumberRow)
		{
			Pos.x=PosStart.x;
			Pos.y-=WeightHeight.y;
			print(count+"= "+Pos.x);
			i_lev++;
			d_levels.lev.Add(new lev_prop() );
			count_r=0;
		}
		else
		{
		Pos.x+=WeightHeight.x;
		}
		// New pages are parented to content and keep their instantiated position.
		if(count==NumberLevel*(n_scr+1))
		{
			Pos=PosStart;
			n_scr++;
			str.Add(Instantiate(Resources.Load ("Sprites/LevelStr")) as GameObject);
			str[n_scr].transform.SetParent(content.transform);
			str[n_scr].name = "str"+n_scr;
			str[n_scr].transform.localScale=new Vector3(1,1,1);
		}
		
    }
	
	void LoadLevels()
	{
		 d_levels.lev.Add(new lev_prop() );//для каждой строки лечим объект куда добавим уровни
		GB.LevelName="111";
		        WeightHeight = new Vector2(550, 350);
        NumberRow = 5;
        NumberLevel = 25;
		PosStart = new Vector2(-1700, 330);
		
		// With PosStart.y 330: -(1400-660) = -740, and offsetY is 660+350 = 1010.
		Levels_pos=(int)(-(WeightHeight.y*4-PosStart.y*2));
		ScrollSnapRect.height=(int)(WeightHeight.y*5);
		ScrollSnapRect.offsetY=PosStart.y*2+WeightHeight.y;
		print(Levels_pos);
        Pos = PosStart;
		str.Add(Instantiate(Resources.Load ("Sprites/LevelStr")) as GameObject);
			str[n_scr].transform.SetParent(content.transform);
			str[n_scr].name = "str"+n_scr;
			str[n_scr].transform.localScale=new Vector3(1,1,1);
		foreach (string file in Directory.GetFiles(Application.persistentDataPath + "/levels"))//загружаем из папки levels  все уровни
		{
			string f_name=Path.GetFileName(file);
			if (!f_name.Contains("."))
			{
			LevelName.Add(Path.GetFileName(file));
			CreateObject("Sprites/LevelSelect");
		}
		}
		// StartPage goes to content's parent, and the first tile is highlighted immediately, so
		// the folder must hold at least one level.
		content.transform.parent.SendMessage("StartPage");
		scale_icon();
	}
	void scale_norm()
	{
			int i=d_levels.lev[select_lev_y].n[select_lev_x];
			Levels[i].transform.localScale=new Vector3(1,1,1);
	}
	void scale_icon()
	{
			int i=d_levels.lev[select_lev_y].n[select_lev_x];
			Levels[i].transform.localScale=new Vector3(1.1f,1.1f,1.1f);
			Levels[i].SendMessage ("Shake");
	}
	void Update()	
    {
		if(SelectMenu.showMenu=="editor")//если меню showMenu то... Считываем кнопки на small_menu
        {
		if (Input.GetButtonDown("Submit"))
        {
			int i=d_levels.lev[select_lev_y].n[select_lev_x];
			GoLevel(LevelName[i]);
		}
		if (Input.GetButtonDown("left")&&select_lev_x!=0)
        {
			scale_norm();
			select_lev_x--;
			scale_icon();
		}
		if (Input.GetButtonDown("right")&&select_lev_x!=d_levels.lev[select_lev_y].n.Count-1)
		{
			scale_norm();
			select_lev_x++;
			scale_icon();
		}
		if (Input.GetButtonDown("up"))
        {
			if(select_lev_y>0)
			{
				scale_norm();
				select_lev_y--;
				scale_icon();
			}
			if(select_lev_y<level_sdv)
			{
				level_sdv-=1;
				ScrollSnapRect._lerp = true;
                ScrollSnapRect._lerpTo = new Vector2(0, Levels_pos+350*level_sdv);
			}
		}
		
		if (Input.GetButtonDown("down"))
		{
			if(select_lev_y+1<d_levels.lev.Count&&select_lev_x<d_levels.lev[select_lev_y+1].n.Count)
			{
				scale_norm();
				select_lev_y++;
				scale_icon();
			}
			// Scrolls one row of 350 once the highlight passes row 4+level_sdv, and back in the up
			// handler.
			if(select_lev_y>4+level_sdv)
			{
				level_sdv+=1;
				print("ddd "+(content.transform.localPosition.y+350*level_sdv));
                ScrollSnapRect._lerp = true;
                ScrollSnapRect._lerpTo = new Vector2(0, Levels_pos+350*level_sdv);
			}

		}
		
        }
	}
}
