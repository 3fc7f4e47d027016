/*
 * Draws each listed brake zone in the Scene view as a translucent red box the size of its
 * BoxCollider.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

	//	Every Brake Zone Object.
	public List<Transform> brakeZones = new List<Transform>();

	//	Just for visual.
	void OnDrawGizmos() {

		for (int i = 0; i < brakeZones.Count; i++) {

			// With the gizmo matrix set to the zone's transform, a cube drawn at the origin
			// follows the zone's position, rotation and scale.
			Gizmos.matrix = brakeZones [i].transform.localToWorldMatrix;
			Gizmos.color = new Color (1f, 0f, 0f, .25f);
			Vector3 boxSize = brakeZones [i].GetComponent<BoxCollider> ().size;
			Gizmos.DrawCube (Vector3.zero, boxSize);

		}

	}
	
}
