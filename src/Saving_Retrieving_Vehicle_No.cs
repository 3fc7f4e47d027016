/*
 * Saves which Vehicle entry is active under the VehicleNo preference. In scenes with build index 3
 * or higher, Awake reactivates the saved one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Saving_Retrieving_Vehicle_No : MonoBehaviour {

    public GameObject[] Vehicle;

    void Awake()
    {
        int currentScene = SceneManager.GetActiveScene().buildIndex;

        if (currentScene >= 3)
        {

            VehicleNo();
        }

    }

     public void SelectedVehicleNo()
    {


        for (int i = 0; i <= Vehicle.Length - 1; i++)
        {



            // If several vehicles are active, the last active index is the one saved.
            if (Vehicle[i].activeSelf == true)
            {

                PlayerPrefs.SetInt("VehicleNo", i);
                
            }

           

        }

    }

     void VehicleNo()
    {

        for (int i = 0; i <= Vehicle.Length-1 ; i++)
        {

            // An unsaved key reads 0, so the first vehicle is shown by default.
            int savedVehicle = PlayerPrefs.GetInt("VehicleNo");

            Vehicle[savedVehicle].SetActive(true);
        }

    }
    
}
