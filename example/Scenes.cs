// The game's two scenes, built in code as Unity would load them from the editor's scene files:
// every object, child, tag and public field that the scripts look up or read, each button's
// onClick wired to its screen's handler, and blank placeholders for the art and sounds. The
// tracks are baked from their maps (Data/LevelN.txt) and served by Resources as "Level1"...
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register must run before the first Application.LoadLevel, as Program.Main does. It hands each
/// builder method to Engine under the scene name that LoadLevel is later called with, so "Splash"
/// and "Main" here must match those calls exactly.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Drives the track count everywhere below: the unlock products appended to the store,
	/// game.nbLevels, the achievement IDs and the level loop. Only three color schemes are listed,
	/// so any value above 3 makes schemes[n - 1] throw IndexOutOfRangeException. Each track n also
	/// needs its Data/Leveln.txt file.
	/// </summary>
	public const int Tracks = 3;
	/// <summary>
	/// Order matters. The first seven store products come from here, and the Store screen pairs
	/// StoreProducts[i] with names[i] and captions[i]. Reordering this array without reordering
	/// those two would make a button buy a different product than its caption says.
	/// </summary>
	static readonly string[] StoreProducts = { "lives_25", "lives_75", "lives_150", "lives_300", "unlimited_lives", "remove_ads", "unlimited_lives_remove_ads" };

	public static void Register()
	{
		Engine.RegisterScene("Splash", SplashScene);
		Engine.RegisterScene("Main", MainScene);
	}

	// Building blocks ------------------------------------------------------------------------

	static GameObject Node(string name, Transform parent, bool rect = false)
	{
		// Passing null as the parent leaves the object at the scene root, so Program.PathOf starts
		// its path at this name. rect is true only for the title bar's pause button, heart and
		// lives count.
		GameObject g = new GameObject(name);
		if (rect) g.AddComponent<RectTransform>();
		if (parent != null) g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// Every component made this way gets its own new object named name. This is what Program.Tap
	/// and Program.Screen match against.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Node(name, parent).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text)
	{
		// The label is a Text on its own child object, so Screen prints it as parent path/name.
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>A named button whose onClick calls the handlers, with its caption as a Label child.</summary>
	static Button Button(string name, Transform parent, string caption, params Action[] onClick)
	{
		// Handlers are added in argument order, so the screen's click-sound method passed first
		// plays before its action runs.
		Button button = Add<Button>(name, parent);
		foreach (Action handler in onClick) button.onClick.AddListener(handler);
		// A null caption skips the Label child. PlayButton and Unlock then add their own child
		// named Text instead, and DontShowAgain's Text becomes toggleText.
		if (caption != null) Label("Label", button.transform, caption);
		return button;
	}

	/// <summary>A sound effect source: its own object with an AudioSource and Sfx, so the sound switch mutes it.</summary>
	static AudioSource Sound(string name, Transform parent, float length)
	{
		AudioSource source = Add<AudioSource>(name, parent);
		source.clip = new AudioClip(name, length);
		// Sfx is added after the AudioSource on the same object, so each effect has one source
		// that the sound switch can reach.
		source.gameObject.AddComponent<Sfx>();
		return source;
	}

	static Sprite Art(string name)
	{
		// The sprite carries only its name. The art is identified by name alone.
		return new Sprite { name = name };
	}

	static Image Picture(string name, Transform parent)
	{
		Image image = Add<Image>(name, parent);
		image.sprite = Art(name);
		return image;
	}

	static Transform Stars(string name, Transform parent)
	{
		Transform stars = Node(name, parent).transform;
		// The result has exactly three children, named Star1, Star2 and Star3 in that order.
		for (int i = 1; i <= 3; i++) Picture("Star" + i, stars);
		return stars;
	}

	// Splash -------------------------------------------------------------------------------

	static void SplashScene()
	{
		GameObject splash = Node("SplashScreen", null);
		// The splash root holds the Boot animation, Fading and SplashScreen together. SplashScreen
		// is added after the other two.
		splash.AddComponent<Animation>().AddClip(new AnimationClip("Boot", 1f), "Boot");
		splash.AddComponent<Fading>().fadeOutTexture = new Texture2D();
		SplashScreen screen = splash.AddComponent<SplashScreen>();
		screen.pearTransform = Picture("Rocket", splash.transform).transform;
		GameObject sparkle = Node("Sparkle", splash.transform);
		sparkle.AddComponent<Animation>().AddClip(new AnimationClip("Sparkle", 0.5f), "Sparkle");
		// Sparkle is deactivated before being handed over, so it starts hidden until SplashScreen
		// turns it on.
		sparkle.SetActive(false);
		screen.sparkle = sparkle.transform;
		// PreloadedAssets is an empty root object. It is not a child of the splash screen.
		screen.preloadedAssets = Node("PreloadedAssets", null);
		screen.rocketFrames = new Sprite[] { Art("Rocket1"), Art("Rocket2"), Art("Rocket3"), Art("Rocket4") };
		// An empty array rather than null, so code that loops over the pieces finds nothing to do.
		screen.splashScreenPieces = new GameObject[0];
		// The migration runs from its own root object in the Splash scene, apart from the splash
		// screen.
		Node("PlayerPrefsMigration", null).AddComponent<PlayerPrefsMigration>();
	}

	// Main ---------------------------------------------------------------------------------

	static void MainScene()
	{
		// These instances are shared. The same floor, high and speed materials go to
		// ColorSchemeManager and to every LevelManager, and car also goes to player.mat, so a
		// change to one instance reaches all holders.
		Material floor = new Material("Floor"), high = new Material("High"), car = new Material("Car");
		Material left = new Material("SpeedLeft"), right = new Material("SpeedRight"), up = new Material("SpeedUp"), down = new Material("SpeedDown");
		Material checkered = new Material("Checkered");

		Node("GAv4", null).AddComponent<GoogleAnalyticsV4>();

		GameObject musicObject = Node("MusicManager", null);
		// The music AudioSource is added before MusicManager on the same object. The three track
		// clips are kept in separate fields.
		musicObject.AddComponent<AudioSource>().clip = new AudioClip("Music", 120f);
		MusicManager music = musicObject.AddComponent<MusicManager>();
		music.track1Sound = new AudioClip("Track 1 music", 120f);
		music.track2Sound = new AudioClip("Track 2 music", 120f);
		music.track3Sound = new AudioClip("Track 3 music", 120f);

		Node("SfxManager", null).AddComponent<SfxManager>();

		AdManager ads = Node("AdManager", null).AddComponent<AdManager>();
		// Both ad key fields get fixed literal strings.
		ads.appLovinSdkKey = "applovin-sdk-key";
		ads.unityAdsIdAndroid = "unity-ads-game-id";

		StoreManager store = Node("StoreManager", null).AddComponent<StoreManager>();
		string[] products = StoreProducts;
		// Example: the 7 named products plus Tracks = 3 gives 10 slots. For i = 7, 8 and 9 the
		// name is "unlocklevel_" plus i - 7 + 1, giving unlocklevel_1 to unlocklevel_3.
		store.products = new StoreManager.StoreProduct[products.Length + Tracks];
		for (int i = 0; i < store.products.Length; i++)
		{
			string product = i < products.Length ? products[i] : "unlocklevel_" + (i - products.Length + 1);
			// The same string serves as name, ios_id and android_id.
			store.products[i] = new StoreManager.StoreProduct { name = product, ios_id = product, android_id = product };
		}

		GameObject batch = Node("Batch", null);
		BatchPluginImpl promo = batch.AddComponent<BatchPluginImpl>();
		// Both components sit on the Batch object. The plugin field points at its neighbour, not
		// at a new object.
		promo.BatchPlugin = batch.AddComponent<Batch.BatchPlugin>();
		promo.droidBatchAPIKey = "batch-api-key";

		ColorSchemeManager colors = Node("ColorSchemeManager", null).AddComponent<ColorSchemeManager>();
		colors.floor = floor;
		colors.high = high;
		colors.car = car;
		colors.materialSpeedLeft = left;
		colors.materialSpeedRight = right;
		colors.materialSpeedUp = up;
		colors.materialSpeedDown = down;
		colors.checkeredMaterial = checkered;

		// Levels is an empty root. Nothing in this method stores or fills it.
		Node("Levels", null);

		// The player is made before Game so that its Start, which keeps the car's initial speed,
		// runs before Game's Start resets the speed (Unity leaves that order to the scene).
		GameObject playerObject = Node("Player", null);
		GameObject gameObject = Node("Game", null);
		// Player becomes a child of Game only after both exist, so its path reads Game/Player.
		playerObject.transform.parent = gameObject.transform;
		Game game = gameObject.AddComponent<Game>();
		game.nbLevels = Tracks;
		game.appVersion = 1.0f;
		game.star = Art("Star");
		game.starOpen = Art("StarOpen");
		game.speedBeltMaterial = new Material("SpeedBelt");

		playerObject.tag = "Player";
		BoxCollider body = playerObject.AddComponent<BoxCollider>();
		// Example: a box 0.25 high centred at y = 0.125 spans 0 to 0.25, so the collider's bottom
		// sits on the player's origin.
		body.size = new Vector3(0.5f, 0.25f, 0.6f);
		body.center = new Vector3(0f, 0.125f, 0f);
		MyPlayer player = playerObject.AddComponent<MyPlayer>();
		player.mat = car;
		// The four sounds are children of Player, each with its own Sfx.
		player.xplode = Sound("Explosion", playerObject.transform, 1f);
		player.skid = Sound("Skid", playerObject.transform, 0.3f);
		player.speedSfx = Sound("Speed", playerObject.transform, 1f);
		player.stopCarSound = Sound("Brakes", playerObject.transform, 1f);
		game.player = player;

		// The camera lives under Game and carries the MainCamera tag. Its Camera goes to
		// colors.bgCam, and a BaseClass on the same object goes to player.cam.
		GameObject cameraObject = Node("Main Camera", gameObject.transform);
		cameraObject.tag = "MainCamera";
		colors.bgCam = cameraObject.AddComponent<Camera>();
		player.cam = cameraObject.AddComponent<BaseClass>();
		GameObject particles = Node("Particles", gameObject.transform);
		particles.AddComponent<ParticleSystem>();
		player.particles = particles.AddComponent<BaseClass>();
		// Each hint is a child of Game with a SpriteRenderer and FadeOut. player.fLeft and
		// player.fRight receive the FadeOut components.
		player.fLeft = TapHint("TapLeft", gameObject.transform);
		player.fRight = TapHint("TapRight", gameObject.transform);

		GameObject menus = Node("Menus", null);
		game.MenusTransform = menus.transform;
		MenuBuilder(menus, game);
		// The whole menu tree is built first and then deactivated once at its root, so every
		// screen starts inactive. Until something activates Menus, FindObjectsOfType skips it, and
		// Screen and Tap see none of the menus.
		menus.SetActive(false);

		GameObject migration = Node("LeaderboardsMigration", null);
		migration.AddComponent<LeaderboardsMigration>();
		// The migration object starts inactive and is reachable only through
		// game.leaderboardMigration.
		migration.SetActive(false);
		game.leaderboardMigration = migration;

		// Exactly three schemes, indexed by track number minus one: track 1 uses the first.
		ColorSchemeManager.ColorScheme[] schemes = {
			new ColorSchemeManager.ColorScheme(new Color(0.2f, 0.6f, 0.9f), new Color(0.95f, 0.95f, 0.95f), new Color(0.7f, 0.7f, 0.8f), new Color(1f, 0.3f, 0.2f)),
			new ColorSchemeManager.ColorScheme(new Color(0.9f, 0.5f, 0.2f), new Color(0.98f, 0.9f, 0.8f), new Color(0.8f, 0.6f, 0.5f), new Color(0.2f, 0.4f, 1f)),
			new ColorSchemeManager.ColorScheme(new Color(0.4f, 0.2f, 0.6f), new Color(0.9f, 0.85f, 0.95f), new Color(0.6f, 0.5f, 0.7f), new Color(1f, 0.85f, 0.1f)),
		};
		for (int n = 1; n <= Tracks; n++)
		{
			LevelManager track = Node("Level" + n, null).AddComponent<LevelManager>();
			// Example: for n = 2 this reads Data/Level2.txt under the program's base directory. A
			// missing file makes File.ReadAllText throw, and the Main scene build stops there.
			track.map = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Level" + n + ".txt")));
			track.material = floor;
			track.materialHigh = high;
			track.materialSpeedLeft = left;
			track.materialSpeedRight = right;
			track.materialSpeedUp = up;
			track.materialSpeedDown = down;
			track.checkeredMaterial = checkered;
			track.colors = schemes[n - 1];
			// Runs only after the map, every material and the colors are set above. For n = 2 the
			// path is Assets/Levels/Level2.
			track.GenerateAndSaveMeshes("Assets/Levels/Level" + n);
			// The whole LevelN object is registered under the name "LevelN". These are the tracks
			// served by Resources.
			Engine.RegisterAsset("Level" + n, track.gameObject);
		}
	}

	static FadeOut TapHint(string name, Transform parent)
	{
		GameObject hint = Node(name, parent);
		hint.AddComponent<SpriteRenderer>().sprite = Art(name);
		FadeOut fade = hint.AddComponent<FadeOut>();
		// An empty array, not null, so FadeOut has no extra sprites to fade.
		fade.otherSprites = new BaseClass[0];
		return fade;
	}

	static void MenuBuilder(GameObject menus, Game game)
	{
		MenuManager manager = menus.AddComponent<MenuManager>();
		manager.gameName = "the racing game";
		manager.droidAppId = "com.example.racing";
		manager.droidLeaderboard = "leaderboard";
		manager.droidHashtagsTwitter = string.Empty;
		manager.droidProducts = new string[] { "remove_ads" };
		manager.droidShareTexture = new Texture2D();
		// Always 16 leaderboard IDs, leaderboard_track_1 to leaderboard_track_16, however many
		// tracks there are.
		manager.droidLeaderboardIDs = new string[16];
		for (int i = 0; i < 16; i++) manager.droidLeaderboardIDs[i] = "leaderboard_track_" + (i + 1);
		manager.droidAchievementIDs = new string[Tracks];
		// One achievement ID per track: achievement_unlock_track_1 up to the Tracks value.
		for (int i = 0; i < Tracks; i++) manager.droidAchievementIDs[i] = "achievement_unlock_track_" + (i + 1);
		Transform root = menus.transform;

		// Home
		GameObject homeObject = Node("Home", root);
		HomeScreen home = homeObject.AddComponent<HomeScreen>();
		home.emptyStar = Art("EmptyStar");
		home.fillStar = Art("FillStar");
		home.click = Sound("Click", homeObject.transform, 0.1f);
		// Nesting is Home/HomeContentCanvas/HomeContentPanel, with Panel and PlayPanel below it.
		Transform content = Node("HomeContentPanel", Node("HomeContentCanvas", homeObject.transform).transform).transform;
		content.gameObject.AddComponent<Image>();
		content.gameObject.AddComponent<UIColorFollower>();
		Transform panel = Node("Panel", content).transform;
		home.playPanel = Node("PlayPanel", panel).transform;
		Transform informations = Node("Informations", home.playPanel).transform;
		Text trackText = Label("Text", informations, "TRACK 1");
		trackText.gameObject.AddComponent<Shadow>();
		trackText.gameObject.AddComponent<TextShadowColorFollower>();
		Stars("Stars", informations);
		// With a null caption the PLAY text becomes a child named Text, not Label.
		home.playButton = Button("PlayButton", home.playPanel, null, home.PlaySonud, home.OnPlayPressed).transform;
		Label("Text", home.playButton, "PLAY");
		// The INFO button calls OnUnlockLevelPressed.
		home.informationsButton = Button("InfoButton", home.playPanel, "INFO", home.PlaySonud, home.OnUnlockLevelPressed).transform;
		Button("Left", panel, "PREVIOUS", home.PlaySonud, home.OnPreviousLevelPressed);
		Button("Right", panel, "NEXT", home.PlaySonud, home.OnNextLevelPressed);
		// Program.Tap stops at the first active Button with a given name. Settings, StoreButton,
		// Leaderboard, Replays, MoreGames and HomeButton recur on other screens, so a tap reaches
		// whichever active one FindObjectsOfType returns first.
		Button("Settings", panel, "SETTINGS", home.PlaySonud, home.OnSettingsPressed);
		Button("StoreButton", panel, "STORE", home.PlaySonud, home.OnStorePressed);
		Button("Leaderboard", panel, "LEADERBOARD", home.PlaySonud, home.OnLeaderboardPressed);
		Button("MoreGames", panel, "MORE GAMES", home.PlaySonud, home.OnMoreGamesPressed);
		Button("AboutUs", panel, "ABOUT US", home.PlaySonud, home.OnAboutUsPressed);
		Button("Restore", panel, "RESTORE", home.PlaySonud, home.OnRefreshIAPPressed);
		Button("Replays", panel, "REPLAYS", home.PlaySonud, home.OnEveryplayPressed);

		// Title bar
		GameObject titleObject = Node("TitleBar", root);
		TitleBarScreen title = titleObject.AddComponent<TitleBarScreen>();
		title.click = Sound("Click", titleObject.transform, 0.1f);
		title.pauseImageButton = Art("PauseIcon");
		title.playImageButton = Art("PlayIcon");
		Transform bar = Node("ContentPanel", Node("MainPanel", titleObject.transform).transform).transform;
		title.contentPanel = bar;
		// Built by hand so the button's object has a RectTransform, which Button() cannot give.
		// Its listeners are then added in the same sound-then-action order.
		GameObject pauseObject = Node("PauseButton", bar, true);
		Button pause = pauseObject.AddComponent<Button>();
		pause.onClick.AddListener(title.PlaySound);
		pause.onClick.AddListener(title.OnPausePressed);
		// The image uses the same sprite instance as pauseImageButton.
		Picture("Image", pauseObject.transform).sprite = title.pauseImageButton;
		Label("Label", pauseObject.transform, "PAUSE");
		title.pauseButton = pauseObject.transform;
		Node("Heart", bar, true).AddComponent<Image>();
		title.nbLivesText = Node("NBLives", bar, true).transform;
		// NBLives gets a Text with no initial string. The title screen holds only its transform.
		title.nbLivesText.gameObject.AddComponent<Text>();
		title.scoreText = Label("Score", bar, "0").transform;
		title.timeText = Label("Time", bar, "0:00").transform;
		// These two corners are created in the title bar and later handed to the extra life screen
		// as bottomRight and bottomLeft.
		Transform bottomRight = Node("BottomRight", bar).transform;
		Transform bottomLeft = Node("BottomLeft", bar).transform;

		// Instructions
		GameObject instructionsObject = Node("Instructions", root);
		InstructionScreen instructions = instructionsObject.AddComponent<InstructionScreen>();
		instructions.click = Sound("Click", instructionsObject.transform, 0.1f);
		Label("Title", instructionsObject.transform, "HOW TO PLAY").gameObject.AddComponent<ColorFollower>();
		Label("Text", instructionsObject.transform, "TAP LEFT OR RIGHT TO TURN. PASS THE CHECKPOINTS IN ORDER TWICE, THEN CROSS THE FINISH LINE.");
		Button("Resume", instructionsObject.transform, "GO", instructions.OnResumePressed);
		Button toggle = Button("DontShowAgain", instructionsObject.transform, null, instructions.OnToggleDontShowThisAgainPressed);
		// toggleText is the child of DontShowAgain, since that button was made with no caption.
		instructions.toggleText = Label("Text", toggle.transform, "SHOW THIS AGAIN");
		game.instructionsScreen = instructionsObject;

		// Extra life
		GameObject extraObject = Node("ExtraLifeScreen", root);
		ExtraLifeScreen extra = extraObject.AddComponent<ExtraLifeScreen>();
		extra.click = Sound("Click", extraObject.transform, 0.1f);
		Label("Title", extraObject.transform, "CONTINUE?");
		extra.counterText = Label("Counter", extraObject.transform, "10");
		extra.textNBLifes = Label("Lives", extraObject.transform, "x 0");
		extra.heartBtnImage = Picture("Heart", extraObject.transform);
		// The heart icon transform and the heart button image are the same object.
		extra.heartIconTransform = extra.heartBtnImage.transform;
		extra.img25Lives = Art("Lives25");
		extra.img75Lives = Art("Lives75");
		extra.img150Lives = Art("Lives150");
		extra.img300Lives = Art("Lives300");
		extra.imgUnlimitedLives = Art("UnlimitedLives");
		Button("UseLife", extraObject.transform, "USE A LIFE", extra.OnTapToUseLifePressed);
		Button("EndGame", extraObject.transform, "END GAME", extra.OnTapEndGame);
		extra.watchVideoButton = Button("WatchVideo", extraObject.transform, "WATCH A VIDEO FOR A LIFE", extra.OnWatchVideoPressed).transform;
		extra.alertPopup = Node("NoVideoPopup", extraObject.transform);
		Label("Text", extra.alertPopup.transform, "NO VIDEO AVAILABLE, TRY AGAIN LATER");
		Button("ClosePopup", extra.alertPopup.transform, "OK", extra.OnClosePopupPressed);
		// The popup and its OK button are built and then hidden.
		extra.alertPopup.SetActive(false);
		extra.bottomRight = bottomRight;
		extra.bottomLeft = bottomLeft;
		title.extralifeScreen = extraObject.transform;

		// Respawn
		GameObject respawnObject = Node("RespawnScreen", root);
		RespawnScreen respawn = respawnObject.AddComponent<RespawnScreen>();
		respawn.click = Sound("Click", respawnObject.transform, 0.1f);
		// The countdown sound is 2.8 long, against 0.1 for the clicks.
		respawn.countdownSound = Sound("Countdown", respawnObject.transform, 2.8f);
		respawn.counterText = Label("Counter", respawnObject.transform, "3").transform;
		Button("Go", respawnObject.transform, "TAP TO GO", respawn.OnPlayPressed);

		// Results
		GameObject scoreObject = Node("ScoreMenu", root);
		ScoreScreen score = scoreObject.AddComponent<ScoreScreen>();
		Animation scoreAnimation = scoreObject.AddComponent<Animation>();
		// The score Animation holds both ScoreAnim and SettingAnim.
		scoreAnimation.AddClip(new AnimationClip("ScoreAnim", 1f), "ScoreAnim");
		scoreAnimation.AddClip(new AnimationClip("SettingAnim", 0.3f), "SettingAnim");
		score.click = Sound("Click", scoreObject.transform, 0.1f);
		score.scoreImpact = Sound("ScoreImpact", scoreObject.transform, 0.3f);
		score.slideSound = Sound("Slide", scoreObject.transform, 0.2f);
		score.completeSound = Sound("Complete", scoreObject.transform, 1f);
		score.failSound = Sound("Fail", scoreObject.transform, 1f);
		score.restartButton = Art("RestartIcon");
		score.forwardButton = Art("ForwardIcon");
		score.fbPicture = new Texture2D();
		Transform results = Node("ContentPanel", Node("MainPanel", scoreObject.transform).transform).transform;
		score.contentPanel = results;
		score.levelText = Label("LevelText", results, "TRACK 1").transform;
		// PauseText starts empty, and no field keeps it.
		Label("PauseText", results, string.Empty);
		score.starsPanel = Stars("Stars", results);
		score.beamSphereStar1 = BeamSphere("BeamSphereStar1", results);
		score.beamSphereStar2 = BeamSphere("BeamSphereStar2", results);
		score.beamSphereStar3 = BeamSphere("BeamSphereStar3", results);
		score.scoreText = Label("Score", results, "SCORE: 0").transform;
		score.scoreBest = Label("ScoreBest", results, "BEST: 0").transform;
		score.timeText = Label("Time", results, "TIME: 0:00mins").transform;
		score.timeBest = Label("TimeBest", results, "BEST: 0:00mins").transform;
		score.livesUsed = Node("Lives", results).transform;
		score.livesText = Label("LivesUsed", score.livesUsed, "0").transform;
		score.heartsPanel = Node("HeartsPanel", score.livesUsed).transform;
		// HeartsPanel gets exactly three hearts, Heart1 to Heart3, beside the LivesUsed text.
		for (int i = 1; i <= 3; i++) Picture("Heart" + i, score.heartsPanel);
		Stars("StarsPanel", score.livesUsed);
		score.BonusLivesTransform = Node("BonusLives", results).transform;
		// BonusLivesScreen receives the whole ScoreMenu transform, not its own.
		score.BonusLivesTransform.gameObject.AddComponent<BonusLivesScreen>().screScreentransform = scoreObject.transform;
		Transform scoreButtons = Node("ScoreButtons", results).transform;
		score.resumeButton = Button("Next", scoreButtons, "NEXT", score.PlaySound, score.OnResumePressed).transform;
		// The NEXT button gets an Image child in addition to its Label.
		Picture("Image", score.resumeButton);
		score.restart = Button("Restart", scoreButtons, "RETRY", score.PlaySound, score.OnRestartPressed).transform;
		Button("HomeButton", scoreButtons, "HOME", score.PlaySound, score.OnHomeMenuPressed);
		Button("Settings", scoreButtons, "SETTINGS", score.PlaySound, score.OnSettingsPressed);
		Button("Replays", scoreButtons, "REPLAYS", score.PlaySound, score.OnEveryplayPressed);
		Button("StoreButton", scoreButtons, "STORE", score.PlaySound, score.OnStorePressed);
		Button("Leaderboard", scoreButtons, "LEADERBOARD", score.PlaySound, score.OnLeaderboardPressed);
		Button("Facebook", scoreButtons, "SHARE ON FACEBOOK", score.PlaySound, score.OnFacebookPressed);
		Button("Twitter", scoreButtons, "SHARE ON TWITTER", score.PlaySound, score.OnTwitterPressed);
		title.scoreScreen = scoreObject.transform;

		// Pause
		GameObject pauseMenuObject = Node("PauseMenu", root);
		PauseScreen pauseScreen = pauseMenuObject.AddComponent<PauseScreen>();
		pauseMenuObject.AddComponent<Animation>().AddClip(new AnimationClip("SettingAnim", 0.3f), "SettingAnim");
		pauseMenuObject.AddComponent<Animator>();
		// The pause menu carries Animation, Animator and PauseMenu together. btnPause is the title
		// bar's pause object, so both screens refer to one button.
		PauseMenu pauseMenu = pauseMenuObject.AddComponent<PauseMenu>();
		pauseMenu.btnPause = pauseObject;
		manager.pauseMenu = pauseMenu;
		pauseScreen.click = Sound("Click", pauseMenuObject.transform, 0.1f);
		// Shares the title bar's pause sprite instance.
		pauseScreen.pauseImageButton = title.pauseImageButton;
		Transform pausePanel = Node("ContentPanel", Node("MainPanel", pauseMenuObject.transform).transform).transform;
		Label("Title", pausePanel, "PAUSED");
		Label("LevelText", pausePanel, "TRACK 1");
		pauseScreen.resumeButton = Button("Continue", pausePanel, "RESUME", pauseScreen.PlaySound, pauseScreen.OnResumePressed).transform;
		Button("HomeButton", pausePanel, "HOME", pauseScreen.PlaySound, pauseScreen.OnHomeMenuPressed);
		Button("Settings", pausePanel, "SETTINGS", pauseScreen.PlaySound, pauseScreen.OnSettingsPressed);
		Button("StoreButton", pausePanel, "STORE", pauseScreen.PlaySound, pauseScreen.OnStorePressed);
		Button("Leaderboard", pausePanel, "LEADERBOARD", pauseScreen.PlaySound, pauseScreen.OnLeaderboardPressed);
		Button("MoreGames", pausePanel, "MORE GAMES", pauseScreen.PlaySound, pauseScreen.OnMoreGamesPressed);

		// Store
		GameObject storeObject = Node("Store", root);
		// The Store tag is set on the screen's root object.
		storeObject.tag = "Store";
		StoreScreen storeScreen = storeObject.AddComponent<StoreScreen>();
		storeScreen.click = Sound("Click", storeObject.transform, 0.1f);
		Transform storePanel = Add<Image>("MainPanel", storeObject.transform).transform;
		Label("Title", storePanel, "STORE");
		string[] names = { "Lives25", "Lives75", "Lives150", "Lives300", "UnlimitedLives", "RemoveAds", "UnlimitedLivesRemoveAds" };
		// Parallel to names and to the first seven StoreProducts, seven entries each. All three
		// arrays must keep the same order.
		string[] captions = { "25 LIVES", "75 LIVES", "150 LIVES", "300 LIVES", "UNLIMITED LIVES", "REMOVE ADS", "UNLIMITED LIVES + REMOVE ADS" };
		Transform[] lines = new Transform[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// A copy is made per iteration because the lambda would otherwise capture the shared
			// loop variable i. After the loop i is 7, and StoreProducts[7] would throw. With the
			// copy, the Lives75 button (i = 1) buys lives_75.
			string product = StoreProducts[i];
			lines[i] = Button(names[i], storePanel, captions[i], storeScreen.PlaySonud, () => storeScreen.PurchaseProduct(product)).transform;
			// An empty Text is a second child of each product button, after its Label.
			Label("Text", lines[i], string.Empty);
		}
		// lines[0] to lines[6] map to buttonLine1 to buttonLine7 in the order of names.
		storeScreen.buttonLine1 = lines[0];
		storeScreen.buttonLine2 = lines[1];
		storeScreen.buttonLine3 = lines[2];
		storeScreen.buttonLine4 = lines[3];
		storeScreen.buttonLine5 = lines[4];
		storeScreen.buttonLine6 = lines[5];
		storeScreen.buttonLine7 = lines[6];
		// exitButton holds the Button component itself, not its transform.
		storeScreen.exitButton = Button("Exit", storePanel, "BACK", storeScreen.PlaySonud, storeScreen.OnExitPressed);

		// Settings
		GameObject settingsObject = Node("Settings", root);
		SettingsScreen settings = settingsObject.AddComponent<SettingsScreen>();
		settingsObject.AddComponent<Animation>().AddClip(new AnimationClip("SettingsIn", 0.3f), "SettingsIn");
		settings.click = Sound("Click", settingsObject.transform, 0.1f);
		settings.musicOn = Art("MusicOn");
		settings.musicOff = Art("MusicOff");
		settings.soundOn = Art("SoundOn");
		settings.soundOff = Art("SoundOff");
		Label("Title", settingsObject.transform, "SETTINGS");
		settings.musicButton = Button("Music", settingsObject.transform, "MUSIC", settings.PlaySonud, settings.OnMusicPressed).transform;
		// The music and sound buttons each get an Image child, beside their Label.
		Picture("Image", settings.musicButton);
		settings.soundButton = Button("Sound", settingsObject.transform, "SOUND", settings.PlaySonud, settings.OnSoundPressed).transform;
		Picture("Image", settings.soundButton);
		settings.restoreIAPButton = Button("RestorePurchases", settingsObject.transform, "RESTORE PURCHASES", settings.PlaySonud, settings.OnRestoreIAPPressed).transform;
		Button("Close", settingsObject.transform, "CLOSE", settings.PlaySonud, settings.OnSettingsPressed);
		settings.waitScreenTransform = Node("WaitScreen", settingsObject.transform).transform;
		Label("Text", settings.waitScreenTransform, "PLEASE WAIT...");
		// The wait screen and its text are built and then hidden.
		settings.waitScreenTransform.gameObject.SetActive(false);
		settings.HomeScreenTransform = homeObject.transform;

		// About us
		GameObject aboutObject = Node("AboutUS", root);
		AboutUSScreen about = aboutObject.AddComponent<AboutUSScreen>();
		about.click = Sound("Click", aboutObject.transform, 0.1f);
		about.versionTransform = Label("Version", aboutObject.transform, "version").transform;
		Button("OurGames", aboutObject.transform, "OUR GAMES", about.PlaySonud, about.OnOurGamesPressed);
		Button("Newsletter", aboutObject.transform, "NEWSLETTER", about.PlaySonud, about.OnNewsletterPressed);
		Button("Facebook", aboutObject.transform, "FACEBOOK", about.PlaySonud, about.OnFacebookPressed);
		Button("Twitter", aboutObject.transform, "TWITTER", about.PlaySonud, about.OnTwitterPressed);
		Button("Pinterest", aboutObject.transform, "PINTEREST", about.PlaySonud, about.OnPinterestPressed);
		Button("Website", aboutObject.transform, "OUR WEBSITE", about.PlaySonud, about.OnOurWebsitePressed);
		Button("Support", aboutObject.transform, "SUPPORT", about.PlaySonud, about.OnSupportPressed);
		Button("Rate", aboutObject.transform, "RATE US", about.PlaySonud, about.OnRatePressed);
		Button("Replays", aboutObject.transform, "REPLAYS", about.PlaySonud, about.OnReplaysPressed);
		Button("Back", aboutObject.transform, "BACK", about.PlaySonud, about.OnBackPressed);

		// Unlock a track
		GameObject unlockObject = Node("UnlockLevel", root);
		UnlockLevelScreen unlock = unlockObject.AddComponent<UnlockLevelScreen>();
		unlock.click = Sound("Click", unlockObject.transform, 0.1f);
		Label("Title", unlockObject.transform, "THIS TRACK IS LOCKED");
		// Built with no caption, so UNLOCK becomes a child named Text, not Label.
		unlock.unlockButtonTransform = Button("Unlock", unlockObject.transform, null, unlock.PlaySonud, unlock.PurchaseUnlockLevel).transform;
		Label("Text", unlock.unlockButtonTransform, "UNLOCK");
		unlock.exitButton = Button("Cancel", unlockObject.transform, "BACK", unlock.PlaySonud, unlock.OnExitPressed);
		// Both Settings and UnlockLevel hold the same Home transform.
		unlock.HomeScreenTransform = homeObject.transform;
	}

	static Transform BeamSphere(string name, Transform parent)
	{
		// The result is a ParticleSystem object with three more ParticleSystem children: Stars,
		// Stretch and Glow.
		Transform sphere = Add<ParticleSystem>(name, parent).transform;
		Add<ParticleSystem>("Stars", sphere);
		Add<ParticleSystem>("Stretch", sphere);
		Add<ParticleSystem>("Glow", sphere);
		return sphere;
	}
}
