/*
 * Drives the game end to end by passing text commands one at a time to Program.Run, then checks
 * the status string it returns along with game objects and saved preferences. xUnit builds a new
 * instance for each test, so the constructor clears PlayerPrefs before every test. The helpers
 * store the car, level and tutorial count as prefs, load the level, wait out the countdown and
 * look up the GamePlay instance. PlayToEnd reads the TrollyManagement tables to send the hook or
 * park command each stop needs. The tests cover the countdown, the tutorial, cargo and trolly
 * runs, failing by crash, drop, flip, water or timeout, buying more life or time, pause, the back
 * key and navigation after a level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {

	public GameTests(){
	PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Each command runs in order and only the last status is returned, so a test asserts on the
	/// state after the whole sequence; with no commands the result is null.
	/// </summary>
	static string Run(params string[] commands){
	string status = null;
	foreach(string command in commands)
	status = Program.Run(command);
	return status;
	}

	/// <summary>
	/// Setting UIcheck to 6 keeps tutorial panel 10 from showing, and 4 seconds passes the
	/// countdown, which the countdown test shows is over by 3.5 seconds.
	/// </summary>
	static string LoadLevel(int car, int level){
	return Run("pref car " + car, "pref CurrentLevel " + level, "pref UIcheck 6", "load", "wait 4");
	}

	static GamePlay Game(){
	return (GamePlay)GameObject.FindObjectOfType(typeof(GamePlay));
	}

	/// <summary>
	/// currentlevel is 1-based, hence the -1. Each odd path index is one stop: mode 1 sends hook,
	/// anything else sends park, and a park follows either way. A path of length 5 visits i = 1 and
	/// 3, so it takes two rounds.
	/// </summary>
	static string PlayToEnd(){
	GamePlay game = Game();
	TrollyManagement trollyData = game.GetComponent<TrollyManagement>();
	string status = null;
	for(int i = 1; i < trollyData.levelPath[game.currentlevel-1].Length; i += 2)
	status = Run(trollyData.levelModeMix[game.currentlevel-1][i] == 1 ? "hook" : "park", "park");
	return status;
	}

	[Fact]
	public void StartsLevelWithCountdown(){
	// After 1.5 seconds the countdown shows its first sprite, after 2.5 seconds its second, and
	// after 3.5 seconds play begins with Players[1] placed at child 8 of _EnemyPosition.
	Run("pref car 2", "pref CurrentLevel 4", "pref Coin 30", "pref UIcheck 6", "load", "wait 1.5");
	GamePlay game = Game();
	Image countdown = game.UI[6].GetComponent<Image>();
	Assert.Same(game.StartSprite[0], countdown.overrideSprite);
	Assert.StartsWith("panels 6 |", Run("wait 1"));
	Assert.Same(game.StartSprite[1], countdown.overrideSprite);
	Assert.Equal("panels 5 9 | Life : 3 | LEVEL : 4 / P : 2 | 30 | Target 0 / 0 | Time : 118 | ", Run("wait 1"));
	Assert.Equal(game._EnemyPosition.transform.GetChild(8).position, game.Players[1].transform.position);
	Assert.True(GameObject.Find("Area(Clone)"));
	}

	[Fact]
	public void TutorialOnFirstLevelUntilSeenSixTimes(){
	// Without UIcheck, panel 10 and tut[1] appear. With Controller 1, tut[0] appears instead, and
	// once UIcheck is 6 neither appears.
	Assert.StartsWith("panels 5 9 10 |", Run("pref car 1", "pref CurrentLevel 1", "load", "wait 4"));
	Assert.True(Game().tut[1].activeSelf && !Game().tut[0].activeSelf);
	Assert.StartsWith("panels 5 9 |", Run("click hideTutorial"));
	Assert.Equal(1, PlayerPrefs.GetInt("UIcheck"));
	Assert.StartsWith("panels 5 9 10 |", Run("pref Controller 1", "click Retry", "wait 4"));
	Assert.True(Game().tut[0].activeSelf && !Game().tut[1].activeSelf);
	Assert.StartsWith("panels 5 9 |", Run("click startGame"));
	Assert.StartsWith("panels 5 9 |", Run("pref UIcheck 6", "click Retry", "wait 4"));
	}

	[Fact]
	public void CargoRun(){
	LoadLevel(1, 6);
	TrollyManagement trollyData = Game().GetComponent<TrollyManagement>();
	// The first park picks up the load under Players[0] and sets Target 2 / 4. The second park
	// pays 100 coins, removes the load, clears the target and spawns a hook, and P counts down
	// with each delivery.
	Assert.Contains("LEVEL : 6 / P : 3 | 0 | Target 2 / 4 |", Run("park"));
	GameObject load = trollyData.objContainer;
	Assert.Same(Game().Players[0].transform, load.transform.parent);
	Assert.Contains("LEVEL : 6 / P : 2 | 100 | Target 0 / 0 |", Run("park"));
	Assert.False(load);
	Assert.True(GameObject.Find("hook"));
	Assert.Contains("LEVEL : 6 / P : 1 | 200 |", Run("hook", "park"));
	}

	[Fact]
	public void LoadFallingBelowTargetFailsLevel(){
	LoadLevel(1, 1);
	Run("park");
	// Each drop lowers the second Target figure. A third drop would take it below the first
	// figure, so panel 1 shows.
	Assert.StartsWith("panels 5 9 | Life : 3 | LEVEL : 1 / P : 1 | 0 | Target 1 / 2 |", Run("drop"));
	Assert.StartsWith("panels 5 9 | Life : 3 | LEVEL : 1 / P : 1 | 0 | Target 1 / 1 |", Run("drop"));
	Assert.StartsWith("panels 1 |", Run("drop"));
	}

	[Fact]
	public void TrollyRun(){
	// Hooking links Players[0]'s joint to the trolly's Rigidbody, the parent of objContainer.
	// Parking pays 100 coins and relinks the joint to joint[0].
	LoadLevel(1, 7);
	GamePlay game = Game();
	Assert.Contains("LEVEL : 7 / P : 3 | 0 | Target 2 / 4 |", Run("hook"));
	GameObject trolly = game.GetComponent<TrollyManagement>().objContainer.transform.parent.gameObject;
	CharacterJoint joint = game.Players[0].GetComponent<CharacterJoint>();
	Assert.Same(trolly.GetComponent<Rigidbody>(), joint.connectedBody);
	Assert.Contains("LEVEL : 7 / P : 2 | 100 | Target 0 / 0 |", Run("park"));
	Assert.Same(game.joint[0].GetComponent<Rigidbody>(), joint.connectedBody);
	Assert.True(game.joint[0].activeSelf && GameObject.Find("Area(Clone)"));
	}

	[Fact]
	public void LevelCompleteShowsScoreAndUnlocksNextLevelOnce(){
	// Completing the level shows panel 0, and the status switches to Time : 5 and back to Score
	// every 2 seconds. Car1Level rises to 1 and stays there when the same level is completed
	// again.
	LoadLevel(1, 1);
	string status = Run("park", "park");
	Assert.StartsWith("panels 0 |", status);
	Assert.EndsWith("| Score : " + PlayerPrefs.GetInt("TotalScore"), status);
	Assert.EndsWith("| Time : 5", Run("wait 2"));
	Assert.EndsWith("| Score : " + PlayerPrefs.GetInt("TotalScore"), Run("wait 2"));
	Assert.Equal(1, PlayerPrefs.GetInt("Car1Level"));
	Run("click Retry", "wait 4", "park", "park");
	Assert.Equal(1, PlayerPrefs.GetInt("Car1Level"));
	}

	[Fact]
	public void EveryLevelCanBePlayedToItsEnd(){
	// Prefs persist across the loop, so each car's unlocked level climbs once per level 1 to 19;
	// level 20 ends on panel 2 instead.
	for(int car = 1; car <= 3; car++)
	for(int level = 1; level <= 20; level++){
	LoadLevel(car, level);
	Assert.StartsWith(level == 20 ? "panels 2 |" : "panels 0 |", PlayToEnd());
	}
	Assert.Equal(19, PlayerPrefs.GetInt("Car1Level"));
	Assert.Equal(19, PlayerPrefs.GetInt("Car2Level"));
	Assert.Equal(19, PlayerPrefs.GetInt("Car3Level"));
	}

	[Fact]
	public void CrashCostsLifeAndMoreLifeCostsCoins(){
	// Three lives: a third crash fails the level. With 100 coins panel 11 offers a life, which
	// sets Coin to 0 and resumes with Life 1.
	LoadLevel(1, 1);
	Image collisionSprite = GameObject.Find("CollisionSprite").GetComponent<Image>();
	Assert.Contains("| Life : 2 |", Run("hit"));
	Assert.True(collisionSprite.enabled && GameObject.Find("explosion_asteroid(Clone)"));
	Run("wait 2");
	Assert.False(collisionSprite.enabled || GameObject.Find("explosion_asteroid(Clone)"));
	Assert.StartsWith("panels 1 |", Run("hit", "hit", "wait 2"));
	Run("pref Coin 100", "click Retry", "wait 4");
	Assert.StartsWith("panels 11 |", Run("hit", "hit", "hit", "wait 2"));
	Assert.StartsWith("panels 5 9 | Life : 1 | LEVEL : 1 / P : 2 | 0 |", Run("click getMoreLife"));
	Assert.StartsWith("panels 5 9 |", Run("esc", "esc"));
	Assert.StartsWith("panels 1 |", Run("hit", "wait 2"));
	Run("pref Coin 100", "click Retry", "wait 4");
	Assert.StartsWith("panels 1 |", Run("hit", "hit", "hit", "wait 2", "click cancelMoreLife"));
	}

	[Fact]
	public void RollingOverOrWaterFailsLevel(){
	LoadLevel(1, 1);
	// Flipping or landing in water fails the level at once.
	Assert.StartsWith("panels 1 |", Run("flip"));
	LoadLevel(1, 1);
	Assert.StartsWith("panels 1 |", Run("water"));
	}

	[Fact]
	public void TimeRunsOutAndMoreTimeCostsCoins(){
	// Coins are set before loading, so panel 12 offers more time. Buying it spends the 100 coins
	// and leaves about 20 seconds, and with no coins left, the next timeout shows panel 4.
	Run("pref Coin 100");
	LoadLevel(1, 1);
	Assert.StartsWith("panels 12 |", Run("wait 112"));
	Assert.StartsWith("panels 5 9 | Life : 3 | LEVEL : 1 / P : 2 | 0 |", Run("click getMoreTime"));
	Assert.InRange(timer.timeLeft, 19f, 20f);
	Assert.StartsWith("panels 5 9 |", Run("esc", "esc"));
	Assert.StartsWith("panels 4 |", Run("wait 21"));
	Run("pref Coin 100", "click Retry", "wait 4");
	Assert.StartsWith("panels 4 |", Run("wait 112", "click cancelMoreTime"));
	}

	[Fact]
	public void PauseStopsTime(){
	LoadLevel(1, 1);
	// While paused, the status stays the same after 5 seconds of waiting, and the timer counts
	// down again after Resume.
	string paused = Run("click Pause");
	Assert.StartsWith("panels 3 |", paused);
	Assert.Equal(paused, Run("wait 5"));
	Assert.StartsWith("panels 5 9 |", Run("click Resume"));
	float left = timer.timeLeft;
	Run("wait 2");
	Assert.InRange(timer.timeLeft, left - 2.1f, left - 1.9f);
	}

	[Fact]
	public void BackKeyAsksBeforeQuitting(){
	// The back key does nothing during the countdown. Afterwards it opens panel 8, which freezes
	// time; a second press or warning_cancel resumes play, and Quit_app leaves for LevelSelection.
	Run("pref car 1", "pref CurrentLevel 1", "pref UIcheck 6", "load", "wait 1");
	Assert.StartsWith("panels 6 |", Run("esc"));
	Run("wait 3");
	string asked = Run("esc");
	Assert.StartsWith("panels 8 |", asked);
	Assert.Equal(asked, Run("wait 5"));
	Assert.StartsWith("panels 5 9 |", Run("esc"));
	Assert.StartsWith("panels 5 9 |", Run("esc", "click warning_cancel"));
	Assert.Equal("scene LevelSelection", Run("esc", "click Quit_app"));
	}

	[Fact]
	public void AfterLevelNextRetryLevelOrMenu(){
	// Next loads level 2 and stores CurrentLevel 2. Retry after a water failure restarts level 6
	// from P : 3.
	LoadLevel(1, 1);
	Assert.Contains("| LEVEL : 2 / P : 2 |", Run("park", "park", "click Next", "wait 4"));
	Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
	LoadLevel(1, 6);
	Assert.Contains("| LEVEL : 6 / P : 3 |", Run("park", "park", "hook", "water", "click Retry", "wait 4", "park"));
	Assert.Equal("scene LevelSelection", Run("click Level"));
	Assert.Equal("scene MainMenu", Run("load", "wait 4", "click Menu"));
	}
}
