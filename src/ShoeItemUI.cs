/*
 * Shows one shoe's brand logo, model, colour and price on UI widgets, and switches its purchase
 * and play buttons by purchase and affordability state. Property setters write straight into
 * labels and sprites, so those widget references must be assigned before any value is set. Lock
 * state is read from stored preferences on each access rather than cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShoeItemUI : MonoBehaviour
{
    public ChallengeEvent unlockRequirement;

    public Vector3 objectOffset;
    public Vector3 objectReflectionOffset;

    public UISprite shoeLogoSprite;
    public UILabel shoeModelLabel;
    public UILabel shoeColourLabel;
    public UILabel shoePriceLabel;
    public UILabel shoePriceLabelLerped;
    public GameObject priceItems;
    public UISprite star;
    public UIButton shoePurchaseButton;
    public UIButton shoePlayButton;

    ShoeBrand _shoeBrand;
    int _shoePrice;

    /// <summary>
    /// The shoeBrand setter indexes this map directly, so a brand missing from it makes that setter
    /// throw.
    /// </summary>
    private readonly Dictionary<ShoeBrand, string> shoeBrandLogoDict = new Dictionary<ShoeBrand, string>()
    {
        {ShoeBrand.nike, "Logo-NikeSB@2x"},
        {ShoeBrand.vans, "Logo-Vans@2x"},
        {ShoeBrand.supra, "Logo-Supra@2x"},
        {ShoeBrand.lakai, "Logo-Lakai@2x"},
        {ShoeBrand.etnies, "Logo-Etnies@2x"},
        {ShoeBrand.es, "Logo-eS@2x"},
        {ShoeBrand.emerica, "Logo-Emerica@2x"},
        {ShoeBrand.dc, "Logo-DC@2x"}
    };

    public bool isLocked
    {
        // A shoe counts as locked unless the key built from the challenge's enum name holds
        // exactly 1. An absent key reads as 0, so it counts as locked.
        get { return PlayerPrefs.GetInt("Challenge_" + unlockRequirement.ToString()) != 1; }
    }

    public ShoeBrand shoeBrand
    {
        get { return _shoeBrand; }
        set
        {
            shoeLogoSprite.spriteName = shoeBrandLogoDict[value];
            _shoeBrand = value;
            // Called after the sprite name changes so the widget takes the new sprite's native
            // size.
            shoeLogoSprite.MakePixelPerfect();
        }
    }

    public string modelFullText
    {
        // Built from the label text, so it reflects whatever the model and colour setters last
        // wrote.
        get { return shoeModelLabel.text + " " + shoeColourLabel.text; }
    }

    public string shoeModel { set { shoeModelLabel.text = value; } }

    public string shoeColour { set { shoeColourLabel.text = value; } }

    public int shoePrice
    {
        get { return _shoePrice; }
        set
        {
            shoePriceLabel.text = value.ToString();
            _shoePrice = value;
            // Update the lerped text invisible label if there is one
            if (shoePriceLabelLerped != null)
                shoePriceLabelLerped.text = shoePriceLabel.text;
        }
    }

    public bool isPurchased
    {
        set
        {
            if (value)
            {
                // A purchased shoe shows Play instead of Buy and hides its price, its price items
                // and its star.
                shoePurchaseButton.gameObject.SetActive(false);
                shoePlayButton.gameObject.SetActive(true);
                shoePriceLabel.text = string.Empty;
                priceItems.SetActive(false);
                star.gameObject.SetActive(false);
            }
            else
            {
                shoePurchaseButton.gameObject.SetActive(true);
                shoePlayButton.gameObject.SetActive(false);
                priceItems.SetActive(true);
                star.gameObject.SetActive(true);
            }
        }
    }

    public bool isAffordable
    {
        set
        {
            if (value)
            {
                // Disabling the collider stops clicks, and SetState with true switches the
                // button's look at once rather than fading.
                shoePurchaseButton.GetComponent<Collider>().enabled = true;
                shoePurchaseButton.SetState(UIButtonColor.State.Normal, true);
            }
            else
            {
                shoePurchaseButton.GetComponent<Collider>().enabled = false;
                shoePurchaseButton.SetState(UIButtonColor.State.Disabled, true);
            }
        }
    }

    public bool justPurchased
    {
        set
        {
            if (value)
            {
                // Unlike isPurchased, this leaves the price items active, and setting it to false
                // changes nothing.
                shoePurchaseButton.gameObject.SetActive(false);
                shoePlayButton.gameObject.SetActive(true);
                shoePriceLabel.text = string.Empty;
                star.gameObject.SetActive(false);
            }
        }
    }
}
