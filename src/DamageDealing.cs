/*
 * Tracks a vehicle's health from how fast it is moving when it hits something, and ends the level
 * once that health runs out. OnCollisionEnter lowers healthLeft and redraws the bar while trigger
 * is set. Update checks healthLeft every frame. The first time it reaches zero or below, Update
 * disables the car controller, freezes the body, stops the truck and timer, and slides LevelFailed
 * to Center.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each hit takes the truck's speed at contact off healthLeft, so Health 100 and a hit at 20 leaves
/// the bar at 0.8.
/// </summary>
public class DamageDealing : MonoBehaviour {

    public float Health;

    private float healthLeft;

    public Image DamageSlider;

    public GameObject LevelFailed;

    public GarbageCollection garbage;
    public Timer StopTime;
    public Text FailedTime;

    public Transform Center;

    private GameObject activeVehicle;

    /// <summary>
    /// Cleared when the level fails, so later collisions no longer change healthLeft or the bar.
    /// </summary>
    private bool trigger = true;

    /// <summary>
    /// Cleared at the end of the failure branch, so that branch runs once even though healthLeft
    /// stays at or below zero.
    /// </summary>
    private bool Stop = true;

	// Use this for initialization
	void Start () {

        DamageSlider.fillAmount = Health/Health;

        healthLeft = Health;

        if (gameObject.activeSelf)
        {
            activeVehicle = gameObject;
        }
        
	}

    void OnCollisionEnter(Collision col)
    {
        if (trigger)
        {
            healthLeft = healthLeft - activeVehicle.GetComponent<Rigidbody>().velocity.magnitude;

            DamageSlider.fillAmount = healthLeft / Health;

            // Every hit copies the timer's elapsed whole seconds here, so the failed panel shows
            // the time of the last hit.
            FailedTime.text = StopTime.count + string.Empty;
        }
       

    }

    void Update()
    {
        if (healthLeft <= 0 && Stop)
        {
            trigger = false;

            activeVehicle.GetComponent<RCC_CarControllerV3>().enabled = false;

            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

            garbage.stopTruck = true;

            garbage.soundOff();

            Adds.instance.ShowChartboost();

            garbage.TransparentTrue(true);

            LeanTween.move(LevelFailed, Center, 1f).setEase(LeanTweenType.easeOutBack);

            StopTime.ChangeTime = false;

            Stop = false;
        }
    }
}
