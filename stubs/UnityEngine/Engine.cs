// Stand-in for the Unity engine: its frame loop and scene loading, run by the example host.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public static class Engine {

	static double time;
	static List<(GameObject owner, IEnumerator routine, double at)> routines = new List<(GameObject, IEnumerator, double)>();

	public static void Frame(float seconds){
	Time.deltaTime = seconds * Time.timeScale;
	time += Time.deltaTime;
	Input.down = Input.next;
	Input.next = KeyCode.None;
	Each("Start", false);
	Each("Update", true);
	var due = routines.FindAll(r => r.at <= time);
	routines.RemoveAll(r => r.at <= time);
	foreach(var r in due)
	if(r.owner)
	Step(r.owner, r.routine);
	}

	static void Each(string methodName, bool started){
	foreach(GameObject obj in GameObject.all.ToArray())
	foreach(Component c in obj.components.ToArray()){
	MonoBehaviour b = c as MonoBehaviour;
	if(obj && obj.activeInHierarchy && b != null && b.enabled && b.started == started){
	b.started = true;
	GameObject.Call(b, methodName, null);
	}
	}
	}

	internal static void Step(GameObject owner, IEnumerator routine){
	if(routine.MoveNext())
	routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
	}

	/// <summary>
	/// Dropped objects are not marked destroyed and still test true, unlike Unity, where objects
	/// destroyed by a scene load test false.
	/// </summary>
	public static void Clear(){
	GameObject.all.Clear();
	routines.Clear();
	}
}
