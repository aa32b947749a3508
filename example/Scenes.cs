// The host's part: builds the scenes in code, as the engine would load them from its scene files.
// Art is blank: the sprites are named placeholders.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Fills Application.levels, which Load looks up by name, so this has to run before the first
	/// Load; registering a name again replaces its builder.
	/// </summary>
	public static void Register()
	{
		Application.levels["Menu"] = BuildMenu;
		Application.levels["Game"] = BuildGame;
		Application.levels["Thankyou"] = BuildThankyou;
		Application.levels["Sample"] = BuildSample;
	}

	/// <summary>
	/// The position is set after the parent, so x, y and z are relative to it. English at (200, 0,
	/// -100) under ChooseLanguage ends at that same world point, since ChooseLanguage sits at the
	/// origin.
	/// </summary>
	public static GameObject Make(string name, GameObject parent, float x, float y, float z)
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent == null ? null : parent.transform;
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	public static Camera MainCamera(float height)
	{
		// The MainCamera tag is what Camera.main searches for; height is the camera's y, and it
		// looks straight down from there.
		GameObject made = Make("Main Camera", null, 0, height, 0);
		made.tag = "MainCamera";
		return made.AddComponent<Camera>();
	}

	public static Camera TouchCamera(float height)
	{
		Camera camera = MainCamera(height);
		// The TouchCameraOld is given the camera on its own object as its touchCamera.
		camera.gameObject.AddComponent<TouchCameraOld>().touchCamera = camera;
		return camera;
	}

	public static GameObject Block(string name, GameObject parent, float x, float z, Vector3 size)
	{
		// Blocks always lie at y 0 and are placed by x and z only; the box size is in world units,
		// centred on the object.
		GameObject made = Make(name, parent, x, 0, z);
		made.AddComponent<BoxCollider>().size = size;
		return made;
	}

	public static TouchMessage Button(string name, GameObject parent, float x, float z, GameObject target, string methodName, object param)
	{
		// Each button is a 100 by 10 by 100 box, so a downward touch ray within 50 units of its x
		// and z hits it. With a null methodName no CallMethod entry is added; Start relies on
		// loadLevelName instead.
		TouchMessage button = Block(name, parent, x, z, new Vector3(100, 10, 100)).AddComponent<TouchMessage>();
		if (methodName != null)
		{
			button.callMethodList.Add(new TouchMessage.CallMethod(target, methodName, param));
		}
		return button;
	}

	static void AddSave()
	{
		Make("Save", null, 0, 0, 0).AddComponent<Save>();
	}

	// The AnalyticsEvent, where there is one, names the scene as its screen.
	static CGoogleAnalytics AddAnalytics(string screenName)
	{
		GameObject made = Make("GoogleAnalytics", null, 0, 0, 0);
		CGoogleAnalytics analytics = made.AddComponent<CGoogleAnalytics>();
		analytics.profileId = "UA-00000000-1";
		analytics.appname = "TiltMaze";
		if (screenName != null)
		{
			made.AddComponent<AnalyticsEvent>().contentDescription = screenName;
		}
		return analytics;
	}

	// Menu buttons stand in a column at x 0, the language chooser's at x 200; touch them at those screen points.
	static void BuildMenu()
	{
		TouchCamera(100);
		AddSave();
		AddAnalytics("Menu");
		GameObject menu = Make("Menu", null, 0, 0, 0);
		GameObject chooseLanguage = Make("ChooseLanguage", menu, 0, 0, 0);
		// ChooseLanguage starts inactive, so its two buttons are out of every raycast until it is
		// activated: Physics only counts colliders on objects active in the hierarchy.
		chooseLanguage.SetActive(false);
		menu.AddComponent<Menu>().chooseLanguage = chooseLanguage;
		// SetLanguage gets 0 for Japanese and 1 for English as its param.
		Button("Japanese", chooseLanguage, 200, 0, menu, "SetLanguage", 0);
		Button("English", chooseLanguage, 200, -100, menu, "SetLanguage", 1);
		Button("Start", menu, 0, 0, menu, null, null).loadLevelName = "Game";
		Button("Blog", menu, 0, -100, menu, "OpenBlog", null);
		Button("Stroll", menu, 0, -200, menu, "OpenStroll", null);
		Button("BOL", menu, 0, -300, menu, "OpenBOL", null);
		Button("Exit", menu, 0, -400, menu, "Exit", null);
	}

	static void BuildGame()
	{
		// The camera stands at height 1000, so touch rays start above every block.
		MainCamera(1000);
		AddSave();
		AddAnalytics("Game");
		GameObject made = Make("Game", null, 0, 0, 0);
		Game game = made.AddComponent<Game>();
		// Instantiate adds "(Clone)" to the names of copies of these objects, which is how the
		// tests tell placed pieces from these originals.
		game.groundOriginal = Block("Ground", made, 0, 0, new Vector3(100, 10, 100));
		game.wallOriginal = Block("Wall", made, 0, 0, new Vector3(100, 100, 100));
		game.holeOriginal = Make("Hole", made, 0, 0, 0);
		game.holeOriginal.AddComponent<SphereCollider>().radius = 30;
		game.goalOriginal = Block("Goal", made, 0, 0, new Vector3(100, 100, 100));
		game.startLogo = Make("StartLogo", made, 0, 500, 0);
		game.startLogoText = Make("Text", game.startLogo, 0, 0, 0).AddComponent<TextMesh>();
		// The shadow text sits one unit below the text, both under StartLogo at y 500.
		game.startLogoShadow = Make("Shadow", game.startLogo, 0, -1, 0).AddComponent<TextMesh>();
		game.clearLogo = Make("ClearLogo", made, 0, 500, 0);
		AddPlayer();
	}

	static void BuildThankyou()
	{
		MainCamera(1000);
		// Thankyou has no analytics and no Game, only the player on one ground block at the
		// origin.
		AddSave();
		AddPlayer();
		Block("Ground", null, 0, 0, new Vector3(100, 10, 100));
	}

	static void BuildSample()
	{
		// There is no screen name, so no AnalyticsEvent is added; Sample is handed the tracker
		// directly.
		CGoogleAnalytics analytics = AddAnalytics(null);
		Make("Sample", null, 0, 0, 0).AddComponent<Sample>().ga = analytics;
	}

	static void AddPlayer()
	{
		GameObject made = Make("Player", null, 0, 0, 0);
		// Layer 2 keeps the player out of Physics raycasts and CheckSphere, so touch rays and
		// sphere checks pass through the ball.
		made.layer = 2;
		made.AddComponent<Rigidbody>();
		// Physics.Step reads the radius of the SphereCollider on each rigidbody's own object, so
		// the two go together.
		made.AddComponent<SphereCollider>().radius = 40;
		Player player = made.AddComponent<Player>();
		player.sphere = Make("Sphere", made, 0, 0, 0);
		player.sprite = Make("Sprite", made, 0, 0, 0).AddComponent<SpriteRenderer>();
		player.sprite.transform.localScale = new Vector3(100, 100, 1);
		// These sprites carry only names, which "show" prints and the tests compare.
		player.startSprite = new Sprite { name = "Start" };
		player.fallSprite = new Sprite { name = "Fall" };
		player.clearSprite = new Sprite { name = "Clear" };
		player.punipuniLayer = Make("Punipuni", made, 0, 0, 0);
		player.touchParticle = Make("TouchParticle", made, 0, 0, 0).AddComponent<ParticleSystem>();
	}
}
