/*
 * Counts static timeLeft down while GamePlay.GameStart is set, shows whole seconds in this
 * object's Text, and calls getMoreTimePanel once at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour {

public static int currentLevel;
public static float timeLeft;
private GamePlay player_State;

	void Start () {
	player_State = (GamePlay)FindObjectOfType(typeof(GamePlay));
	}

	void Update () {
	if(GamePlay.GameStart && timeLeft > 0){
	timeLeft -= Time.deltaTime;
	GetComponent<Text>().text = "Time : "+(int)timeLeft;
	if(timeLeft <= 0){
	player_State.getMoreTimePanel();
	}
	}
	}
}
