using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Base : MonoBehaviour {
	LevelManager LevelManager;
	public colorType color;
	public bool isFree;
	// Item which sits on the Base
	public Item curItem;
	// All nearby Bases
	public Base[] connectionsToBases;
	/// <summary>
	/// Parallel to connectionsToBases: basesColor[i] restricts the path to base i. Empty means no
	/// restriction on any path.
	/// </summary>
	public colorType[] basesColor;
	// used for getting the DoodadsPack which are placed on objects (like trees)
	public int NrInLMBaseList;
	// GameObject for generic Doodads
	public GameObject Doodads;
	// Base on which an item first started, is used to send them back to their bases after something went wrong
	public Item startingItem;

	// Use this for initialization
	void Awake () {
		name = "Base " + color;
		// The first child, if any, is taken as the generic doodads.
		if(transform.childCount > 0) {
			Doodads = transform.GetChild(0).gameObject;
		}
	}
	
	IEnumerator Start () {
		// Waits 0.1 s so LevelManager.instance and its line colour are ready first.
		yield return new WaitForSeconds(0.1f);
		LevelManager = LevelManager.instance;
		if(color == colorType.NONE) {
			Colors.instance.SetColor(gameObject, LevelManager.normalLineColor);
		}else{
			Colors.instance.SetColor(gameObject, color);
		}
	}

	void Update() {
	}
	// Check if this Base can be used by an Item if it was clicked
	public bool couldMove() {
		if(!isFree) {
			for(int i = 0; i < connectionsToBases.Length; i++) {
				if(connectionsToBases[i].isFree) {
					if(basesColor.Length == 0 || basesColor[i] == colorType.NONE) {
						return true;
					}else if(basesColor[i] == curItem.color) {
						return true;
					}
				}
			}
		}
		return false;
	}
	// Check if a nearby Base is free and returns its array number in connectionsToBases
	public int CheckNearbyForFree() {
		for(int i = 0; i < connectionsToBases.Length; i++) {
			if(connectionsToBases[i].isFree) {
				return i;
			}
		}
		return -1;
	}
}
