/*
 * Exposes the inspector-assigned enemy prefab array through the static Prefabs field on wake.
 */
using UnityEngine;

public class EnemyPrefabs : MonoBehaviour {
	
	public static GameObject[] Prefabs;
	
	public GameObject[] Enemy_Prefabs;
	
	void Awake() {
		Prefabs = Enemy_Prefabs;	
	}
}
