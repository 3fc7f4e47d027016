/*
 * Runs a vehicle showroom that shows one Vehicle and its matching Specification entry at a time,
 * with NextVehicle and LastVehicle stepping counter through them. Ownership is stored as a
 * PlayerPrefs int under each vehicle's GameObject name: 0 means not owned and 1 means owned.
 * Buying compares the cash shown in Amount with the price text on the current specification, then
 * saves the reduced cash and the ownership flag. Update hides the arrow buttons at either end and
 * applies a pending purchase to the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class Vehicle_Selection : MonoBehaviour
{

    public GameObject[] Vehicle;

    public GameObject[] Specification;

    public GameObject NextVehicleButton;

    public GameObject LastVehicleButton;

    public GameObject LockButton;

    public GameObject SelectButton;

    public GameObject BuyButton;

    public Text Amount;

    /// <summary>
    /// This is the index of the shown vehicle. Update treats 0 and 3 as the ends, so navigation
    /// reaches indexes 0 through 3.
    /// </summary>
    private int counter = 0;

    private int length = 0;

    public GameObject NotEnoughMoney;

    public Transform Center;

    public Transform Out;


    private bool purchased = false;

    // Use this for initialization
    void Start()
    {

        int totalMoney = PlayerPrefs.GetInt("TotalCash");

        Amount.text = totalMoney + string.Empty;

        LockButton.SetActive(false);

        BuyButton.SetActive(false);

        // Specification is indexed with the same bounds, so it must be at least as long as
        // Vehicle.
        length = Vehicle.Length;

        for (int i = 0; i < length; i++)
        {
            Vehicle[i].SetActive(false);
            Specification[i].SetActive(false);
        }

        Specification[0].SetActive(true);

        Vehicle[0].SetActive(true);


        // The first vehicle is marked owned every time this starts.
        PlayerPrefs.SetInt(Vehicle[0].name, 1);

    }

    
    void Update()
    {

        if (counter == 3)
        {
            NextVehicleButton.SetActive(false);
        }

        else if (counter == 0)
        {

            LastVehicleButton.SetActive(false);
        }

        else if (counter > 0 && counter < 3)
        {
            NextVehicleButton.SetActive(true);
            LastVehicleButton.SetActive(true);
        }


        // A purchase sets purchased, and the next frame swaps Buy for Select.
        if (purchased)
        {
            BuyButton.SetActive(false);

            SelectButton.SetActive(true);

            purchased = false;
        }

    }

     public void NextVehicle()
    {


        counter++;

        // The new vehicle is shown, then the previous one is hidden. Because counter has already
        // been incremented it is at least 1, so the check below always passes.
        Vehicle[counter].SetActive(true);
        Specification[counter].SetActive(true);

        // An unsaved name reads 0, so a vehicle counts as locked until it is bought.
        if (PlayerPrefs.GetInt(Vehicle[counter].name) == 0)
        {
            LockButton.SetActive(true);
            SelectButton.SetActive(false);
            BuyButton.SetActive(true);
        }
        else
        {
            LockButton.SetActive(false);
            SelectButton.SetActive(true);
            BuyButton.SetActive(false);
        }





        if (counter != 0)
        {
            Vehicle[counter - 1].SetActive(false);
            Specification[counter - 1].SetActive(false);

        }




    }

    public void LastVehicle()
    {

        // The buttons are set for the vehicle being moved to, counter - 1, before counter changes.
        if (PlayerPrefs.GetInt(Vehicle[counter - 1].name) == 0)
        {
            LockButton.SetActive(true);
            SelectButton.SetActive(false);
            BuyButton.SetActive(true);
        }
        else
        {
            LockButton.SetActive(false);
            SelectButton.SetActive(true);
            BuyButton.SetActive(false);
        }



        // When stepping back from 1 to 0, the later check skips hiding index 1 because counter
        // becomes 0, so it is hidden here and LockButton is cleared.
        if (counter == 1)
        {
            Vehicle[1].SetActive(false);
            Specification[1].SetActive(false);

            LockButton.SetActive(false);

        }


        counter--;



        Vehicle[counter].SetActive(true);
        Specification[counter].SetActive(true);

        if (counter != 0)
        {
            Vehicle[counter + 1].SetActive(false);
            Specification[counter + 1].SetActive(false);

        }




    }

    public void BuyVehicle(GameObject ParentPanel)
    {
       

        // The price is read from the Text on the fourth child of the current specification, and
        // both it and Amount must parse as integers. For example, cash of 500 and a price of 300
        // leave 200.
        string amount = Specification[counter].transform.GetChild(3).gameObject.GetComponent<Text>().text;

        string totalamount = Amount.text;
        
        if (int.Parse(totalamount) >= int.Parse(amount))
        {

            LockButton.SetActive(false);

            // 1 marks the vehicle owned.
            PlayerPrefs.SetInt(Vehicle[counter].name, 1);

            int amountAfterPurchaseVehicle = int.Parse(totalamount) - int.Parse(amount);

            Amount.text = string.Empty + amountAfterPurchaseVehicle;



            PlayerPrefs.SetInt("TotalCash", amountAfterPurchaseVehicle);

            purchased = true;


        }

        else{

            LeanTween.move(NotEnoughMoney, Center, 1f).setEase(LeanTweenType.easeOutBack);

            // DeActive waits two seconds, then slides the warning back to Out.
            StartCoroutine("DeActive");

        }

    }

    IEnumerator DeActive()
    {
        yield return new WaitForSeconds(2);

        LeanTween.move(NotEnoughMoney, Out, 1f).setEase(LeanTweenType.easeOutBack);

       

    }
}
