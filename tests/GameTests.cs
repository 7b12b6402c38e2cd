/*
 * Runs the game's menu and main scenes under a scripted engine and checks scene loading, sound
 * settings, sign-in and achievements, spawning, rock throwing, scoring, buffs, pause, game over,
 * the review prompt and movement routes. xUnit builds a new instance per fact, so the constructor
 * resets prefs, the random seed and the social records before each one. Play, GameOver and
 * NextRound advance engine time by fixed amounts so every fact starts from a known point in a
 * round. NextRound expects the round to have just ended. Output captures console text so facts can
 * assert on logged messages.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The engine stand-in is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	// Where a swipe from (0, 0) to (0, 400) comes down through an animal's box.
	static readonly Vector3 Hit = new Vector3(0, 0, -5);

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		// A fixed seed makes random scores, spawn picks and routes repeat from run to run, which
		// the ranged assertions below rely on.
		UnityEngine.Random.InitState(7);
		// Clearing sign-in and the recorded scores and progress lets Unlocked and the leaderboard
		// checks start empty in every fact.
		Social.localUser.authenticated = false;
		Social.scores.Clear();
		Social.progress.Clear();
		Scenes.Register();
	}

	/// <summary>
	/// Both points lie at z 0. A swipe of zero length, from (0, 0) to (0, 0), serves as a tap.
	/// </summary>
	static void Swipe(float x1, float y1, float x2, float y2) => Engine.Swipe(new Vector3(x1, y1, 0), new Vector3(x2, y2, 0));

	// The main scene, past the tutorial's tap and the fade.
	static GameManager Play()
	{
		Engine.Open("main");
		Swipe(0, 0, 0, 0);
		Engine.Run(2.1f);
		// The singleton is read only after Open, so it refers to the manager of the scene that was
		// just loaded.
		return GameManager.instance;
	}

	static void GameOver(GameManager game)
	{
		// Losing every remaining life ends the round whatever the count. The restart button shows
		// by 1.1 s after this, as the game-over fact checks at 0.5 s and then 0.6 s later.
		game.player.LoseLife(game.player.lives);
		Engine.Run(1.1f);
	}

	/// <summary>
	/// Restart only opens the interstitial. The new round starts once the ad is closed, and then
	/// the tutorial tap and the fade run as in Play.
	/// </summary>
	static void NextRound(GameManager game)
	{
		game.Restart();
		Engine.Step();
		game.ads.interstitial.Close();
		Swipe(0, 0, 0, 0);
		Engine.Run(2.1f);
	}

	/// <summary>
	/// Returns everything written to the console while the action ran, then puts the previous
	/// writer back.
	/// </summary>
	static string Output(Action action)
	{
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		action();
		Console.SetOut(console);
		return output.ToString();
	}

	// As SpawnManager spawns it.
	static GameObject Spawn(GameManager game, string name, Vector3 at)
	{
		// First throws if no entry's prefab carries that name.
		GameObject prefab = game.spawnManager.animals.First(a => a.animalType.name == name).animalType;
		GameObject animal = UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
		// Parenting under animalHolder lets Animals count it alongside spawned animals.
		animal.transform.SetParent(game.animalHolder);
		return animal;
	}

	static GameObject Still(GameObject animal)
	{
		// A still animal stays at Hit, so a straight swipe's rock meets it.
		animal.GetComponent<AnimalMovement>().moving = false;
		return animal;
	}

	/// <summary>
	/// Counts only direct children of the holder.
	/// </summary>
	static Transform[] Animals(GameManager game) => game.animalHolder.Cast<Transform>().ToArray();

	/// <summary>
	/// Looks under both the pooler and rockHolder and keeps only active objects, so inactive pooled
	/// rocks are left out.
	/// </summary>
	static GameObject[] ActiveRocks(GameManager game) =>
		ObjectPooler.instance.transform.Cast<Transform>().Concat(game.rockHolder.Cast<Transform>()).Select(t => t.gameObject).Where(r => r.activeSelf).ToArray();

	/// <summary>
	/// True once any progress has been recorded under the id.
	/// </summary>
	static bool Unlocked(string id) => Social.progress.ContainsKey(id);

	[Fact]
	public void MenuStartsTheMainSceneAfterTheFade()
	{
		Engine.Open("menu");
		GameObject.Find("Menu").SendMessage("StartMainGame");
		// The scene switch falls between 0.9 s and 1.1 s after the call.
		Engine.Run(0.9f);
		Assert.Equal("menu", Engine.scene);
		Engine.Run(0.2f);
		Assert.Equal("main", Engine.scene);
		// The tutorial panel waits for a tap, so the round has not started.
		Engine.Run(3);
		Assert.True(GameManager.instance.tutorialManager.tutorialPanel.activeSelf);
		Assert.False(GameManager.instance.playing);
	}

	[Fact]
	public void SoundSettingsAreStoredAndReadBack()
	{
		Engine.Open("menu");
		var audio = GameObject.Find("Audio").GetComponent<AudioManager>();
		Assert.True(audio.backgroundMusic.isPlaying);
		// Passing false still leaves both channels muted, as the reload below shows.
		audio.gameObject.SendMessage("SetMusicMute", false);
		audio.gameObject.SendMessage("SetSFXMute", false);
		audio.PlayClickSFX();
		Assert.False(audio.backgroundMusic.isPlaying);
		Assert.False(audio.clickSFX.isPlaying);

		// Reopening reads the stored mute settings back; prefs were cleared only once, in the
		// constructor.
		Engine.Open("menu");
		audio = GameObject.Find("Audio").GetComponent<AudioManager>();
		Assert.True(audio.musicMute && audio.sfxMute);
		Assert.False(audio.backgroundMusic.isPlaying);
	}

	[Fact]
	public void AllGirlsAchievementNeedsEveryGirl()
	{
		Engine.Open("menu");
		// Clicking in the order 1, 3, 2 shows that order does not matter.
		GameObject.Find("Girl1").SendMessage("OnMouseDown");
		GameObject.Find("Girl3").SendMessage("OnMouseDown");
		GameObject.Find("Girl2").SendMessage("OnMouseDown");
		// Not signed in: nothing is reported.
		Assert.False(Unlocked("ACHIEVEMENT_ID_ALL_GIRLS_CLICKED"));

		Engine.Open("menu");
		// Showing achievements signs in first, so clicks from here on are reported.
		GameObject.Find("Menu").SendMessage("ShowAchievements");
		GameObject.Find("Girl1").SendMessage("OnMouseDown");
		GameObject.Find("Girl3").SendMessage("OnMouseDown");
		Assert.False(Unlocked("ACHIEVEMENT_ID_ALL_GIRLS_CLICKED"));
		GameObject.Find("Girl2").SendMessage("OnMouseDown");
		Assert.True(Unlocked("ACHIEVEMENT_ID_ALL_GIRLS_CLICKED"));
	}

	[Fact]
	public void LeaderboardAndAchievementButtonsSignInAndShow()
	{
		Engine.Open("menu");
		GameObject menu = GameObject.Find("Menu");
		Assert.Contains("Leaderboards:", Output(() => menu.SendMessage("ShowLeaderboards")));
		Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
		// Signing out again makes the second button sign in on its own.
		Social.localUser.authenticated = false;
		Assert.Contains("Achievements:", Output(() => menu.SendMessage("ShowAchievements")));
		Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
	}

	[Fact]
	public void AnimalsSpawnMoveAndOneAtTheEndCostsALife()
	{
		GameManager game = Play();
		// After 0.5 s exactly one animal exists, and over the next second it moves more than 2
		// units toward smaller z.
		Engine.Run(0.5f);
		Transform first = Animals(game).Single();
		float z = first.position.z;
		Engine.Run(1);
		Assert.True(first.position.z < z - 2);

		// At z -7 the cow is near the end of the field. Within 1.5 s it is gone and lives drop
		// from 3 to 2.
		GameObject cow = Spawn(game, "Cow", new Vector3(0, 0, -7));
		Engine.Run(1.5f);
		Assert.Equal(2, game.player.lives);
		Assert.True(cow == null);
	}

	[Fact]
	public void SwipeThrowsAPooledRockUntilThePoolIsUsedUp()
	{
		GameManager game = Play();
		// A swipe up and to the right gives the rock positive x and z velocity.
		Swipe(0, 0, 50, 400);
		Rigidbody rock = ActiveRocks(game).Single().GetComponent<Rigidbody>();
		Assert.True(rock.velocity.x > 0 && rock.velocity.z > 0);
		Assert.Equal(1, game.player.rockInventory.rocksThrown);

		// Eleven throws in all leave ten active rocks, while every throw is counted.
		for (int i = 0; i < 10; i++) Swipe(0, 0, 0, 400);
		Assert.Equal(10, ActiveRocks(game).Length);
		Assert.Equal(11, game.player.rockInventory.rocksThrown);
	}

	[Fact]
	public void RockKillsAnimalsOnceAndItsSecondHitDoublesTheScore()
	{
		GameManager game = Play();
		GameObject[] cows = { Still(Spawn(game, "Cow", Hit)), Still(Spawn(game, "Cow", Hit)) };
		// A long death time keeps both bodies in place through the 2 s run, so the later swipe
		// passes through dead cows.
		foreach (GameObject cow in cows) cow.GetComponent<AnimalTrigger>().deathTime = 5;
		Swipe(0, 0, 0, 400);
		Engine.Run(2);
		// 8 to 11 for the first cow, twice that for the second.
		Assert.InRange(game.score, 24, 33);
		Assert.Equal(2, game.player.animalsKilled);
		// Both achievement counters are stored as 2 even though no one is signed in.
		Assert.Equal(2, PlayerPrefs.GetFloat("MOMENT_OF_SILENCE"));
		Assert.Equal(2, PlayerPrefs.GetFloat("COW_TIPPER"));

		int score = game.score;
		// A rock through dead animals adds neither score nor kills.
		Swipe(0, 0, 0, 400);
		Engine.Run(2);
		Assert.Equal(score, game.score);
		Assert.Equal(2, game.player.animalsKilled);
	}

	[Fact]
	public void KillsUpToTheThresholdGiveASplitRockBuffForItsTime()
	{
		GameManager game = Play();
		// Few animals come, so the round outlasts the buff.
		game.spawnManager.intervals = new[] { new SpawnInterval { minInterval = 100, maxInterval = 100 } };
		// Four kills leave no buff, and the fifth starts one, so the threshold here is five kills.
		for (int i = 0; i < 4; i++) Still(Spawn(game, "Cow", Hit));
		Swipe(0, 0, 0, 400);
		Engine.Run(2);
		Assert.True(game.buffManager.activeBuff == null);
		Still(Spawn(game, "Cow", Hit));
		Swipe(0, 0, 0, 400);
		Engine.Run(2);
		Assert.True(game.buffManager.activeBuff != null);
		// Just after it starts, the buff's slider sits between 90 and 100.
		Assert.InRange(game.buffManager.pointSlider.value, 90, 100);

		int rocks = ActiveRocks(game).Length;
		// While the buff lasts, one swipe activates three rocks.
		Swipe(0, 0, 0, 400);
		Assert.Equal(rocks + 3, ActiveRocks(game).Length);
		// After 10 s the buff has ended and all earlier rocks are inactive, so a swipe shows a
		// single rock.
		Engine.Run(10);
		Assert.True(game.buffManager.activeBuff == null);
		Swipe(0, 0, 0, 400);
		Assert.Single(ActiveRocks(game));
	}

	[Fact]
	public void PauseHoldsAnimalsAndSpawner()
	{
		GameManager game = Play();
		Engine.Run(0.5f);
		GameObject.Find("GameManager").SendMessage("TogglePause");
		Transform animal = Animals(game).Single();
		Vector3 at = animal.position;
		float time = game.spawnManager.timePlayed;
		// While paused for 5 s, the animal keeps its z, its animator speed is 0, timePlayed is
		// frozen and nothing spawns.
		Engine.Run(5);
		Assert.Equal(at.z, animal.position.z);
		Assert.Equal(0, animal.GetComponent<Animator>().speed);
		Assert.Equal(time, game.spawnManager.timePlayed);
		Assert.Single(Animals(game));

		GameObject.Find("GameManager").SendMessage("TogglePause");
		Engine.Run(5);
		Assert.NotEqual(at.z, animal.position.z);
		Assert.True(Animals(game).Length > 1);
	}

	[Fact]
	public void GameOverPostsScoresAndRestartShowsTheAdThenANewRound()
	{
		// A stored high score of 5 lets the score of 7 below beat it.
		PlayerPrefs.SetInt(ScoreManager.PLAYER_HIGHSCORE, 5);
		GameManager game = Play();
		game.AddScore(7);
		game.player.LoseLife(3);
		Engine.Run(0.5f);
		Assert.False(game.playing);
		Assert.Equal(7, Social.scores["LEADERBOARD_ID_MAIN"]);
		Assert.Equal(7, ScoreManager.GetHighScore());
		Assert.False(game.uiManager.restartButton.activeSelf);
		Engine.Run(0.6f);
		Assert.True(game.uiManager.restartButton.activeSelf);

		// Restart shows the interstitial, which logs "shows", and lives stay 0 while it is open.
		Assert.Contains("shows", Output(() => { GameObject.Find("GameManager").SendMessage("Restart"); Engine.Step(); }));
		Engine.Run(1);
		Assert.Equal(0, game.player.lives);
		// Closing the ad starts the next round: background, three lives and the tutorial panel.
		game.ads.interstitial.Close();
		Engine.Step();
		Assert.True(GameObject.Find("Background2") != null);
		Assert.Equal(3, game.player.lives);
		Assert.True(game.tutorialManager.tutorialPanel.activeSelf);

		Swipe(0, 0, 0, 0);
		Engine.Run(2.1f);
		game.AddScore(3);
		GameOver(game);
		// A lower score is still posted to the leaderboard, but the stored high score stays 7.
		Assert.Equal(3, Social.scores["LEADERBOARD_ID_MAIN"]);
		Assert.Equal(7, ScoreManager.GetHighScore());
	}

	[Fact]
	public void SeventhGameOverAsksForAReviewUntilReviewed()
	{
		GameManager game = Play();
		GameObject panel = GameObject.Find("ReviewPopup").GetComponent<ReviewPopup>().popup;
		// Six game-overs pass with no prompt; the seventh opens it.
		for (int i = 1; i < 7; i++)
		{
			GameOver(game);
			Assert.False(panel.activeSelf);
			NextRound(game);
		}
		GameOver(game);
		Assert.True(panel.activeSelf);
		// Review logs OpenURL and hides the panel, and seven further game-overs never show it
		// again.
		Assert.Contains("OpenURL", Output(() => GameObject.Find("ReviewPopup").SendMessage("Review")));
		Assert.False(panel.activeSelf);

		for (int i = 0; i < 7; i++)
		{
			NextRound(game);
			GameOver(game);
			Assert.False(panel.activeSelf);
		}
	}

	[Fact]
	public void SoundHolderPlaysADeathClipAtAVariedPitch()
	{
		Engine.Open("main");
		// One step lets scene objects set up before they are looked up.
		Engine.Step();
		GameObject sounds = GameObject.Find("Sounds");
		sounds.SendMessage("PlayDeathSound");
		AudioSource source = sounds.GetComponent<AudioSource>();
		Assert.True(source.isPlaying);
		Assert.Contains(source.clip, sounds.GetComponent<SoundHolder>().deathSounds);
		// The pitch stays within 0.05 of 1.
		Assert.InRange(source.pitch, 0.95f, 1.05f);
	}

	[Fact]
	public void ScoreRules()
	{
		Engine.Open("main");
		GameManager game = GameManager.instance;
		// While the game is not playing, the score is 0 whatever the inputs.
		Assert.Equal(0, ScoreManager.CalculateScore(10, 30, 3));
		game.playing = true;
		// A second argument of 20 adds 10 to the 8 to 11 base, where 19.9 adds nothing.
		Assert.InRange(ScoreManager.CalculateScore(10, 19.9f, 1), 8, 11);
		Assert.InRange(ScoreManager.CalculateScore(10, 20, 1), 18, 21);
		// A multiplier of 0 scores like 1.
		Assert.InRange(ScoreManager.CalculateScore(10, 0, 0), 8, 11);
		// The time bonus, 5 for 100 s, is added after the multiplier.
		game.spawnManager.timePlayed = 100;
		// At 100 s, removing the bonus of 5 leaves base times 3: 8 × 3 = 24 up to 11 × 3 = 33,
		// always a multiple of 3.
		int multiplied = ScoreManager.CalculateScore(10, 0, 3) - 5;
		Assert.InRange(multiplied, 24, 33);
		Assert.Equal(0, multiplied % 3);
	}

	[Fact]
	public void AchievementProgressAddsUpAcrossManagers()
	{
		Social.localUser.authenticated = true;
		Engine.Open("main");
		// 6 plus 0 is stored as 6, and an unknown key only logs "does not exist".
		GameManager.instance.achievementManager.AddToAchievementProgress("RECKLESS_ENDANGERMENT", 6);
		GameManager.instance.achievementManager.AddToAchievementProgress("RECKLESS_ENDANGERMENT", 0);
		Assert.Contains("does not exist", Output(() => GameManager.instance.achievementManager.AddToAchievementProgress("NO_SUCH_KEY", 1)));
		Assert.Equal(6, PlayerPrefs.GetFloat("RECKLESS_ENDANGERMENT"));
		Assert.False(Unlocked("ACHIEVEMENT_ID_RECKLESS_ENDANGERMENT"));

		// A freshly loaded scene adds 4 to the stored 6, making 10, which unlocks the achievement.
		Engine.Open("main");
		GameManager.instance.achievementManager.AddToAchievementProgress("RECKLESS_ENDANGERMENT", 4);
		Assert.Equal(10, PlayerPrefs.GetFloat("RECKLESS_ENDANGERMENT"));
		Assert.True(Unlocked("ACHIEVEMENT_ID_RECKLESS_ENDANGERMENT"));
	}

	[Fact]
	public void SpawnerPicksByWeightAndFollowsTheIntervals()
	{
		Engine.Open("main");
		GameManager game = GameManager.instance;
		// Weights of 0 exclude the first and third animals. The remaining two, Rhino and Bird, are
		// picked at about 3 to 1.
		int[] weights = { 0, 3, 0, 1 };
		for (int i = 0; i < 4; i++) game.spawnManager.animals[i].weight = weights[i];
		// One spawn per second until 2.5 s, then one every 0.5 s.
		game.spawnManager.intervals = new[] {
			new SpawnInterval { startTime = 0, endTime = 2.5f, minInterval = 1, maxInterval = 1 },
			new SpawnInterval { startTime = 2.5f, endTime = 4, minInterval = 0.5f, maxInterval = 0.5f },
		};
		game.playing = true;
		Engine.Run(3.25f);
		Assert.Equal(4, Animals(game).Length);
		// Past the last interval, the last one holds.
		Engine.Run(2);
		Assert.Equal(8, Animals(game).Length);
		var names = Animals(game).Select(a => a.gameObject.name).ToList();
		Assert.Equal(8, names.Count(n => n == "Rhino(Clone)" || n == "Bird(Clone)"));
		Assert.True(names.Count(n => n == "Rhino(Clone)") > names.Count(n => n == "Bird(Clone)"));
	}

	[Fact]
	public void WalkStutterZigZagAndFlyRoutes()
	{
		Engine.Open("main");
		GameManager game = GameManager.instance;
		AnimalMovement cow = Spawn(game, "Cow", new Vector3(5, 0, 30)).GetComponent<AnimalMovement>();
		AnimalMovement rhino = Spawn(game, "Rhino", new Vector3(0, 0, 30)).GetComponent<AnimalMovement>();
		AnimalMovement fox = Spawn(game, "Fox", new Vector3(-5, 0, 30)).GetComponent<AnimalMovement>();
		AnimalMovement bird = Spawn(game, "Bird", new Vector3(0, 0, 30)).GetComponent<AnimalMovement>();
		// One step lets each animal pick its waypoints.
		Engine.Step();
		// A point is inside when its x and z lie within half the region's size of its centre.
		bool In(string region, Vector3 point)
		{
			Region r = GameObject.Find(region).GetComponent<Region>();
			return Math.Abs(point.x - r.transform.position.x) <= r.size.x / 2 && Math.Abs(point.z - r.transform.position.z) <= r.size.z / 2;
		}
		// The cow heads straight for the target, the fox zigzags from the top half to the bottom
		// half to the target, and the bird flies at height 3.
		Assert.True(In("TargetRegion", cow.waypoints.Single()));
		Assert.True(In("TophalfRegion", fox.waypoints[0]) && In("BottomhalfRegion", fox.waypoints[1]) && In("TargetRegion", fox.waypoints[2]));
		Assert.Equal(3, bird.transform.position.y);

		float cowDistance = (cow.waypoints[0] - cow.transform.position).magnitude;
		int rhinoStill = 0;
		// Over 300 steps the rhino stands still on 40 to 200 of them, yet ends below z 20.
		for (int i = 0; i < 300; i++)
		{
			Vector3 at = rhino.transform.position;
			Engine.Step();
			if ((rhino.transform.position - at).magnitude == 0) rhinoStill++;
		}
		// The cow closes 14 to 21 units on its waypoint, and the fox has passed at least its first
		// waypoint.
		Assert.InRange(cowDistance - (cow.waypoints[0] - cow.transform.position).magnitude, 14, 21);
		Assert.InRange(rhinoStill, 40, 200);
		Assert.True(rhino.transform.position.z < 20);
		Assert.True(fox.waypointProgress >= 1);
		Assert.Equal(3, bird.transform.position.y);
	}
}
