// The host's builder of the "menu" scene and its prefabs: the objects the scripts look up, with the
// components and inspector fields they read. "menu-community" is the same menu with
// SelectLevelCommunity as its level list in place of SelectLevel.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds both main menus from one method; the flag picks the level-list component and what it
	/// is wired to.
	/// </summary>
	public static class MenuScene
	{
		public static void Register()
		{
			Host.RegisterScene("menu", () => Build(false));
			Host.RegisterScene("menu-community", () => Build(true));
			// These resource paths are the ones scripts and Build load by name; Register must run
			// before a menu is built.
			Host.RegisterPrefab("Sprites/LevelSelect", LevelSelect);
			Host.RegisterPrefab("Sprites/LevelStr", () => Make.Ui("LevelStr", null));
			Host.RegisterPrefab("Sprites/CanvasLoading", CanvasLoading);
			Host.RegisterPrefab("Sprites/bullet", () => FonSprite("bullet"));
			Host.RegisterPrefab("Sprites/tohk", () => FonSprite("tohk"));
		}

		static void Build(bool communityList)
		{
			Camera camera = Make.Add<Camera>("Main Camera", null);
			camera.tag = "MainCamera";
			// The camera stands at z -10.
			camera.transform.position = new Vector3(0, 0, -10);
			Transform canvas = Make.Ui("Canvas", null).transform;
			canvas.gameObject.AddComponent<Canvas>();

			// The list comes before SelectMenu, so the Submit that opens the list is not read by the list too.
			GameObject menu = Make.Obj("Menu", null, typeof(AudioSource), typeof(StartGame), communityList ? typeof(SelectLevelCommunity) : typeof(SelectLevel));
			SelectMenu sm = menu.AddComponent<SelectMenu>();
			sel_scene sel = menu.AddComponent<sel_scene>();
			Make.Popup(menu, canvas);

			sm.MainScene = Make.Ui("MainScene", canvas);
			sm.MainScene.AddComponent<Animator>();
			sm.MainMenu = Make.Ui("MainMenu", sm.MainScene.transform);
			Transform main = sm.MainMenu.transform;
			// Only Play and Options get listeners here; Community, Editor and Exit are left
			// without one.
			sm.MainButtons = new[] { Make.Button("Play", main, () => sel.LoadScene("game")), Make.Button("Community", main),
				Make.Button("Editor", main), Make.Button("Options", main, sm.Options), Make.Button("Exit", main) };
			foreach (Button b in sm.MainButtons) b.gameObject.AddComponent<shake>();
			// The Log button calls Logout.
			sm.Log = Make.Button("Log", sm.MainScene.transform, sm.Logout).gameObject;
			sm.LoginMenu = Make.Ui("LoginMenu", sm.MainScene.transform);
			sm.LoginButton = Make.Button("LoginButton", sm.LoginMenu.transform, sm.Login_show).gameObject;
			sm.CreateAccount = Make.Button("CreateAccount", sm.LoginMenu.transform, sm.Register_show).gameObject;
			sm.Welcome = Make.Text("Welcome", sm.LoginMenu.transform).gameObject;
			// Welcome, Login and Register all start hidden.
			sm.Welcome.SetActive(false);
			sm.Login = Make.Ui("Login", canvas);
			sm.Login.SetActive(false);
			sm.Register = Make.Ui("Register", canvas);
			sm.Register.SetActive(false);
			// The fields array is ordered LoginName, LoginPassword, RegisterName,
			// RegisterPassword.
			menu.AddComponent<login>().fields = new[] { Field("LoginName", sm.Login), Field("LoginPassword", sm.Login),
				Field("RegisterName", sm.Register), Field("RegisterPassword", sm.Register) };
			foreach (GameObject panel in new[] { sm.Login, sm.Register })
			{
				// Each loop pass captures its own panel, so LoginClose hides only Login and
				// RegisterClose hides only Register. Both Send buttons call the same login.Send.
				Make.Button(panel.name + "Close", panel.transform, () => { panel.SetActive(false); sm.Delete_blur(); });
				Make.Button(panel.name + "Send", panel.transform, menu.GetComponent<login>().Send);
			}

			sm.SelectEditor = Make.Ui("SelectEditor", canvas);
			sm.SelectEditor.AddComponent<Animator>();
			// Back and Create get no listeners here.
			sm.SelectEditorButtons = new[] { Make.Button("Back", sm.SelectEditor.transform), Make.Button("Create", sm.SelectEditor.transform) };
			GameObject content = Make.Ui("content", sm.SelectEditor.transform);
			GameObject levs = Make.Ui("Levels", content.transform);
			// The ScrollRect scrolls the Levels object, and ScrollSnapRect is added on the same
			// object after it.
			content.AddComponent<ScrollRect>().content = (RectTransform)levs.transform;
			content.AddComponent<ScrollSnapRect>();
			sm.SelectEditor.SetActive(false);
			// The community list is given only the Levels object; the plain list also gets the
			// scroll object and a fade image.
			if (communityList)
			{
				menu.GetComponent<SelectLevelCommunity>().content = levs;
			}
			else
			{
				SelectLevel list = menu.GetComponent<SelectLevel>();
				list.content = content;
				list.levs = levs;
				list.Loading = Make.Image("Fade", canvas);
				// Starts fully transparent; the image is the canvas's last child, drawn over the
				// menus.
				list.Loading.color = Color.clear;
			}

			sm.character = Make.Obj("character", null, typeof(Animator), typeof(RapidBlurEffect));
			sm.character.GetComponent<RapidBlurEffect>().enabled = false;
			sm.hel = Make.Obj("hel", null);
			sm.fonniz = Make.Obj("fonniz", null);
			sm.Pol = Make.Obj("Pol", null);
			// A new AudioClip object whose only setting is its name.
			sm.clickSFX = new AudioClip { name = "click" };

			addFonMenu fon = Make.Add<addFonMenu>("Background", null);
			// The same paths Register gives FonSprite for bullet and tohk.
			fon.bullet = Resources.Load<GameObject>("Sprites/bullet");
			fon.tohk = Resources.Load<GameObject>("Sprites/tohk");
			fon.canvas = Make.Obj("BackgroundCanvas", null, typeof(Canvas));
		}

		static InputField Field(string name, GameObject panel)
		{
			return Make.Ui(name, panel.transform).AddComponent<InputField>();
		}

		/// <summary>A level list's cell: the button with its frame and preview Images and its name and author Texts.</summary>
		static GameObject LevelSelect()
		{
			// Children in order: Frame, Preview, Name, User. The cell itself has a Button but no
			// Image.
			GameObject cell = Make.Ui("LevelSelect", null);
			cell.AddComponent<Button>();
			cell.AddComponent<shake>();
			Make.Image("Frame", cell.transform);
			Make.Image("Preview", cell.transform);
			Make.Text("Name", cell.transform);
			Make.Text("User", cell.transform);
			return cell;
		}

		static GameObject CanvasLoading()
		{
			GameObject loading = Make.Ui("CanvasLoading", null);
			loading.AddComponent<Canvas>();
			loading.AddComponent<CanvasGroup>();
			// global:: reaches the CanvasLoading type, which the method of the same name would
			// otherwise hide.
			loading.AddComponent<global::CanvasLoading>();
			Make.Image("Fon", loading.transform).color = Color.black;
			Make.Text("Text", loading.transform, "Loading...");
			return loading;
		}

		/// <summary>A background sprite of addFonMenu: a blank placeholder picture on a body without gravity.</summary>
		static GameObject FonSprite(string name)
		{
			GameObject g = Make.Obj(name, null, typeof(SpriteRenderer), typeof(Rigidbody2D));
			// A new 32x32 texture as a full-size sprite with its pivot at the centre.
			g.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(32, 32), new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f));
			// Gravity scale 0 keeps the sprite from falling.
			g.GetComponent<Rigidbody2D>().gravityScale = 0f;
			return g;
		}
	}
}
