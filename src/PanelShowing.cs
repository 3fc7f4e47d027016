/*
 * Slides a passed-in panel to one of four scene Transforms over one second with an overshoot ease.
 * Center and Out are used for show and hide, Destination1 and Destination2 for the side variants,
 * so one instance can serve several panels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelShowing : MonoBehaviour {


	public Transform Destination1;

	public Transform Destination2;

	public Transform Center;

	public Transform Out;

   public void ShowPanel(GameObject Panel)
    {
        LeanTween.move(Panel, Center, 1f).setEase(LeanTweenType.easeOutBack);
    }


    public void DeActivatePanel(GameObject Panel)
    {
        LeanTween.move(Panel, Out, 1f).setEase(LeanTweenType.easeOutBack);
    }

    public void ShowPanelAtX(GameObject Panel)
    {
        LeanTween.move(Panel, Destination1, 1f).setEase(LeanTweenType.easeOutBack);

       
    }

    public void DeActivatePanelAtX(GameObject Panel)
    {
        LeanTween.move(Panel, Destination2, 1f).setEase(LeanTweenType.easeOutBack);

    }

}
