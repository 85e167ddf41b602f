/*
 * Watches the player car and reports failures and crashes to the scene's GamePlay, which Start
 * looks up once. A roll between 80 and 280 degrees or a water trigger calls levelFailed. A hit on
 * an object tagged collision spawns an effect, vibrates the device and starts collisioneffect.
 */
using UnityEngine;
using System.Collections;

public class CarGameplay : MonoBehaviour {

	public GameObject partical_prefab;
	public GameObject partical_prefab2;
	private bool ispartical;
	private bool ispartical2;
	private GameObject particalobject;
	private GameObject particalobject2;
	private GamePlay player_State;
	private bool carActive;
	private bool carDown;

	void Start () {
	player_State = (GamePlay)FindObjectOfType(typeof(GamePlay));
	ispartical = false;
	}

	void Update () {
	if(transform.eulerAngles.z < -80.0f){
	Debug.Log(transform.eulerAngles.z + " --");
	}
	// eulerAngles.z runs from 0 to 360, so 90 or 270 (car on its side) fails while 10 or 350 does
	// not; carDown keeps this from firing twice.
	if(transform.eulerAngles.z > 80.0f){
	if(transform.eulerAngles.z < 280.0f && !carDown){
	Debug.Log(transform.eulerAngles.z + " ++");
	carDown = true;
	player_State.levelFailed();
	}
	} 
	}

	void OnTriggerEnter(Collider collider) {
	// for water
	if (collider.gameObject.tag == "water"){
	player_State.levelFailed();
	}
	}

	void OnCollisionEnter(Collision collision){
	// for collision effect
	if (collision.gameObject.tag == "collision") {
	Debug.Log ("collision");
	foreach (ContactPoint contact in collision.contacts) {
    	// ispartical limits spawning to the first contact point of this collision; the found clone
    	// is destroyed two seconds later.
    	if (!ispartical) {
		Instantiate (partical_prefab, contact.point, Quaternion.identity);
		particalobject = GameObject.Find("explosion_asteroid(Clone)");
		killSelf(2f);
		ispartical = true;
		}
    	}
	Handheld.Vibrate();
	StartCoroutine(player_State.collisioneffect());
	ispartical =false;
	}
	
	// for ground
	if(collision.gameObject.tag == "ground"){
	if(GamePlay.GameStart == false)
	return;
	}
	}
	
	public void killSelf(float timeKill){
	StartCoroutine(killNow(timeKill));
	}	
	
	public IEnumerator Enemy(){
	yield return new WaitForSeconds(1f);
	yield return new WaitForSeconds(0.5f);
	}
	
	public IEnumerator killNow(float timeKill){
	yield return new WaitForSeconds(timeKill);
	Destroy(particalobject);
	yield return new WaitForSeconds(0.5f);	
	}
}
