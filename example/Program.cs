/*
 * Drives the game from standard-input commands, printing one status line per command. Run parses
 * each command and either advances the simulated clock with Engine.Frame or injects a trigger,
 * collision, click or key into the live scene. When a command has requested a scene load, Run
 * drops every object and, for GamePlay, rebuilds the scene with Build. Build lays out the objects
 * that the game scripts find by name, tag and child position. Status then reads back the active
 * panel indexes and six texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Program {

	/// <summary>
	/// Names of the Text objects that Build creates and Status reads, in the order their values
	/// follow each bar.
	/// </summary>
	static string[] texts = {"P_txt", "parking_txt", "coin_txt", "Distance_mesh", "timer", "score_txt"};

	public static void Main(){
	Application.loadedLevelName = "MainMenu";
	string line;
	while((line = System.Console.ReadLine()) != null)
	System.Console.WriteLine(Run(line));
	}

	public static string Run(string line){
	// The appended space makes words[1] exist for one-word commands, so esc gets an empty button.
	string[] words = (line + " ").Split(' ');
	// wait counts 0.1 s frames in decimal so the steps stay exact: wait 0.25 runs three frames (t
	// = 0.25, 0.15, 0.05). Each event name first runs one frame, letting pending Start calls and
	// due coroutines run before the event.
	if(words[0] == "pref")
	PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
	else if(words[0] == "load")
	Application.LoadLevel("GamePlay");
	else if(words[0] == "wait")
	for(decimal t = decimal.Parse(words[1]); t > 0; t -= 0.1m)
	Engine.Frame(0.1f);
	else if(System.Array.IndexOf(new string[] {"park", "hook", "drop", "hit", "water", "flip", "esc", "click"}, words[0]) >= 0){
	Engine.Frame(0.1f);
	Event(words[0], words[1]);
	}else
	return "unknown command: " + line;
	// A load requested by this command completes here: all objects and coroutines are dropped, and
	// only a GamePlay load gets rebuilt.
	if(Application.isLoadingLevel){
	Application.isLoadingLevel = false;
	Engine.Clear();
	if(Application.loadedLevelName == "GamePlay")
	Build();
	}
	return Status();
	}

	static void Event(string name, string button){
	GamePlay gamePlay = (GamePlay)GameObject.FindObjectOfType(typeof(GamePlay));
	// CarNumber is 1-based; the bed is child 0 because Build adds it before the hitch.
	GameObject car = gamePlay.Players[gamePlay.CarNumber-1];
	GameObject bed = car.transform.GetChild(0).gameObject;
	TrollyManagement trollyData = gamePlay.GetComponent<TrollyManagement>();
	// Kept so that a container newly set by parking can be spotted. That container's items then go
	// into the bed's trigger, counting down so indices hold if a handler detaches a child.
	GameObject load = trollyData.objContainer;
	if(name == "park"){
	// The parking area is a live Instantiate copy of the inactive Area prefab, hence the (Clone)
	// name.
	GameObject.Find("Area(Clone)").SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
	if(trollyData.objContainer && trollyData.objContainer != load)
	for(int i = trollyData.objContainer.transform.childCount-1; i >= 0; i--)
	bed.SendMessage("OnTriggerEnter", trollyData.objContainer.transform.GetChild(i).GetComponent<Collider>());
	}else if(name == "hook")
	gamePlay.joint[gamePlay.CarNumber-1].SendMessage("OnTriggerEnter", GameObject.Find("hook").GetComponent<Collider>());
	else if(name == "drop")
	bed.SendMessage("OnTriggerExit", load.transform.GetChild(0).GetComponent<Collider>());
	else if(name == "hit")
	car.SendMessage("OnCollisionEnter", new Collision {gameObject = new GameObject("rock") {tag = "collision"}, contacts = new ContactPoint[1]});
	else if(name == "water")
	car.SendMessage("OnTriggerEnter", new GameObject("lake") {tag = "water"}.AddComponent<Collider>());
	else if(name == "click")
	gamePlay.gameObject.SendMessage(button);
	else if(name == "flip"){
	car.transform.eulerAngles = new Vector3(0, 0, 180);
	Engine.Frame(0.1f);
	}else{
	Input.next = KeyCode.Escape;
	Engine.Frame(0.1f);
	}
	}

	/// <summary>
	/// Gives "scene &lt;name&gt;" without an active GamePlay, otherwise e.g. "panels 0 4 | ..."
	/// with the active UI indexes and the six texts.
	/// </summary>
	static string Status(){
	GamePlay gamePlay = (GamePlay)GameObject.FindObjectOfType(typeof(GamePlay));
	if(!gamePlay)
	return "scene " + Application.loadedLevelName;
	string status = "panels";
	for(int i = 0; i < gamePlay.UI.Length; i++)
	if(gamePlay.UI[i].activeSelf)
	status += " " + i;
	foreach(string text in texts)
	status += " | " + GameObject.Find(text).GetComponent<Text>().text;
	return status;
	}

	static void Build(){
	GameObject prefabs = New("prefabs", null);
	// Inactive, so its children stay hidden from Find and FindObjectOfType and receive no Start or
	// Update.
	prefabs.SetActive(false);
	GameObject root = New("GamePlay", null);
	GamePlay gamePlay = root.AddComponent<GamePlay>();
	TrollyManagement trollyData = root.AddComponent<TrollyManagement>();
	root.AddComponent<AD>();
	root.AddComponent<AudioSource>();
	gamePlay.StartSprite = new Sprite[] {new Sprite(), new Sprite()};
	gamePlay.UI = new GameObject[13];
	for(int i = 0; i < 13; i++){
	gamePlay.UI[i] = New("panel" + i, null);
	gamePlay.UI[i].SetActive(false);
	}
	gamePlay.UI[6].AddComponent<Image>();
	GameObject explosion = New("explosion_asteroid", prefabs);
	gamePlay.Players = new GameObject[3];
	gamePlay.joint = new GameObject[3];
	for(int i = 0; i < 3; i++){
	gamePlay.Players[i] = New("car" + (i+1), null);
	gamePlay.Players[i].AddComponent<Rigidbody>();
	gamePlay.Players[i].AddComponent<CharacterJoint>();
	gamePlay.Players[i].AddComponent<Collider>();
	gamePlay.Players[i].AddComponent<CarGameplay>().partical_prefab = explosion;
	New("bed", gamePlay.Players[i]).AddComponent<CountObject>();
	gamePlay.joint[i] = New("hitch", gamePlay.Players[i]);
	gamePlay.joint[i].AddComponent<Rigidbody>();
	gamePlay.joint[i].AddComponent<Collider>();
	gamePlay.joint[i].AddComponent<JointTrolly>();
	}
	gamePlay.tut = new GameObject[] {New("tut0", null), New("tut1", null)};
	gamePlay.arrow = New("arrow", null);
	gamePlay.shadow = New("shadow", null);
	gamePlay.Force = New("Force", null);
	gamePlay._EnemyPosition = New("EnemyPosition", null);
	for(int i = 0; i < 20; i++){
	GameObject point = New("point" + i, gamePlay._EnemyPosition);
	point.AddComponent<Renderer>();
	// A 5 by 4 grid 100 units apart: point 7 sits at (200, 0, 100).
	point.transform.position = new Vector3(i % 5 * 100, 0, i / 5 * 100);
	}
	GameObject area = New("Area", prefabs);
	area.AddComponent<ParkingTrigger>();
	area.AddComponent<Collider>();
	New("mark", area);
	gamePlay.Enemy_ = new GameObject[] {area};
	trollyData.trollyObj = new GameObject[] {Trolly(prefabs, 4), Trolly(prefabs, 6)};
	trollyData.car1Load = new GameObject[] {Load(prefabs, 3), Load(prefabs, 4)};
	trollyData.car2Load = new GameObject[] {Load(prefabs, 4), Load(prefabs, 5)};
	trollyData.car3Load = new GameObject[] {Load(prefabs, 5), Load(prefabs, 6)};
	New("ParkingArea", null);
	New("CollisionSprite", null).AddComponent<Image>();
	New("FPS", null).AddComponent<Text>();
	foreach(string text in texts)
	New(text, null).AddComponent<Text>();
	GameObject.Find("timer").AddComponent<timer>();
	}

	static GameObject Trolly(GameObject prefabs, int items){
	GameObject trolly = New("Trolly", prefabs);
	trolly.AddComponent<Rigidbody>();
	Load(trolly, items);
	GameObject hook = New("hook", trolly);
	hook.tag = "trolly";
	hook.AddComponent<Collider>();
	return trolly;
	}

	static GameObject Load(GameObject parent, int items){
	GameObject load = New("load", parent);
	for(int i = 0; i < items; i++){
	GameObject item = New("item", load);
	item.tag = "D_obj";
	item.AddComponent<Collider>();
	}
	return load;
	}

	static GameObject New(string name, GameObject parent){
	GameObject obj = new GameObject(name);
	if(parent)
	obj.transform.parent = parent.transform;
	return obj;
	}
}
