using UnityEngine;

/// <summary>
/// Holds only a target speed; this component has no braking logic itself.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zone")]
public class RCC_AIBrakeZone : MonoBehaviour {

	 
	public float targetSpeed = 50f;		//	Target speed for this ZOne. AI will accelerate or brake to that speed.

}
