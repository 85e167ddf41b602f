// Stand-in for the ad service: no ad is loaded or shown here, each call only logs a line.
using UnityEngine;

public class AD : MonoBehaviour {

	public void RequestInterstitial(){
	Debug.Log("AD.RequestInterstitial");
	}

	public void ShowInterstitial(){
	Debug.Log("AD.ShowInterstitial");
	}
}
