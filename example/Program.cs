// The start: does the engine's part. Builds the menu and main scenes as their scene files would,
// runs frames and takes typed commands, one a line (see the README).
using System;
using System.Globalization;
using System.Linq;
using Exploder;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		Engine.scenes["menu"] = MenuScene;
		Engine.scenes["main"] = MainScene;
	}

	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var obj = new GameObject(name);
		obj.transform.SetParent(parent);
		obj.SetActive(active);
		return obj;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

	// A prefab is an inactive template.
	static GameObject Prefab(string name) => Make(name, null, false);

	static AudioClip[] Clips(int count) => Enumerable.Range(1, count).Select(i => new AudioClip { name = "clip" + i }).ToArray();

	static AudioEvent Sound(float minPitch, float maxPitch)
	{
		var sound = ScriptableObject.CreateInstance<AudioEvent>();
		sound.clips = Clips(2);
		sound.volume = new RangedFloat { minValue = 0.8f, maxValue = 1 };
		sound.pitch = new RangedFloat { minValue = minPitch, maxValue = maxPitch };
		return sound;
	}

	static AudioManager Audio(GameObject obj)
	{
		var audio = obj.AddComponent<AudioManager>();
		audio.backgroundMusic = obj.AddComponent<AudioSource>();
		audio.clickSFX = obj.AddComponent<AudioSource>();
		audio.loseSound = obj.AddComponent<AudioSource>();
		return audio;
	}

	static Region Region(string name, float z, float width, float depth)
	{
		var region = Add<Region>(name);
		region.transform.position = new Vector3(0, 0, z);
		region.size = new Vector3(width, 0, depth);
		return region;
	}

	public static void MenuScene()
	{
		var menu = Add<MenuManager>("Menu");
		menu.fadeAnimator = Add<Animator>("Fade", menu.transform);
		menu.fadeAnimator.gameObject.SetActive(false);
		menu.audioManager = Audio(new GameObject("Audio"));
		menu.girls = new GirlIdle[3];
		for (int i = 0; i < 3; i++)
		{
			menu.girls[i] = Add<GirlIdle>("Girl" + (i + 1));
			menu.girls[i].gameObject.AddComponent<Animator>();
			menu.girls[i].menu = menu;
		}
	}

	public static void MainScene()
	{
		var obj = new GameObject("GameManager");
		var game = obj.AddComponent<GameManager>();
		var ui = obj.AddComponent<UIManager>();
		var spawner = obj.AddComponent<SpawnManager>();
		var achievements = obj.AddComponent<AchievementManager>();
		Audio(obj);
		var buffs = obj.AddComponent<BuffManager>();
		game.tutorialManager = obj.AddComponent<TutorialManager>();
		game.ads = obj.AddComponent<Ads>();
		game.backgroundControl = obj.AddComponent<BackgroundControl>();
		game.initialLives = 3;

		// The field runs along z: animals spawn far off and walk toward the player at z = -12.
		game.spawnRegion = Region("SpawnRegion", 30, 16, 4);
		game.targetRegion = Region("TargetRegion", -16, 16, 2);
		game.endRegion = Region("EndRegion", -10, 0, 0);
		game.endRegion.gameObject.AddComponent<Collider>().size = new Vector3(100, 40, 1);
		Region("TophalfRegion", 18, 16, 6);
		Region("BottomhalfRegion", 6, 16, 6);

		game.player = Add<Player>("Player");
		game.player.transform.position = new Vector3(0, 1, -12);
		var inventory = game.player.rockInventory = game.player.gameObject.AddComponent<RockInventory>();
		inventory.strength = 1;
		game.rockHolder = new GameObject("RockHolder").transform;
		game.animalHolder = new GameObject("AnimalHolder").transform;
		game.buffHolder = new GameObject("BuffHolder").transform;

		var rock = Prefab("Rock");
		rock.tag = "Projectile";
		rock.AddComponent<Rigidbody>();
		rock.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		rock.AddComponent<GenericRock>().lifeTime = 3;
		rock.AddComponent<ComboCounter>();
		var pooler = Add<ObjectPooler>("ObjectPooler");
		pooler.objectsToPool = new[] { rock };
		pooler.amountToPool = 10;
		var normal = ScriptableObject.CreateInstance<NormalRockBehavior>();
		normal.rockPrefab = rock;
		inventory.rockBehavior = normal;

		Add<ExplosionManager>("ExplosionManager").gameObject.AddComponent<ExploderObject>();
		var sounds = Add<SoundHolder>("Sounds");
		sounds.gameObject.AddComponent<AudioSource>();
		sounds.deathSounds = Clips(3);

		var explosion = Prefab("Explosion");
		explosion.AddComponent<ParticleSystem>();
		var death = Sound(0.9f, 1.1f);
		AnimalSpawnType Animal<T>(string name, AnimalTrigger.Animal type, int baseScore, int weight, float speed) where T : AnimalMovement, new()
		{
			var animal = Prefab(name);
			animal.tag = "Animal";
			animal.AddComponent<Collider>().size = new Vector3(2, 2, 2);
			animal.AddComponent<CharacterController>();
			animal.AddComponent<Animator>();
			var trigger = animal.AddComponent<AnimalTrigger>();
			trigger.type = type;
			trigger.baseScore = baseScore;
			trigger.deathTime = 0.5f;
			trigger.ExplosionPrefabEffect = explosion;
			trigger.deathEventSound = death;
			trigger.MeshRenderChild = Make("Mesh", animal.transform);
			Add<AudioSource>("Sound", animal.transform);
			var movement = animal.AddComponent<T>();
			movement.moving = true;
			movement.speed = speed;
			movement.variance = 0.5f;
			return new AnimalSpawnType { animalType = animal, weight = weight };
		}
		spawner.animals = new[] {
			Animal<WalkMovement>("Cow", AnimalTrigger.Animal.COW, 10, 4, 3),
			Animal<StutterMovement>("Rhino", AnimalTrigger.Animal.RHINO, 15, 2, 4),
			Animal<ZipZagMovement>("Fox", AnimalTrigger.Animal.FOX, 20, 2, 4),
			Animal<FlyMovement>("Bird", AnimalTrigger.Animal.BIRD, 25, 1, 5),
		};
		var stutter = spawner.animals[1].animalType.GetComponent<StutterMovement>();
		stutter.stutterFrequency = 2;
		stutter.stutterVariance = 0.5f;
		stutter.stutterTime = 1;
		spawner.animals[3].animalType.GetComponent<FlyMovement>().flyHeight = 3;
		spawner.intervals = new[] {
			new SpawnInterval { startTime = 0, endTime = 30, minInterval = 2, maxInterval = 4 },
			new SpawnInterval { startTime = 30, endTime = 90, minInterval = 1, maxInterval = 2.5f },
			new SpawnInterval { startTime = 90, endTime = 1000, minInterval = 0.5f, maxInterval = 1.5f },
		};

		var buff = Prefab("SplitRockBuff").AddComponent<Buff>();
		buff.buffTimeLength = 10;
		buff.buffIcon = new Sprite { name = "split" };
		buff.rockBehavior = ScriptableObject.CreateInstance<SplitRockBehavior>();
		buff.rockBehavior.rockPrefab = rock;
		buffs.buffs = new[] { buff.gameObject };
		buffs.pointsRequiredToPowerup = 5;
		buffs.pointSlider = Add<Slider>("BuffSlider");
		buffs.sliderForeground = Add<Image>("SliderForeground", buffs.pointSlider.transform);
		buffs.sliderBackground = Add<Image>("SliderBackground", buffs.pointSlider.transform);
		buffs.defaultSprite = new Sprite { name = "default" };
		buffs.source = buffs.pointSlider.gameObject.AddComponent<AudioSource>();
		buffs.buffAudioEvent = Sound(1, 1);
		buffs.anim = buffs.pointSlider.gameObject.AddComponent<Animator>();

		Achievement Goal(string key, float target) => new Achievement { KEY = key, title = key, playServicesID = "ACHIEVEMENT_ID_" + key, targetProgress = target };
		achievements.achievements = new[] {
			Goal("MOMENT_OF_SILENCE", 100), Goal("COW_TIPPER", 25), Goal("RECKLESS_ENDANGERMENT", 10),
			Goal("LOSER", 1), Goal("VETERAN_ROCK_HURLER", 10), Goal("LEGEND", 100),
		};

		ui.scoreText = Add<Text>("ScoreText");
		game.scoreText = ui.scoreText.gameObject.AddComponent<ScrollingScoreText>();
		game.scoreText.scrollSpeed = 50;
		ui.fadeAnimator = Add<Animator>("Fade");
		ui.restartButton = Make("RestartButton", null, false);
		ui.scorePopupPrefab = Prefab("ScorePopup");
		ui.scorePopupPrefab.AddComponent<Text>();
		game.tutorialManager.tutorialPanel = Make("TutorialPanel", null, false);
		game.backgroundControl.backgrounds = new[] { Make("Background1"), Make("Background2", null, false), Make("Background3", null, false) };
		var review = Add<ReviewPopup>("ReviewPopup");
		review.popup = Make("ReviewPanel", review.transform, false);
		review.storeURL = "market://details?id=game";
	}
}

static class Program
{
	static void Main(string[] args)
	{
		// An optional seed makes the random rolls repeat from run to run.
		if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
		Scenes.Register();
		Engine.Open("menu");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try
			{
				Run(w);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
			Console.WriteLine(Status());
		}
		// Saved as the engine does on quit.
		PlayerPrefs.Save();
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "wait":
				Engine.Run(F(w[1]));
				break;
			case "swipe":
			case "tap":
				bool tap = w[0] == "tap";
				Engine.Swipe(tap ? Vector3.zero : new Vector3(F(w[1]), F(w[2]), 0), tap ? Vector3.zero : new Vector3(F(w[3]), F(w[4]), 0));
				break;
			case "send":
				GameObject target = GameObject.Find(w[1]) ?? throw new Exception("no active object " + w[1]);
				object value = null;
				if (w.Length > 3)
					value = bool.TryParse(w[3], out bool b) ? b : float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : w[3];
				target.SendMessage(w[2], value);
				Engine.Step();
				break;
			case "close-ad":
				GameManager.instance.ads.interstitial.Close();
				Engine.Step();
				break;
			default:
				throw new Exception("unknown command " + w[0]);
		}
	}

	static string Status()
	{
		GameManager game = GameManager.instance;
		if (game == null) return "[" + Engine.scene + "]";
		Player player = game.player;
		var animals = game.animalHolder.Cast<Transform>().Where(t => !t.GetComponent<AnimalTrigger>().dead)
			.Select(t => string.Format(CultureInfo.InvariantCulture, " {0}({1:0.0},{2:0.0})", t.gameObject.name, t.position.x, t.position.z));
		string state = game.paused ? " paused" : "";
		if (game.tutorialManager.tutorialPanel.activeSelf) state += " tutorial:tap";
		if (game.uiManager.restartButton.activeSelf) state += " game-over:restart";
		else if (game.isRestarting) state += " ad:close-ad";
		return string.Format("[main] score {0} high {1} lives {2} thrown {3} kills {4} animals:{5}{6}", game.score, ScoreManager.GetHighScore(),
			player.lives, player.rockInventory.rocksThrown, player.animalsKilled, string.Concat(animals), state);
	}
}
