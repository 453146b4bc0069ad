/*
 * Swaps between the screen menu buttons and the shop button, showing one and hiding the other;
 * enabling shows the screen menu buttons without hiding the shop button.
 */
using UnityEngine;

public class ShopMenuButtonControl : MonoBehaviour {

    public GameObject screenMenuButtons;
    public GameObject shopButton;

    void OnEnable()
    {
        screenMenuButtons.SetActive(true);
    }


    public void SetShopButton(){
        screenMenuButtons.SetActive(false);
        shopButton.SetActive(true);
    }


    public void SetScreenButton(){
        shopButton.SetActive(false);
        screenMenuButtons.SetActive(true);
    }
}
