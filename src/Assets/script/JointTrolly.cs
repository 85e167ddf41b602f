/*
 * When a trolly-tagged collider enters this trigger, hides it and this hook, then passes its
 * parent to GamePlay.connectTrolly to attach it to the car.
 */
using UnityEngine;

public class JointTrolly : MonoBehaviour {

private GamePlay player_State;

	void Start () {
		
	}

	void Update () {

	}

	void OnTriggerEnter(Collider collider) {
	if (collider.gameObject.tag=="trolly"){
	player_State = (GamePlay)FindObjectOfType(typeof(GamePlay));
	collider.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
	player_State.connectTrolly(collider.gameObject.transform.parent.gameObject);
	}
	}

	public void abcd(){
	}
}
