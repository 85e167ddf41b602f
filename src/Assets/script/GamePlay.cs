/*
 * Runs one level: it spawns the chosen car and the level's chain of targets, drives the HUD and
 * panels, and decides win, loss and score. Progress counts ParkingAreaLeft down from totalParking,
 * so totalParking-ParkingAreaLeft is the current target's index in parkingArea. connectTrolly and
 * enemyDown move that index on. Timeup, levelFailed and LeveComplete end the run by clearing the
 * static GameStart, which lets only the first of them act.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GamePlay : MonoBehaviour {

	public Sprite[] StartSprite;
	public GameObject[] UI;
	public GameObject[] Players;
	public GameObject[] tut;
	public GameObject[] joint;
	public GameObject arrow;
	public GameObject shadow;
	public GameObject Force;
	public GameObject _EnemyPosition;
	public GameObject[] Enemy_;

	[HideInInspector]
	public int CarNumber;
	[HideInInspector]
	public int currentlevel;
	/// <summary>
	/// Statics keep their values across scene reloads, which is why Start resets GameStart,
	/// trollyAttached and levelDone.
	/// </summary>
	public static bool GameStart;
	public static int ParkingAreaLeft;

	private Image CollisionSprite;
	private Text PText;
	private Text fps;
	private Text parking_txt;
	private Text Coin_txt;
	private Text Distance_Text;
	private bool sceneLoaded;
	private bool showTime;
	private GameObject[] parkingArea;
	private GameObject player;
	private TrollyManagement trollyData ;
	private GameObject carload;
	private int totalParking;
	private int totalParked;
	private int levelname;
	private int life;
	private int lastUi;
	private int totalCoin;
	private int levelscore;
	private int[] tempObj;
	private int[] newvalue;
	private int randomNumber;
	private int parkingAreaAdded;
	private int nextValue;
	private bool newValue;
	private bool playerPlaced;
	private AD Ad;

	/// <summary>
	/// Per level (currentlevel-1), the _EnemyPosition child index where the car starts.
	/// </summary>
	private int[] playerPostion = {0,3,6,8,6,1,0,15,16,17,4,17,10,14,15,7,6,18,12,1};
	private int postionNumber;
	
	/// <summary>
	/// Rows are cars (CarNumber-1), columns levels (currentlevel-1); extraTime uses the same
	/// layout.
	/// </summary>
	private int[ , ] levelTimer = { { 55,  40,  115,  90,  70,  170, 175, 235, 190, 215, 165, 225, 285, 185, 235, 360, 250, 325, 360, 400},
					      	 {	55,  40,  115,  90,  70,  170, 175, 235, 190, 215, 165, 225, 285, 185, 235, 360, 250, 325, 360, 400},
					      	 {	55,  40,  115,  90,  70,  170, 175, 235, 190, 215, 165, 225, 285, 185, 235, 360, 250, 325, 360, 400},
						 };
								  
	private int[ , ] extraTime = { { 50,  50,  45,  45,  40,  40,  35,  35,  30,  30,  25,  25,  20,  20,  15,  15,  10,  10,  5,  5},
					       {25,  25,  22,  22,  20,  20,  16,  16,  15,  15,  12,  12,  10,  10,  7 ,  7 ,  5 ,  5,   5,  5 },
					       {25,  25,  22,  22,  20,  20,  16,  16,  15,  15,  12,  12,  10,  10,  7 ,  7 ,  5 ,  5,   5,  5 },
						 };			 

	private int[] oldValue = {};
	void Start () {
	Ad = (AD)GetComponent(typeof(AD));
	GameStart = false;
	trollyAttached = false;
	// timeScale survives a scene reload, and Pause or the back key can leave it at 0.
	Time.timeScale = 1; 
	sceneLoaded = false;
	levelDone = 0;
	StartCoroutine(Initialize());
	Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}


	void Update () {
	
	if(GameStart){
	if (parkingArea.Length > 0 && sceneLoaded){
	// With 5 slots, totalParking is 4; while ParkingAreaLeft is 4 the arrow aims at
	// parkingArea[0], after one completion at parkingArea[1]. The null test covers slots left
	// empty.
	if (parkingArea[totalParking-ParkingAreaLeft]){
	arrow.transform.LookAt(parkingArea[totalParking-ParkingAreaLeft].transform);
	}
	}	
	}
	
	// The shadow sits at y = 0 under the car and copies its pitch and heading but not its roll.
	shadow.transform.position = new Vector3(Players[CarNumber-1].transform.position.x,0,Players[CarNumber-1].transform.position.z);
	shadow.transform.eulerAngles = new Vector3(Players[CarNumber-1].transform.eulerAngles.x,Players[CarNumber-1].transform.eulerAngles.y,0);
	
	if (Input.GetKeyDown(KeyCode.Escape)){
	if(!sceneLoaded)
	return;
	
	RandomAd.AdLoaded = false;
	
	// The back key toggles pause panel UI[8]; closing it restores lastUi, where 9 means the
	// in-play pair 5 and 9.
	if(!UI[8].activeSelf){
	tempObj = new int[] {8};
	SetActiveItem(tempObj);
	Time.timeScale = 0;
	}
	else{
	Time.timeScale = 1;

	if(lastUi == 9){
	tempObj = new int[] {5,9};
	SetActiveItem(tempObj);
	}else{
	tempObj = new int[] {lastUi};
	SetActiveItem(tempObj);
	}
	}

	}	
	
	
	}
	
	IEnumerator Initialize(){
	// trollyData must be set before loadCar reads level data from it, and loadGameAssets needs the
	// CarNumber and currentlevel that loadCar sets.
	trollyData = GetComponent<TrollyManagement>();
	loadCar();
	loadGameAssets();
	tempObj = new int[] {6};
	SetActiveItem(tempObj);
	lastUi = 6;
	yield return new WaitForSeconds(0.2f);
	Ad.RequestInterstitial();
	GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("VolumeLevel");
	GetComponent<AudioSource>().enabled = true;	
	yield return new WaitForSeconds(1f);
	int uicheck = PlayerPrefs.GetInt("UIcheck");
	// loadCar leaves the last slot empty when a path point is used for the car's start, so targets
	// number one less than the array length.
	totalParking = parkingArea.Length-1;
	ParkingAreaLeft = totalParking;
	UI[6].gameObject.GetComponent<Image>().overrideSprite = StartSprite[0];
	yield return new WaitForSeconds(1f);
	UI[6].gameObject.GetComponent<Image>().overrideSprite = StartSprite[1];
	// The index is 0 here, so the first levelModeMix entry chooses whether parkingBG comes from
	// area 0 or area 1.
	if(trollyData.levelModeMix[currentlevel-1][totalParking-ParkingAreaLeft] == 0){
	parkingBG = parkingArea [0].transform.GetChild(0).gameObject;
	}else{
	parkingBG = parkingArea [1].transform.GetChild(0).gameObject;		
	}
	parkingArea [0].SetActive (true);
	yield return new WaitForSeconds(1f);
	GameStart = true;
	updateStatus();

		// On level 1 the tutorial overlay UI[10] appears while UIcheck, raised by hideTutorial, is
		// at most 5.
		if(currentlevel == 1 && uicheck <= 5){
	   	tempObj = new int[] { 5,9,10 };
		SetActiveItem(tempObj);
		tutorial();
	    }else{
		tempObj = new int[] { 5,9 };
		SetActiveItem(tempObj);
		lastUi = 9;
		}
	
	Players[CarNumber-1].GetComponent<Rigidbody>().isKinematic = false;
	sceneLoaded = true;
	}
	
	public void updateStatus(){
	Coin_txt.text = PlayerPrefs.GetInt("Coin")+ string.Empty;
	PText.text = "Life : "+ life;
	parking_txt.text = "LEVEL : "+ currentlevel+" / P : "+ParkingAreaLeft;
	// levelTarget is a percentage of the load: 20 objects at 75 give a target of 15.
	float p = ((trollyData.totalObjects/100f)*trollyData.levelTarget[currentlevel-1]);
	Distance_Text.text = "Target "+(int)p+" / "+trollyData.totalObjectsLeft;
	}
	
	public void tutorial(){
        // Controller 0 shows tut[1], any other value tut[0]; past level 1 nothing changes.
        int controller = PlayerPrefs.GetInt("Controller");
	if(currentlevel > 1)
	return;
	
	if (controller ==0){
	tut[1].SetActive(true);
	tut[0].SetActive(false);
	}else{
	tut[1].SetActive(false);
	tut[0].SetActive(true);
	}
	}
	
	public void hideTutorial(){
	PlayerPrefs.SetInt ("UIcheck",PlayerPrefs.GetInt("UIcheck")+1);
	tempObj = new int[] { 5,9 };
	SetActiveItem(tempObj);
	lastUi = 9;
	}
	
	public void startGame(){
	GameStart = true;
	tempObj = new int[] { 5,9 };
	SetActiveItem(tempObj);
	lastUi = 9;
	Players[CarNumber-1].GetComponent<Rigidbody>().isKinematic = false;
	sceneLoaded = true;
	}
	
	
	public void coinCollect(){
	// Adds 100 to this run's total and to the saved Coin balance.
	totalCoin = totalCoin+100;
	int tempCoin =PlayerPrefs.GetInt ("Coin")+100;
	PlayerPrefs.SetInt ("Coin",tempCoin);
	Debug.Log(totalCoin);
	updateStatus();
	}
	
	public static bool trollyAttached;
	
	public void connectTrolly(GameObject Trolly){
	Trolly.GetComponent<Rigidbody>().isKinematic = false;
	Trolly.GetComponent<Rigidbody>().drag = 0;
	trollyAttached = true;
	Force.transform.localScale = new Vector3(0.5f, 1 ,1);
	arrow.transform.localPosition = new Vector3(0,1.5f ,0);
	// The trolly's first child holds the load; its child count seeds both counters, and it becomes
	// the container CountObject parents entering objects into.
	trollyData.totalObjects = Trolly.transform.GetChild(0).transform.childCount;
	trollyData.totalObjectsLeft = Trolly.transform.GetChild(0).transform.childCount;
	trollyData.objContainer = Trolly.transform.GetChild(0).gameObject;
	Debug.Log(trollyData.totalObjects+"  "+trollyData.totalObjectsLeft);
	
	Rigidbody connectedBody = Trolly.GetComponent<Rigidbody>();
	CharacterJoint characterJoint = Players[CarNumber-1].GetComponent<CharacterJoint>();
	characterJoint.connectedBody = connectedBody;
	
	arrow.transform.localScale = new Vector3(0.3f, 0.3f ,0.3f);
	
	// Attaching counts as completing the current target, so the index moves on and the next area
	// is shown unless none remain.
	ParkingAreaLeft--;
	updateStatus();
	parkingBG = parkingArea [totalParking-ParkingAreaLeft].transform.GetChild(0).gameObject;
	if(ParkingAreaLeft == 0)
	return;
	
	parkingArea [totalParking-ParkingAreaLeft].SetActive(true);

	}
	
	public void ditachTrolly(){
	// Only acts while a trolly is attached, so repeated calls pay once.
	if(trollyAttached == true){
	coinCollect();
	trollyData.totalObjects = 0;
	trollyData.totalObjectsLeft = 0;	
	trollyData.objContainer = null;
	arrow.transform.localPosition = new Vector3(0,1.5f ,0);
	arrow.transform.localScale = new Vector3(0.2f, 0.2f ,0.2f);
	tempObj = new int[] { 5,9 };
	SetActiveItem(tempObj);
	lastUi = 9;
	trollyAttached = false;
	Force.transform.localScale = new Vector3(1, 0 ,0);
	// The car's spare joint body is re-enabled and bound back to the CharacterJoint, which frees
	// the trolly.
	joint[CarNumber-1].SetActive(true);
	Rigidbody connectedBody = joint[CarNumber-1].GetComponent<Rigidbody>();
	CharacterJoint characterJoint = Players[CarNumber-1].GetComponent<CharacterJoint>();
	characterJoint.connectedBody = connectedBody;

	// One below the current index is the area just completed, the trolly being released.
	parkingArea [totalParking-ParkingAreaLeft-1].GetComponent<Rigidbody>().drag = 1;
	}
	}
	
	public void loadCar(){
	
	// car picks the Players entry (1-based). levelname is one past that car's stored count, the
	// level whose completion unlocks progress.
	CarNumber  = PlayerPrefs.GetInt ("car");
	if(CarNumber == 1){
	levelname = PlayerPrefs.GetInt ("Car1Level")+1;
	Debug.Log(levelname+" levelname");
	}else if(CarNumber == 2){
	levelname = PlayerPrefs.GetInt ("Car2Level")+1;
	Debug.Log(levelname+" levelname");		
	}else if(CarNumber == 3){
	levelname = PlayerPrefs.GetInt ("Car3Level")+1;
	Debug.Log(levelname+" levelname");		
	}else{
	levelname = PlayerPrefs.GetInt("LevelCompleted")+1;		
	}
	
	// The car takes this object's pose, then this object is parented to it; the other cars are
	// destroyed.
	Players[CarNumber-1].transform.rotation = this.transform.rotation;
	Players[CarNumber-1].transform.position = this.transform.position;
	this.transform.parent = Players[CarNumber-1].transform;
	DeleteUnusedItem(Players,CarNumber-1);
	GameStart = true;
	ParkingTrigger.PlayerCar = Players[CarNumber-1];
	
	newvalue = new int[_EnemyPosition.transform.childCount];
	
	for (int i = 0; i < _EnemyPosition.transform.childCount ; i++) {
    	   newvalue[i] = 100;
           _EnemyPosition.transform.GetChild(i).GetComponent<Renderer>().enabled =false;
           }
	
	currentlevel = PlayerPrefs.GetInt("CurrentLevel");
	// One slot per path point, filled from the front through parkingAreaAdded.
	parkingArea = new GameObject[trollyData.levelPath[currentlevel-1].Length];  
	for (int i = 0; i < trollyData.levelPath[currentlevel-1].Length; i++) {
	// The first path point equal to the level's start index places the car there instead of
	// spawning an area.
	if(!playerPlaced && playerPostion[currentlevel-1] == trollyData.levelPath[currentlevel-1][i]){
	playerPlaced = true;
	Players[CarNumber-1].transform.rotation = _EnemyPosition.transform.GetChild(playerPostion[currentlevel-1]).transform.rotation;
	Players[CarNumber-1].transform.position = _EnemyPosition.transform.GetChild(playerPostion[currentlevel-1]).transform.position;
	}else{	
	GameObject areaParent = GameObject.Find("ParkingArea");
	// Odd indexes in mode 1 spawn the trolly prefab that Trolly selects; all others spawn
	// Enemy_[0]. Every area starts inactive and is shown in order.
	if(i%2 == 1 && trollyData.levelModeMix[currentlevel-1][i] == 1){
	GameObject area = Instantiate(trollyData.trollyObj[trollyData.Trolly[currentlevel-1][i]],_EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][i]).transform.position,_EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][i]).transform.rotation);
	area.transform.parent = areaParent.transform;	
	parkingArea [parkingAreaAdded] = area;
	area.SetActive (false);
	parkingAreaAdded++;
	}else{
	GameObject area = Instantiate(Enemy_[0] ,_EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][i]).transform.position,_EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][i]).transform.rotation);
    	area.transform.parent = areaParent.transform;
	area.SetActive (false);
	parkingArea [parkingAreaAdded] = area;
	parkingAreaAdded++;
	}
	}
    }
	}
	
	
	
	/// <summary>
	/// Draws a marker index and keeps it only if newvalue lacks it and it does not exceed the
	/// level's start index; otherwise it draws again by recursion.
	/// </summary>
	private void _RandomNumber(){
        randomNumber = Random.Range(0 , _EnemyPosition.transform.childCount);
     	oldValue = new int[newvalue.Length];
       	newValue = true;
   	for (int i = 0; i < newvalue.Length; i++) {
	oldValue[i] = newvalue[i];
        if(randomNumber == newvalue[i] || randomNumber > playerPostion[currentlevel-1]){
	newValue = false;
    	}
    	}
    	
    	if(newValue){
        newvalue[nextValue] = randomNumber;
        nextValue++;
        }else{
        _RandomNumber();
    	}
	}
	
	public void loadGameAssets(){
	timer.currentLevel = currentlevel;
	// Car 1 on level 1 gets 55 + 50 + 10 = 115 seconds; car 2 gets 55 + 25 + 10 = 90.
	timer.timeLeft = levelTimer[CarNumber-1 ,currentlevel-1] + extraTime[CarNumber-1 ,currentlevel-1] + 10;
	CollisionSprite = GameObject.Find("CollisionSprite").GetComponent<Image>();
	CollisionSprite.enabled = false;
	life = 3;
	fps = GameObject.Find("FPS").GetComponent<Text>();
	fps.gameObject.SetActive(true);
	PText = GameObject.Find("P_txt").GetComponent<Text>();
	PText.resizeTextMaxSize = 12;
	parking_txt = GameObject.Find ("parking_txt").GetComponent<Text> ();
	parking_txt.resizeTextMaxSize = 12;
	Coin_txt = GameObject.Find ("coin_txt").GetComponent<Text>();
	Coin_txt.resizeTextMaxSize = 12;
	Distance_Text = GameObject.Find ("Distance_mesh").GetComponent<Text>();
	Distance_Text.resizeTextForBestFit  = true;
	Distance_Text.resizeTextMaxSize = 12;
	Distance_Text.horizontalOverflow = HorizontalWrapMode.Overflow; 
	updateStatus();
	}

	public void warning_cancel(){
	Time.timeScale = 1;

	RandomAd.AdLoaded = false;
	// Same restore as closing the pause panel with the back key.
	if(lastUi == 9){
	tempObj = new int[] {5,9};
	SetActiveItem(tempObj);
	}else{
	tempObj = new int[] {lastUi};
	SetActiveItem(tempObj);
	}
	}


	public void Quit_app(){
	Time.timeScale = 1;
	Application.LoadLevel("LevelSelection");
	}

	public void enemyDown(){
	Debug.Log(totalParking-ParkingAreaLeft);
	// An attached trolly is released, and paid for, before the target is counted.
	if(trollyAttached){
	ditachTrolly();	
	}
	// Decrementing first makes the index below point at the next target. With totalParking 4, left
	// drops from 4 to 3 and the index is 1. In mode 0, odd indexes load cargo onto the car and
	// even ones pay 100 coins and remove it.
	ParkingAreaLeft--;
	totalParked++;

	if(trollyData.levelModeMix[currentlevel-1][totalParking-ParkingAreaLeft] == 0){
	if((totalParking-ParkingAreaLeft)%2 != 0){	
	// The cargo from modeOneLoad sits at the car's origin, and its children become the counted
	// objects.
	carload = Instantiate(trollyData.modeOneLoad[CarNumber-1][trollyData.Trolly[currentlevel-1][totalParking-ParkingAreaLeft]]);
	carload.transform.parent = Players[CarNumber-1].transform;
	carload.transform.localPosition = new Vector3(0,0,0);
	carload.transform.localEulerAngles = new Vector3(0,0,0);
	trollyData.totalObjects = carload.transform.childCount;
	trollyData.objContainer = carload;
	
	}else{
	coinCollect();	
	Debug.Log("Coin");
	Destroy(carload);
	trollyData.totalObjects = 0;
	trollyData.totalObjectsLeft = 0;
	}	
	}
	
	
	Debug.Log(totalParking+" "+ParkingAreaLeft+" "+(totalParking-ParkingAreaLeft));

	// LeveComplete waits for this same zero.
	if (ParkingAreaLeft == 0)
	return;


	parkingArea [totalParking-ParkingAreaLeft].SetActive (true);
	ParkingTrigger.parked = false;
	if(trollyData.levelModeMix[currentlevel-1][totalParking-ParkingAreaLeft] == 0){
	parkingBG = parkingArea [totalParking-ParkingAreaLeft].transform.GetChild(0).gameObject;
	}
	updateStatus();
	}
	
	
	public IEnumerator collisioneffect(){
	// Life never drops below 0. After the 1.5 second flash, a player with no lives but 100 coins
	// is offered panel 11; otherwise the level fails.
	if(life > 0)
	life--;
	updateStatus();
	CollisionSprite.enabled = true;
	yield return new WaitForSeconds(1.5f);
	CollisionSprite.enabled = false;
	if(life <= 0 && PlayerPrefs.GetInt("Coin") >= 100){
	tempObj = new int[] { 11 };
	SetActiveItem(tempObj);
	lastUi = 11;
	}else if(life <= 0){
	levelFailed();	
	}
	}
	
	public void getMoreLife(){
	if(GameStart == false)
	return;	
	
	Players[CarNumber-1].GetComponent<Rigidbody>().drag = 0.05f;

	// One life costs 100 saved coins; without them the level fails.
	if(PlayerPrefs.GetInt("Coin") >= 100){
	life++;
	int tempCoin =PlayerPrefs.GetInt ("Coin") - 100;
	PlayerPrefs.SetInt ("Coin",tempCoin);
	updateStatus();
	tempObj = new int[] { 5,9 };
	SetActiveItem(tempObj);
	lastUi = 9;
	}else{
	levelFailed();
	}
	}
	
	public void cancelMoreLife(){
	levelFailed();
	}

	public void getMoreTimePanel(){
	// Panel 12 offers more time only with at least 100 saved coins; otherwise time is up at once.
	if(PlayerPrefs.GetInt("Coin") >= 100){
	tempObj = new int[] { 12 };
	SetActiveItem(tempObj);
	lastUi = 12;
	}else{
	Timeup();
	}
	}

	public void getMoreTime(){
	if(GameStart == false)
	return;	

	Players[CarNumber-1].GetComponent<Rigidbody>().drag = 0.05f;

	if(PlayerPrefs.GetInt("Coin") >= 100){
	// 100 coins buy 20 more seconds.
	timer.timeLeft = timer.timeLeft + 20;
	int tempCoin =PlayerPrefs.GetInt ("Coin") - 100;
	PlayerPrefs.SetInt ("Coin",tempCoin);
	updateStatus();
	tempObj = new int[] { 5,9 };
	SetActiveItem(tempObj);
	lastUi = 9;
	}else{
	Timeup();
	}
	}
	
	public void cancelMoreTime(){
	Timeup();
	}
	
	/// <summary>
	/// Hides every UI entry, then shows those whose index appears in obj; indexes outside UI are
	/// ignored and an empty array hides all.
	/// </summary>
	public void SetActiveItem(int[] obj){
	for(int i=0;i < UI.Length ;i++){
	UI[i].SetActive(false);	
	for(int j=0;j < obj.Length ;j++){
	if(obj[j]==i){	
	UI[i].SetActive(true);	
	}
	}	
	}
	}
	
	/// <summary>
	/// Destroys every entry except carN; the array still holds the destroyed references.
	/// </summary>
	public void DeleteUnusedItem(GameObject[] obj,int carN){
	int i = 0;
	foreach (GameObject child in obj) 
	{ 			
	if(i==carN){
	i++;
	continue;
	}
	Destroy(child);
	i++;
	}
	}
	
	public void Pause(){	
	Ad.ShowInterstitial();
	RandomAd.AdLoaded = false;
	Debug.Log("Pause");
	Time.timeScale = 0;
	tempObj = new int[] { 3 };
	SetActiveItem(tempObj);
	lastUi = 3;
	}
	
	public void Resume(){
	Time.timeScale = 1; 
	tempObj = new int[] { 5,9 };
	SetActiveItem(tempObj);
	lastUi = 9;
	Ad.RequestInterstitial();
	}
	
	public void Next(){
	Debug.Log("Next");
	// Reloading the scene makes loadCar read the raised CurrentLevel.
	PlayerPrefs.SetInt ("CurrentLevel",currentlevel+1);
	Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void Retry(){
	Time.timeScale = 1; 
	Application.LoadLevel(Application.loadedLevelName);
	Debug.Log("Retry");
	}
	
	public void Level(){
	Debug.Log("Level");
	Time.timeScale = 1; 
	Application.LoadLevel("LevelSelection");

	}
	
	public void Menu(){
	Debug.Log("Menu");
	Time.timeScale = 1; 
	Application.LoadLevel("MainMenu");

	}
	
	
	public static GameObject parkingBG;
	
	public static int levelDone;
	
	public void LeveComplete(){
	
	// Needs every target done and play still on; clearing GameStart blocks a second call.
	if(ParkingAreaLeft != 0)
	return;

	if(GameStart == false)
	return;

	GameStart = false;
	Players[CarNumber-1].GetComponent<Rigidbody>().drag = 5;
	
	// Progress is saved only for the next level to unlock, below 20: with Car1Level 2, levelname
	// is 3, and finishing level 3 stores 3.
	if(levelname == currentlevel && currentlevel < 20){
	
	if(CarNumber == 1){
	int previousLevel = PlayerPrefs.GetInt("Car1Level");
	PlayerPrefs.SetInt("Car1Level",previousLevel+1);
	}else if(CarNumber == 2){
	int previousLevel = PlayerPrefs.GetInt("Car2Level");
	PlayerPrefs.SetInt("Car2Level",previousLevel+1);	
	}else if(CarNumber == 3){
	int previousLevel = PlayerPrefs.GetInt("Car3Level");
	PlayerPrefs.SetInt("Car3Level",previousLevel+1);
	}else{
	int previousLevel = PlayerPrefs.GetInt("LevelCompleted");
	PlayerPrefs.SetInt("LevelCompleted",previousLevel+1);
	}
	}
	
	if(currentlevel == 20){
	tempObj = new int[] { 2 };
	SetActiveItem(tempObj);
	lastUi = 2;
	}else{
	tempObj = new int[] { 0 };
	SetActiveItem(tempObj);
	lastUi = 0;
	}
	saveScore(1);
	Ad.ShowInterstitial();
	}
	
	public IEnumerator checkPostion(){
	// Every 5 seconds, parkingArea[1] moves to the next marker, stopping after the last.
	yield return new WaitForSeconds(5);
	if(postionNumber < _EnemyPosition.transform.childCount){
	parkingArea [1].transform.position = _EnemyPosition.transform.GetChild(postionNumber).transform.position;
	parkingArea [1].transform.rotation = _EnemyPosition.transform.GetChild(postionNumber).transform.rotation;
	postionNumber++;
	StartCoroutine(checkPostion());
	}
	}
	
	public void Timeup(){
	if(GameStart == false)
	return;
	
	GameStart = false;
	tempObj = new int[] { 4 };
	lastUi = 4;
	SetActiveItem(tempObj);
	saveScore(2);
	Ad.ShowInterstitial();
	}
	
	public void levelFailed(){
	if(GameStart == false)
	return;	
	
	GameStart = false;
	tempObj = new int[] { 1 };
	lastUi = 1;
	SetActiveItem(tempObj);
	saveScore(2);
	Ad.ShowInterstitial();
	}

	public void saveScore(int gameState){
	// A win scores 1000 per target, 500 per life and 10 per whole second left: 4, 2 and 37.6 s
	// give 4000 + 1000 + 370 = 5370. A loss counts targets only, and other values keep the old
	// levelscore.
	if(gameState == 1)
	levelscore = (totalParked*1000)+(life*500)+((int)timer.timeLeft*10);
	else if(gameState == 2)
	levelscore = (totalParked*1000);
	
	int TotalScore = PlayerPrefs.GetInt ("TotalScore")+levelscore;
	Text score = GameObject.Find ("score_txt").GetComponent<Text>();
	score.text = "Score : "+levelscore;
	score.resizeTextMaxSize = 15;
	PlayerPrefs.SetInt ("TotalScore",TotalScore);
	StartCoroutine(showScore());	
	}
	
	public IEnumerator showScore(){
	// After 2 seconds the car freezes. The text then alternates every 2 seconds between score and
	// elapsed time (starting time minus timeLeft, e.g. 115 - 40 = 75), restarting itself without
	// end.
	Players[CarNumber-1].GetComponent<Rigidbody>().drag = 5;
	yield return new WaitForSeconds(2f);
	Players[CarNumber-1].GetComponent<Rigidbody>().isKinematic = true;
	Text score = GameObject.Find ("score_txt").GetComponent<Text>();

	if(showTime == true)
	score.text = "Score : "+levelscore;

	if(showTime == false)
	score.text = "Time : "+((levelTimer[CarNumber-1 ,currentlevel-1] + extraTime[CarNumber-1 ,currentlevel-1] + 10)-(int)timer.timeLeft);

	showTime = !showTime;
	StartCoroutine(showScore());	
	}
}
