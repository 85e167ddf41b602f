// Stand-in for the Unity engine: the scene's objects and components, with only what the game and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object {

	public string name;
	internal bool destroyed;

	public static implicit operator bool(Object obj){
	return (object)obj != null && !obj.destroyed;
	}

	public static GameObject Instantiate(GameObject original){
	return Clone(original, original.name + "(Clone)");
	}

	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation){
	GameObject clone = Instantiate(original);
	clone.transform.position = position;
	clone.transform.rotation = rotation;
	return clone;
	}

	/// <summary>
	/// Clones get a new Transform rather than a copy, and component fields keep pointing at the
	/// original's objects. Unity instead copies the transform and remaps references inside the
	/// copied hierarchy.
	/// </summary>
	static GameObject Clone(GameObject original, string name){
	GameObject clone = new GameObject(name);
	clone.tag = original.tag;
	clone.activeSelf = original.activeSelf;
	foreach(Component c in original.components){
	Component copy = (Component)c.MemberwiseClone();
	copy.gameObject = clone;
	clone.components.Add(copy);
	}
	foreach(Transform child in original.transform.children)
	Clone(child.gameObject, child.gameObject.name).transform.parent = clone.transform;
	return clone;
	}

	/// <summary>
	/// Removal here is immediate, unlike Unity, which destroys the object after the current frame's
	/// update.
	/// </summary>
	public static void Destroy(GameObject obj){
	if(!obj)
	return;
	obj.transform.parent = null;
	Remove(obj);
	}

	static void Remove(GameObject obj){
	obj.destroyed = true;
	GameObject.all.Remove(obj);
	foreach(Transform child in obj.transform.children)
	Remove(child.gameObject);
	}

	public static Object FindObjectOfType(Type type){
	foreach(GameObject obj in GameObject.all){
	Component component = obj.GetComponent(type);
	if(component && obj.activeInHierarchy)
	return component;
	}
	return null;
	}
}

public class GameObject : Object {

	internal static List<GameObject> all = new List<GameObject>();
	internal List<Component> components = new List<Component>();
	public string tag;
	public Transform transform = new Transform();
	public bool activeSelf = true;

	public GameObject(string name){
	this.name = name;
	transform.gameObject = this;
	all.Add(this);
	}

	public GameObject gameObject { get { return this; } }

	public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

	public void SetActive(bool value){
	activeSelf = value;
	}

	public T GetComponent<T>() where T : Component {
	return (T)GetComponent(typeof(T));
	}

	public Component GetComponent(Type type){
	return components.Find(type.IsInstanceOfType);
	}

	public T AddComponent<T>() where T : Component, new() {
	T component = new T();
	component.gameObject = this;
	components.Add(component);
	return component;
	}

	public static GameObject Find(string name){
	return all.Find(obj => obj.name == name && obj.activeInHierarchy);
	}

	public void SendMessage(string methodName, object value = null){
	foreach(Component c in components.ToArray())
	if(c is MonoBehaviour)
	Call(c, methodName, value);
	}

	internal static void Call(Component c, string methodName, object value){
	MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
	if(method != null)
	method.Invoke(c, method.GetParameters().Length == 0 ? null : new object[] {value});
	}
}

public class Component : Object {

	public GameObject gameObject;

	public Transform transform { get { return gameObject.transform; } }

	public T GetComponent<T>() where T : Component {
	return gameObject.GetComponent<T>();
	}

	public Component GetComponent(Type type){
	return gameObject.GetComponent(type);
	}
}

public class Behaviour : Component {

	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {

	internal bool started;

	public void StartCoroutine(IEnumerator routine){
	Engine.Step(gameObject, routine);
	}
}

public class Transform : Component {

	/// <summary>
	/// position and localPosition are independent fields here, unlike Unity, where each follows
	/// from the other through the parent. LookAt only changes the y angle, whereas Unity's also
	/// tilts toward the target.
	/// </summary>
	public Vector3 position;
	public Vector3 localPosition;
	public Vector3 localEulerAngles;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Quaternion rotation;
	internal List<Transform> children = new List<Transform>();
	private Transform parentTransform;

	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation.eulerAngles = value; } }

	public int childCount { get { return children.Count; } }

	public Transform parent {
	get { return parentTransform; }
	set {
	if(parentTransform != null)
	parentTransform.children.Remove(this);
	parentTransform = value;
	if(value != null)
	value.children.Add(this);
	}
	}

	public Transform GetChild(int index){
	return children[index];
	}

	public void LookAt(Transform target){
	rotation.eulerAngles.y = (float)(Math.Atan2(target.position.x - position.x, target.position.z - position.z) * 180 / Math.PI);
	}
}
