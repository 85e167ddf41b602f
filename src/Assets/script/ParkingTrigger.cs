/*
 * Ends the level when the car in PlayerCar first enters this trigger: it latches the static parked
 * flag, hides itself and notifies GamePlay.
 */
using UnityEngine;

public class ParkingTrigger : MonoBehaviour {

public static GameObject PlayerCar;
public static bool parked;
private GamePlay player_State;

	void Start () {
	parked = false;
	}

	void OnTriggerEnter(Collider collider) {
	if (collider.gameObject == PlayerCar && !parked){
	parked = true;
	player_State = (GamePlay)FindObjectOfType(typeof(GamePlay));
	this.gameObject.SetActive(false);
	player_State.enemyDown();
	player_State.LeveComplete();
	}
	}
}
