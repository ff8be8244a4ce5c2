/*
 * Tracks which house in an ordered array the player owns, storing its index in PlayerPrefs under
 * "house" and the coin balance under coinKey. Start reads the stored index, shows only that house,
 * passes its pointsBonus to txtt, and then sets the price label and buy button for the next house.
 * tryToNextHouse checks that the player can afford it, takes the coins, moves the stored index
 * forward, and then refreshes the display. PlayerPrefs holds the shared state and getNextPrice
 * reads it again on each call, so the houseIndex field follows the stored value rather than owning
 * it.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;

public class HouseManager : MonoBehaviour
{
    private int houseIndex;
    private int maxIndex;
    private string keyHouse = "house";
    public string coinKey = "coins";

    public Button buy_Button;
    public Text costText_Display;

    public house[] houses;

    public TransformXtoText txtt;
    public CoinCounter cc1;
    public CoinCounter cc2;
    

    // Use this for initialization
    void Start()
    {
        maxIndex = houses.Length-1;
        // GetInt returns 0 when the key has never been set, so a new save starts with the first
        // house.
        houseIndex = PlayerPrefs.GetInt(keyHouse);
        actualizeHouse();
        testIfBuyable();
    }

    void Update()
    {

    }

    /// <summary>
    /// Turns on the house whose position equals houseIndex and turns off all the others. If
    /// houseIndex is outside the array, no house is shown and txtt keeps its previous points.
    /// </summary>
    public void actualizeHouse()
    {
        int ind = 0;
        if (houses != null)
        {
            foreach (house hou in houses)
            {
                if (ind != houseIndex)
                {
                    hou.houseObject.SetActive(false);
                }
                else
                {
                    hou.houseObject.SetActive(true);
                    txtt.housePoints = hou.pointsBonus;
                }
                ind++;
            }
        }
    }
    
    /// <summary>
    /// Returns the price of the house after the stored one, or -1 when the stored one is the last.
    /// Example: with 3 houses, maxIndex is 2, so a stored index of 2 gives ind 3 and returns -1,
    /// which also hides the buy button.
    /// </summary>
    private int getNextPrice()
    {
        houseIndex = PlayerPrefs.GetInt(keyHouse);
        int ind = houseIndex + 1;
        if(ind>maxIndex)
        {
            if(buy_Button!=null)
            {
                buy_Button.gameObject.SetActive(false);
            }
            
            return -1;
        }
        return houses[ind].price;
    }
    

    /// <summary>
    /// A price of -1 clears the label and disables the button. Otherwise the button is enabled only
    /// when price &lt;= coins; for example, price 50 with 40 coins returns false.
    /// </summary>
    public bool testIfBuyable()
    {
        int price = getNextPrice();
        int cash = PlayerPrefs.GetInt(coinKey);

        if (price >= 0)
        {
            costText_Display.text = price.ToString();
        }
        else
        {
            costText_Display.text = string.Empty;
        }

        if ((price >= 0) && price<=cash)
        {
            buy_Button.interactable = true;
            return true;
        }
        else
        {
            buy_Button.interactable = false;
            return false;
        }
    }

    public void tryToNextHouse()
    {
        // Run the check again before buying so a button press cannot spend coins the player does
        // not have.
        if (testIfBuyable())
        {
            buyNextHouse();
        }
        // Refresh after the attempt so the new house appears and the button shows the next price
        // against the reduced balance.
        actualizeHouse();
        testIfBuyable();
    }

    /// <summary>
    /// Repeats the affordability check on values read fresh from PlayerPrefs, so it stays correct
    /// even if the stored values changed after testIfBuyable ran.
    /// </summary>
    private void buyNextHouse()
    {
        int price = getNextPrice();
        int cash = PlayerPrefs.GetInt(coinKey);

        houseIndex = PlayerPrefs.GetInt(keyHouse);

        if ((price >= 0) && price <= cash)
        {
            cash -= price;
            PlayerPrefs.SetInt(coinKey, cash);
            // The coin counters are refreshed only after the new balance has been written.
            cc1.actualize();
            cc2.actualize();
            houseIndex++;
            // Keeps the stored index inside the array, so actualizeHouse always has a house to
            // show.
            if (houseIndex > maxIndex)
            {
                houseIndex = maxIndex;
            }
            PlayerPrefs.SetInt(keyHouse, houseIndex);
        }
    }
    
    /// <summary>
    /// Serializable lets Unity store these entries and edit them in the houses array.
    /// </summary>
    [System.Serializable]
    public class house
    {
        public GameObject houseObject;
        public int price;
        public int pointsBonus;
    }
}
