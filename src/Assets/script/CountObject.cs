using UnityEngine;

public class CountObject : MonoBehaviour {

private TrollyManagement _GamePlay;

	void Start () {
	_GamePlay = (TrollyManagement)FindObjectOfType(typeof(TrollyManagement));
	}

	void Update () {
	
	}
	
	void OnTriggerExit(Collider collider) {
	if (collider.gameObject.tag =="D_obj" && collider.gameObject.transform.parent != null){
	collider.gameObject.transform.parent = null;
	_GamePlay.totalObjectsLeft--;
	_GamePlay.CheckTarget();
	}
	}
	 
	void OnTriggerEnter(Collider collider) {
	if (collider.gameObject.tag =="D_obj"){
	if(_GamePlay.objContainer){
	collider.gameObject.transform.parent = _GamePlay.objContainer.transform;	
	}
	_GamePlay.totalObjectsLeft++;	
	_GamePlay.updateGameStatus();
	}
	}
}
