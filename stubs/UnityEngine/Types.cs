// Stand-in for the Unity engine: its values, physics parts and services, with only what the game and the example host call.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector3 {

	public float x;
	public float y;
	public float z;

	public Vector3(float x, float y, float z){
	this.x = x;
	this.y = y;
	this.z = z;
	}
}

public struct Quaternion {

	public static Quaternion identity;
	public Vector3 eulerAngles;
}

public struct ContactPoint {

	public Vector3 point;
}

public class Collision {

	public GameObject gameObject;
	public ContactPoint[] contacts;
}

public class Collider : Component {
}

public class Rigidbody : Component {

	public bool isKinematic;
	public float drag;
}

public class CharacterJoint : Component {

	public Rigidbody connectedBody;
}

public class Renderer : Behaviour {
}

public class AudioSource : Behaviour {

	public float volume;
}

public class Sprite : Object {
}

public class WaitForSeconds {

	public float seconds;

	public WaitForSeconds(float seconds){
	this.seconds = seconds;
	}
}

public class HideInInspector : Attribute {
}

public enum HorizontalWrapMode { Wrap, Overflow }

public enum KeyCode { None, Escape }

public static class Debug {

	public static void Log(object message){
	Console.WriteLine(message);
	}
}

public static class Handheld {

	/// <summary>
	/// This stub only logs a line, while Unity vibrates the device.
	/// </summary>
	public static void Vibrate(){
	Debug.Log("Handheld.Vibrate");
	}
}

public static class Time {

	public static float timeScale = 1;
	public static float deltaTime;
}

public static class Screen {

	public static int sleepTimeout;
}

public static class SleepTimeout {

	public const int NeverSleep = -1;
}

public static class Input {

	internal static KeyCode down;
	public static KeyCode next;

	/// <summary>
	/// Gives true only for the key stored in down, while Unity reads the device.
	/// </summary>
	public static bool GetKeyDown(KeyCode key){
	return key == down;
	}
}

public static class Application {

	public static string loadedLevelName;
	public static bool isLoadingLevel;

	/// <summary>
	/// This stub only records the name and marks a load as pending, while Unity loads the scene.
	/// </summary>
	public static void LoadLevel(string name){
	loadedLevelName = name;
	isLoadingLevel = true;
	}
}

public static class Random {

	static System.Random random = new System.Random();

	public static int Range(int min, int max){
	return random.Next(min, max);
	}
}

public static class PlayerPrefs {

	static Dictionary<string, object> prefs = new Dictionary<string, object>();

	public static int GetInt(string key){
	return prefs.GetValueOrDefault(key) is int value ? value : 0;
	}

	public static float GetFloat(string key){
	return prefs.GetValueOrDefault(key) is float value ? value : 0;
	}

	public static void SetInt(string key, int value){
	prefs[key] = value;
	}

	public static void DeleteAll(){
	prefs.Clear();
	}
}
