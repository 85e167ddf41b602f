/*
 * Holds per-level tables for 20 levels and the load prefabs of the three cars, and judges whether
 * enough objects remain. Rows of levelPath, levelModeMix and Trolly match in length level by
 * level: 3, then 5 from the sixth level, then 7 from the sixteenth. levelTarget is read with the
 * 1-based GamePlay.currentlevel. This class only reads totalObjects and totalObjectsLeft.
 */
using UnityEngine;

public class TrollyManagement : MonoBehaviour {

	public GameObject[] trollyObj;
	public GameObject[] car1Load;
	public GameObject[] car2Load;
	public GameObject[] car3Load;

	[HideInInspector]
	public GameObject[][] modeOneLoad;
	[HideInInspector]
	public int totalObjects;
	[HideInInspector]
	public int totalObjectsLeft;
	[HideInInspector]
	public GameObject objContainer;

	private GamePlay player_State;

	/// <summary>
	/// Percentage of totalObjects that must remain per level, from 50 at level 1 up to 90 at level
	/// 20.
	/// </summary>
	public int[] levelTarget = {50, 50, 55, 55, 60, 60, 65, 65, 70, 70, 70, 75, 75, 75, 80, 80, 80, 85, 85, 90};

	/// <summary>
	/// Every entry lies in 0–19.
	/// </summary>
	public int[][] levelPath = {
				new int[] {0, 7, 14},
				new int[] {3, 12, 1},
				new int[] {6, 17, 8},
				new int[] {8, 15, 2},
				new int[] {6, 15, 4},
				new int[] {1, 12, 3, 14, 5},
				new int[] {0, 7, 14, 1, 8},
				new int[] {15, 4, 13, 2, 11},
				new int[] {16, 7, 18, 9, 0},
				new int[] {17, 4, 11, 18, 5},
				new int[] {4, 13, 2, 11, 0},
				new int[] {17, 8, 19, 10, 1},
				new int[] {10, 17, 4, 11, 18},
				new int[] {14, 3, 12, 1, 10},
				new int[] {15, 6, 17, 8, 19},
				new int[] {7, 14, 1, 8, 15, 2, 9},
				new int[] {6, 15, 4, 13, 2, 11, 0},
				new int[] {18, 9, 0, 11, 2, 13, 4},
				new int[] {12, 19, 6, 13, 0, 7, 14},
				new int[] {1, 10, 19, 8, 17, 6, 15},
				};

	public int[][] levelModeMix = {
				new int[] {0, 0, 0},
				new int[] {1, 1, 1},
				new int[] {1, 1, 1},
				new int[] {0, 0, 0},
				new int[] {1, 1, 1},
				new int[] {0, 0, 0, 1, 1},
				new int[] {1, 1, 1, 0, 0},
				new int[] {0, 0, 0, 1, 1},
				new int[] {1, 1, 1, 1, 1},
				new int[] {0, 0, 0, 0, 0},
				new int[] {1, 1, 1, 0, 0},
				new int[] {0, 0, 0, 1, 1},
				new int[] {1, 1, 1, 1, 1},
				new int[] {0, 0, 0, 1, 1},
				new int[] {1, 1, 1, 0, 0},
				new int[] {0, 0, 0, 1, 1, 0, 0},
				new int[] {1, 1, 1, 0, 0, 1, 1},
				new int[] {0, 0, 0, 1, 1, 1, 1},
				new int[] {1, 1, 1, 1, 1, 0, 0},
				new int[] {0, 0, 0, 1, 1, 0, 0},
				};

	public int[][] Trolly = {
				new int[] {0, 0, 0},
				new int[] {0, 1, 0},
				new int[] {0, 0, 0},
				new int[] {0, 1, 0},
				new int[] {0, 0, 0},
				new int[] {0, 1, 0, 0, 0},
				new int[] {0, 0, 0, 1, 0},
				new int[] {0, 1, 0, 0, 0},
				new int[] {0, 0, 0, 1, 0},
				new int[] {0, 1, 0, 0, 0},
				new int[] {0, 0, 0, 1, 0},
				new int[] {0, 1, 0, 0, 0},
				new int[] {0, 0, 0, 1, 0},
				new int[] {0, 1, 0, 0, 0},
				new int[] {0, 0, 0, 1, 0},
				new int[] {0, 1, 0, 0, 0, 1, 0},
				new int[] {0, 0, 0, 1, 0, 0, 0},
				new int[] {0, 1, 0, 0, 0, 1, 0},
				new int[] {0, 0, 0, 1, 0, 0, 0},
				new int[] {0, 1, 0, 0, 0, 1, 0},
				};

	void Start () {
	player_State = GetComponent<GamePlay>();
	// Index 0–2 gives car1Load to car3Load; it stays null until Start runs.
	modeOneLoad = new GameObject[][] {car1Load, car2Load, car3Load};
	}

	public void updateGameStatus(){
	player_State.updateStatus();
	}

	public void CheckTarget(){
	updateGameStatus();
	// Float math, then truncation. With totalObjects 12 at level 3 (target 55), 12/100 × 55 = 6.6
	// becomes 6, so 5 left fails and 6 passes.
	if(totalObjectsLeft < (int)((totalObjects/100f)*levelTarget[player_State.currentlevel-1])){
	player_State.levelFailed();
	}
	}
}
