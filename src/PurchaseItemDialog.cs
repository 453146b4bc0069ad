/*
 * Holds the texts of a purchase offer, each property reading and writing its label. Choosing yes
 * or no does not close the dialog: it stays open until a listener calls Close, which destroys the
 * whole GameObject.
 */
using System;
using UnityEngine;

/// <summary>
/// Offers an item with its price; the yes and no buttons (OnYes, OnNo) raise onSelect.
/// </summary>
public class PurchaseItemDialog : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel bodyLabel;
    public UILabel priceLabel;
    public UILabel yesLabel;
    public UILabel noLabel;

    public event Action<bool> onSelect;

    public string title { get { return titleLabel.text; } set { titleLabel.text = value; } }

    public string body { get { return bodyLabel.text; } set { bodyLabel.text = value; } }

    public string price { get { return priceLabel.text; } set { priceLabel.text = value; } }

    public string yes { get { return yesLabel.text; } set { yesLabel.text = value; } }

    public string no { get { return noLabel.text; } set { noLabel.text = value; } }

    public void OnYes()
    {
        Select(true);
    }

    public void OnNo()
    {
        Select(false);
    }

    public void Close()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// With no listener subscribed the choice is dropped and nothing else happens.
    /// </summary>
    private void Select(bool yes)
    {
        if (onSelect != null)
        {
            onSelect(yes);
        }
    }
}
