/*
 * Pause and Resume mirror each other. Pause slides the panel to Center, sets stopTruck and passes
 * true and false to TransparentTrue and DisableRCC. Resume moves it to Out and flips all three.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour {

    public GarbageCollection StopRCC;

    public Transform Center;

    public Transform Out;

    public  void Pause ( GameObject PausePanel)
    {
        Adds.instance.ShowUnityAd();

        LeanTween.move(PausePanel, Center, 1f).setEase(LeanTweenType.easeOutBack);

        StopRCC.stopTruck = true;

        StopRCC.TransparentTrue(true);

        StopRCC.DisableRCC(false);
     
    }

    public void Resume(GameObject PausePanel)
    {

        LeanTween.move(PausePanel, Out, 1f).setEase(LeanTweenType.easeOutBack);

        StopRCC.stopTruck = false;

        StopRCC.TransparentTrue(false);

        StopRCC.DisableRCC(true);
    }
	
}
