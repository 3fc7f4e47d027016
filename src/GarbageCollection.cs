/*
 * A trigger zone that pauses the player's truck when an object tagged "Truck" enters, freezing it
 * through the RCC controller and the Rigidbody. A zone tagged "startPosition" shows the garbage
 * text, hides Trash and gives control back after one second. A zone tagged "endPosition" plays the
 * animated truck and records level progress, then adds cash and shows the completion panel.
 * Trucks, Anim_Trucks and AudioSetting are read by the same index, so their entries must line up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GarbageCollection : MonoBehaviour
{   
   public GameObject[] Trucks;
   public GameObject[] Anim_Trucks;
   public GameObject EndingPosition;
   public GameObject Trash;
   public GameObject GarbageText;
   public GameObject LevelComplete;
   public GameObject Transparent;
   public Timer StopTime;
   public Text Earning;
   public Text CompleteTime;
   public RCC_CarControllerV3[] AudioSetting;
   public Transform Center;
   public Transform Out;
   public AudioClip EndAudio;
   public bool stopTruck;
    private int activeTruck;
   private void Awake() {
        Adds.instance.HideAdmobBannerAd();
        // Until a zone is entered, activeTruck is the saved truck, the one
        // Saving_Retrieving_Vehicle_No shows.
        activeTruck = PlayerPrefs.GetInt("VehicleNo");
    }
     private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Truck")
        {   
			if(gameObject.tag == "endPosition")
			{
			    // At 0.25 s, StopRCC starts PlayAnim, which swaps in the animated truck one second
			    // later, at about 1.25 s. CompleteLevel runs at 4 s, so the swap shows before the
			    // panel.
			    Invoke("StopRCC",0.25f);
			    Invoke ("CompleteLevel", 4);
			}
			else
			{
				Invoke("StopRCC",0.25f);
				// Control returns at 1 s, while CollectTrash still moves the garbage text between
				// about 0.5 s and 3.5 s.
				Invoke("ActiveRCC",1.0f);
			}
        }
    }
    private void OnTriggerExit(Collider other) {
         if(other.tag == "Truck"){
            // This runs whatever this zone's tag is, so leaving any zone turns on EndingPosition
            // and turns off this zone.
            EndingPosition.SetActive(true);
            gameObject.SetActive(false);
         }
    }
    void CompleteLevel()
    {
        for (int i = 0; i <= Trucks.Length-1; i++)
         {
             if(Trucks[i].activeSelf)
             {
              // AudioSetting[i] must belong to Trucks[i]. If AudioSetting is shorter than Trucks,
              // an active truck past its end throws here.
              AudioSetting[i].engineSoundIdle.volume=0;
              AudioSetting[i].engineSoundOn.volume=0;
              AudioSetting[i].engineSoundOff.volume=0;

             }
         }

    int coins = PlayerPrefs.GetInt("TotalCash");
        // The reward is a flat 1000, whatever Earning shows. For example, 250 saved coins become
        // 1250.
        PlayerPrefs.SetInt("TotalCash", 1000 + coins);
         print(PlayerPrefs.GetInt("TotalCash"));
        TransparentTrue(true);
        LeanTween.move(LevelComplete,Center,1).setEase(LeanTweenType.easeOutBack);
        // Earning.text must hold a plain integer. Otherwise int.Parse throws, and CompleteTime is
        // never set.
        PlayerPrefs.SetInt("Amount",int.Parse(Earning.text));
        CompleteTime.text = StopTime.count + string.Empty;

    }
    public void StopRCC()
    {
       
       for (int i = 0; i <= Trucks.Length-1; i++)
        {
            if(Trucks[i].activeSelf)
            {
                Trucks[i].GetComponent<RCC_CarControllerV3>().enabled = false;
                stopTruck = true;
            if(gameObject.tag == "endPosition")
            {
            // The coroutine starts once for each active truck, inside the loop.
            StartCoroutine("PlayAnim");
            }
            else if(gameObject.tag == "startPosition")
            {
                StartCoroutine("CollectTrash");
                
           }
           // activeTruck keeps the index of the last active truck, which Update, PlayAnim and
           // soundOff act on.
           activeTruck = i;
        }
        
                
        }
    }
    IEnumerator PlayAnim()
    {   
        StopTime.ChangeTime=false;
        int ScenceNo = SceneManager.GetActiveScene().buildIndex;
        // For example, build index 5 saves LevelNo 3.
        ScenceNo = ScenceNo - 2;
        PlayerPrefs.SetInt("LevelNo", ScenceNo);
                                   // MaxLevel only rises. If it doesn't rise and the saved value
                                   // is 20 or more, it is set to 19. For example, a saved 20 with
                                   // scene number 4 becomes 19.
                                   if(PlayerPrefs.GetInt("MaxLevel") < ScenceNo)
                                   {
                                       PlayerPrefs.SetInt("MaxLevel", ScenceNo);
                                   }
                                   else if ( PlayerPrefs.GetInt("MaxLevel")>=20)
                                   {
                                        PlayerPrefs.SetInt("MaxLevel",19);
                                   }
      
       
        yield return new WaitForSeconds(1);
        // Hides the first child of the driven truck before its animated twin, at the same index,
        // is shown.
        Trucks[activeTruck].transform.GetChild(0).gameObject.SetActive(false);
        
        Anim_Trucks[activeTruck].SetActive(true);
    }
    IEnumerator CollectTrash()
    {
        
        yield return new WaitForSeconds(0.5f);
        LeanTween.move(GarbageText,Center,1).setEase(LeanTweenType.easeOutBack);
        Trash.SetActive(false);
        yield return new WaitForSeconds(2);
        LeanTween.move(GarbageText,Out,1).setEase(LeanTweenType.easeOutBack);
    }
    void ActiveRCC()
    {   
        for (int i = 0; i <= Trucks.Length-1; i++)
         {
            if(Trucks[i].activeSelf)
            {
            Trucks[i].GetComponent<RCC_CarControllerV3>().enabled = true;
            stopTruck=false;
             activeTruck =i;
            }
         }
    }
    void Update()
    {
     if(stopTruck==true)
     {
        // Zeroing the velocity every frame keeps the disabled truck from rolling.
        Trucks[activeTruck].GetComponent<Rigidbody>().velocity = Vector3.zero;
     }
    }
    /// <summary>
    /// Unlike StopRCC and ActiveRCC, this changes neither stopTruck nor activeTruck.
    /// </summary>
    public void DisableRCC(bool value)
    {
         for (int i = 0; i <= Trucks.Length-1; i++)
         {
             if(Trucks[i].activeSelf)
             {
            Trucks[i].GetComponent<RCC_CarControllerV3>().enabled = value;
              
             }
         }
    }
     public void TransparentTrue(bool value)
    {
        Transparent.SetActive(value);
    }

    public void soundOff()
    {
        // If no zone has been entered yet, this mutes the truck at the saved vehicle number.
        AudioSetting[activeTruck].engineSoundIdle.volume=0;
          AudioSetting[activeTruck].engineSoundOn.volume=0;
          AudioSetting[activeTruck].engineSoundOff.volume=0;
    }
}
