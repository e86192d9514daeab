/*
 * Prepares local storage at launch and loads the settings into static state. SettingsClass is kept
 * as JSON in the settings file. On first run, defaults are written, the bundled level track17 and
 * its JPG preview are copied into levels, and a welcome popup is sent. The r field is a migration
 * stage: 0 copies track17 again, 1 LZMA-compresses plain level files, and each step raises r.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

public class SettingsClass {
	public int help_editor;
	/// <summary>
	/// Default camera zoom, copied to GB.CameraZoom on load.
	/// </summary>
	public float camera=-20f;
	public int r;
	public string login;
	public string password;
}

public class StartGame : MonoBehaviour {







	public static SettingsClass SettingsJSON = new SettingsClass ();






	void Awake(){
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start () {


	Directory.CreateDirectory(Application.persistentDataPath+"/levels");

	if(!File.Exists(Application.persistentDataPath+"/settings")){
	string json = JsonUtility.ToJson(SettingsJSON); 
	File.WriteAllText(Application.persistentDataPath+"/settings", json);
	byte[] a = (Resources.Load<TextAsset>("Levels/track17").bytes);
	File.WriteAllBytes(Application.persistentDataPath+"/levels/track17", a);
	Texture2D av = (Resources.Load<Texture2D>("Levels/track17"));
	File.WriteAllBytes(Application.persistentDataPath+"/levels/track17.jpg", av.EncodeToJPG());

	SendMessage("show_popup",new object[]{"Welcome to alpha Draw Rider 2! For you to be able to share your levels please create account",string.Empty,"okay",string.Empty});
	}
	if(File.Exists(Application.persistentDataPath+"/settings")){
	string Data = File.ReadAllText(Application.persistentDataPath+"/settings");
	JsonUtility.FromJsonOverwrite(Data,SettingsJSON);

	GB.Login=SettingsJSON.login;
	GB.password=SettingsJSON.password;
	GB.CameraZoom=SettingsJSON.camera;



	if(string.IsNullOrEmpty(GB.Login)){
	}else{
	SendMessage("LoginStart");
	}


	// On a fresh install both stages run in one Start: the file just written has r 0, so track17
	// is copied again and r 1 is saved, then stage 1 runs.
	if(SettingsJSON.r==0){
	SettingsJSON.r=1;
    string json = JsonUtility.ToJson(SettingsJSON); 
    File.WriteAllText(Application.persistentDataPath+"/settings", json);
	byte[] a = (Resources.Load<TextAsset>("Levels/track17").bytes);
	File.WriteAllBytes(Application.persistentDataPath+"/levels/track17", a);
	Texture2D av = (Resources.Load<Texture2D>("Levels/track17"));
	File.WriteAllBytes(Application.persistentDataPath+"/levels/track17.jpg", av.EncodeToJPG());
	}
	if(SettingsJSON.r==1){
	// The value 2 is held in memory here and reaches the file when SaveSetting next writes the
	// settings.
	SettingsJSON.r=2;
	    foreach (string filef in Directory.GetFiles(Application.persistentDataPath+"/levels")) {
	    string fileName = Path.GetFileName(filef);
	    // Names with a dot, such as track17.jpg, are skipped; of the rest, only files whose text
	    // contains cam_pos are rewritten compressed.
	    if(!fileName.Contains(".")){

	    string f3 = File.ReadAllText(Application.persistentDataPath+"/levels/"+Path.GetFileName(filef));
		if(f3.Contains("cam_pos")){

		byte[] data2 = Encoding.UTF8.GetBytes(f3);
        byte[] newdata=LZMAtools.CompressByteArrayToLZMAByteArray(data2);
        File.WriteAllBytes(Application.persistentDataPath+"/levels/"+Path.GetFileName(filef), newdata);

		}


		}
	    }
   
	}
	
	}

	}

	void SaveSetting(){
	if(File.Exists(Application.persistentDataPath+"/settings")){
	SettingsJSON.login=GB.Login;
	SettingsJSON.password=GB.password;



    string json = JsonUtility.ToJson(SettingsJSON); 
    File.WriteAllText(Application.persistentDataPath+"/settings", json);

    }
	}

    void Update () {
	}
}
