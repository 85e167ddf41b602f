/*
 * Counts the objects tagged D_obj inside this trigger volume, keeping TrollyManagement's counters
 * in step as they enter and leave.
 */
using UnityEngine;

public class CountObject : MonoBehaviour {

private TrollyManagement trollyData;

	void Start () {
	trollyData = (TrollyManagement)FindObjectOfType(typeof(TrollyManagement));
	}

	void Update () {
	
	}
	
	void OnTriggerExit(Collider collider) {
	// Leaving objects are unparented first, so the parent test stops a later exit of the same
	// object from being counted again.
	if (collider.gameObject.tag =="D_obj" && collider.gameObject.transform.parent != null){
	collider.gameObject.transform.parent = null;
	trollyData.totalObjectsLeft--;
	trollyData.CheckTarget();
	}
	}
	 
	void OnTriggerEnter(Collider collider) {
	if (collider.gameObject.tag =="D_obj"){
	if(trollyData.objContainer){
	collider.gameObject.transform.parent = trollyData.objContainer.transform;	
	}
	trollyData.totalObjectsLeft++;	
	trollyData.updateGameStatus();
	}
	}
}
