using UnityEngine;
using UnityEngine.UI;

public class LevelUnLoocking : MonoBehaviour {

    public GameObject[] LevelNo;

    void Awake()
    {
    }
	void Start () {

        // Locks every level button, then keeps the first one open.
        for (int i = 0; i <= LevelNo.Length - 1; i++)
        {

            LevelNo[i].GetComponent<Button>().interactable = false;

            LevelNo[0].GetComponent<Button>().interactable = true;

        }

        for (int i = 0; i <= LevelNo.Length - 1; i++)
        {

            // MaxLevel reads 0 when never saved, which opens only the first button. Below 20,
            // buttons 0 through maxLevel open. At 20 it starts from index 19.
            int maxLevel = PlayerPrefs.GetInt("MaxLevel");

            if (maxLevel == 20)
            {
                for (int e = maxLevel-1; e > -1; e--)
                {

                    LevelNo[e].GetComponent<Button>().interactable = true;


                }
            }

            else{
                for (int e = maxLevel; e > -1; e--)
                {

                    LevelNo[e].GetComponent<Button>().interactable = true;



                }
            }

           

        }
       
	
	}

}
