using UnityEngine;

/// <summary>
/// Hands the view from the driving camera to the animation camera when the time runs out.
/// </summary>
public class AnimationCameraActivating : MonoBehaviour {

    public GameObject DrivingCamera;

    public GameObject AnimationCamera;

    public void AnimCameraActivateOnTimeEnd()
    {
        DrivingCamera.SetActive(false);

        AnimationCamera.SetActive(true);
    }
}
