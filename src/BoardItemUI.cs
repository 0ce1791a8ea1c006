using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop panel for one board: shows brand logos, part names, price and buy or ride buttons.
/// </summary>
public class BoardItemUI : MonoBehaviour
{

    //playMaker
    [SerializeField]
    public PlayMakerFSM exitMenuButton;
    private BoardBrand _boardBrand;

    private int _boardPrice;

    //item menus
    [SerializeField]
    public Vector3 objectOffset;
    [SerializeField]
    public Vector3 objectReflectionOffset;
    [SerializeField]
    public ItemMenu boardMenu;

    //board ui
    [SerializeField]
    public UISprite boardLogoSprite;
    [SerializeField]
    public UILabel boardModelLabel;
    [SerializeField]
    public UILabel boardDescriptionLabel;

    //grip ui
    [SerializeField]
    public UISprite gripLogoSprite;
    [SerializeField]
    public UILabel gripBrandLabel;
    [SerializeField]
    public UILabel gripModelLabel;

    //wheel ui
    [SerializeField]
    public UISprite wheelLogoSprite;
    [SerializeField]
    public UILabel wheelBrandLabel;
    [SerializeField]
    public UILabel wheelModelLabel;

    //truck ui
    [SerializeField]
    public UISprite truckLogoSprite;
    [SerializeField]
    public UILabel truckBrandLabel;
    [SerializeField]
    public UILabel truckModelLabel;

    [SerializeField]
    public UILabel boardPriceLabel;
    [SerializeField]
    public UILabel boardPriceLabelLerped;
    [SerializeField]
    public GameObject priceItems;

    [SerializeField]
    public UISprite star;
    [SerializeField]
    public UIButton boardPurchaseButton;
    [SerializeField]
    public UIButton boardPlayButton;

    private readonly Dictionary<BoardBrand, string> boardBrandLogoDict;
    private readonly Dictionary<GripBrand, string> gripBrandLogoDict;
    private readonly Dictionary<GripBrand, string> gripBrandDict;
    private readonly Dictionary<WheelBrand, string> wheelBrandLogoDict;
    private readonly Dictionary<WheelBrand, string> wheelBrandDict;
    private readonly Dictionary<TruckBrand, string> truckBrandLogoDict;
    private readonly Dictionary<TruckBrand, string> truckBrandDict;

    /// <summary>
    /// The lookups are filled in the constructor; an enum value left out throws
    /// KeyNotFoundException when set.
    /// </summary>
    public BoardItemUI()
    {
        var boardBrandLogos = new Dictionary<BoardBrand, string>();
        boardBrandLogos.Add(BoardBrand.toymachine, "Small_Mono_skateboard-toy-machine-logo-sk-board-stickers-skate-63663");
        boardBrandLogos.Add(BoardBrand.girl, "Small_Mono_girlLogoRed");
        boardBrandLogos.Add(BoardBrand.real, "Small_Mono_real-skateboards-logo-1500x1500");
        boardBrandLogos.Add(BoardBrand.foundation, "Foundation_Logo");
        boardBrandLogos.Add(BoardBrand.zero, "Zero_Logo_Long");
        boardBrandLogos.Add(BoardBrand.baker, "Baker_Logo");
        boardBrandLogos.Add(BoardBrand.deathwish, "Deathwish_Logo");
        boardBrandLogos.Add(BoardBrand.dgk, "Logo-DGK@2x");
        boardBrandLogos.Add(BoardBrand.revive, "Logo-Revive@2x");
        boardBrandLogoDict = boardBrandLogos;

        var gripBrandLogos = new Dictionary<GripBrand, string>();
        gripBrandLogos.Add(GripBrand.none, string.Empty);
        gripBrandLogos.Add(GripBrand.mob, "Logo-Mob@2x");
        gripBrandLogos.Add(GripBrand.shakejunt, "Logo-ShakeJunt2@2x");
        gripBrandLogos.Add(GripBrand.brostyle, "Logo-BroStyle@2x");
        gripBrandLogos.Add(GripBrand.amgrip, "Logo-Amgrip@2x");
        gripBrandLogoDict = gripBrandLogos;

        var gripBrands = new Dictionary<GripBrand, string>();
        gripBrands.Add(GripBrand.none, string.Empty);
        gripBrands.Add(GripBrand.mob, "MOB GRIP");
        gripBrands.Add(GripBrand.shakejunt, "SHAKE JUNT GRIP");
        gripBrands.Add(GripBrand.brostyle, "BRO STYLE GRIP");
        gripBrands.Add(GripBrand.amgrip, "AMGRIP");
        gripBrandDict = gripBrands;

        var wheelBrandLogos = new Dictionary<WheelBrand, string>();
        wheelBrandLogos.Add(WheelBrand.none, string.Empty);
        wheelBrandLogos.Add(WheelBrand.pig, "Logo-Pig@2x");
        wheelBrandLogos.Add(WheelBrand.spitfire, "Logo-Spitfire@2x");
        wheelBrandLogos.Add(WheelBrand.gold, "Logo-Gold@2x");
        wheelBrandLogos.Add(WheelBrand.force, "Logo-Force@2x");
        wheelBrandLogoDict = wheelBrandLogos;

        var wheelBrands = new Dictionary<WheelBrand, string>();
        wheelBrands.Add(WheelBrand.none, string.Empty);
        wheelBrands.Add(WheelBrand.pig, "PIG WHEELS");
        wheelBrands.Add(WheelBrand.spitfire, "SPITFIRE WHEELS");
        wheelBrands.Add(WheelBrand.gold, "GOLD WHEELS");
        wheelBrands.Add(WheelBrand.force, "FORCE WHEELS");
        wheelBrandDict = wheelBrands;

        var truckBrandLogos = new Dictionary<TruckBrand, string>();
        truckBrandLogos.Add(TruckBrand.none, string.Empty);
        truckBrandLogos.Add(TruckBrand.venture, "Logo-Venture@2x");
        truckBrandLogos.Add(TruckBrand.independent, "Logo-Independent@2x");
        truckBrandLogos.Add(TruckBrand.theeve, "Logo-Theeve@2x");
        truckBrandLogos.Add(TruckBrand.thunder, "Logo-Thunder@2x");
        truckBrandLogos.Add(TruckBrand.orion, "Logo-Orion@2x");
        truckBrandLogoDict = truckBrandLogos;

        var truckBrands = new Dictionary<TruckBrand, string>();
        truckBrands.Add(TruckBrand.none, string.Empty);
        truckBrands.Add(TruckBrand.venture, "VENTURE TRUCKS");
        truckBrands.Add(TruckBrand.independent, "INDEPENDENT TRUCKS");
        truckBrands.Add(TruckBrand.theeve, "THEEVE TRUCKS");
        truckBrands.Add(TruckBrand.thunder, "THUNDER TRUCKS");
        truckBrands.Add(TruckBrand.orion, "ORION TRUCKS");
        truckBrandDict = truckBrands;
    }

    /// <summary>
    /// The sprite name must exist in the atlas; MakePixelPerfect resizes the sprite to it.
    /// </summary>
    public BoardBrand boardLogo
    {
        get
        {
            return _boardBrand;
        }
        set
        {
            boardLogoSprite.spriteName = boardBrandLogoDict[value];
            _boardBrand = value;
            boardLogoSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Returns the logo sprite name, not a display name, unlike the grip, wheel and truck brand
    /// getters.
    /// </summary>
    public string boardBrand
    {
        get
        {
            return this.boardBrandLogoDict[this._boardBrand];
        }
    }

    public string modelFullText
    {
        get
        {
            return this.boardModelLabel.text + " " + this.boardDescriptionLabel.text;
        }
    }

    public string boardModel
    {
        get
        {
            return this.boardModelLabel.text;
        }
        set
        {
            boardModelLabel.text = value;
        }
    }

    public string boardDescription
    {
        get
        {
            return this.boardDescriptionLabel.text;
        }
        set
        {
            boardDescriptionLabel.text = value;
        }
    }

    /// <summary>
    /// Has no getter. The model label is hidden together with the brand when the value is none, and
    /// the none entries map to empty text.
    /// </summary>
    public GripBrand gripLogo
    {
        set
        {
            //if logo is none then make sprites and labels inactive
            this.gripModelLabel.enabled = gripBrandLabel.enabled = gripLogoSprite.enabled
                = (value != GripBrand.none);

            gripLogoSprite.spriteName = gripBrandLogoDict[value];
            gripBrandLabel.text = gripBrandDict[value];
            gripLogoSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Reads the label text, so it is empty for none.
    /// </summary>
    public string gripBrand
    {
        get
        {
            return this.gripBrandLabel.text;
        }
    }

    public string gripModel
    {
        get
        {
            return this.gripModelLabel.text;
        }
        set
        {
            this.gripModelLabel.text = value;
        }
    }

    public WheelBrand wheelLogo
    {
        set
        {
            //if logo is none then make sprites and labels inactive
            this.wheelModelLabel.enabled = wheelBrandLabel.enabled = wheelLogoSprite.enabled
                = (value != WheelBrand.none);

            wheelLogoSprite.spriteName = wheelBrandLogoDict[value];
            wheelBrandLabel.text = wheelBrandDict[value];
            wheelLogoSprite.MakePixelPerfect();
        }
    }

    public string wheelBrand
    {
        get
        {
            return this.wheelBrandLabel.text;
        }
    }

    public string wheelModel
    {
        get
        {
            return this.wheelModelLabel.text;
        }
        set
        {
            this.wheelModelLabel.text = value;
        }
    }

    public TruckBrand truckLogo
    {
        set
        {
            //if logo is none then make sprites and labels inactive
            this.truckModelLabel.enabled = truckBrandLabel.enabled = truckLogoSprite.enabled
                = (value != TruckBrand.none);

            truckLogoSprite.spriteName = truckBrandLogoDict[value];
            truckBrandLabel.text = truckBrandDict[value];
            truckLogoSprite.MakePixelPerfect();
        }
    }

    public string truckBrand
    {
        get
        {
            return this.truckBrandLabel.text;
        }
    }

    public string truckModel
    {
        get
        {
            return this.truckModelLabel.text;
        }
        set
        {
            this.truckModelLabel.text = value;
        }
    }

    /// <summary>
    /// The lerped label, if present, mirrors the price text.
    /// </summary>
    public int boardPrice
    {
        get
        {
            return this._boardPrice;
        }
        set
        {
            boardPriceLabel.text = value.ToString();
            this._boardPrice = value;
            if (boardPriceLabelLerped != null)
                boardPriceLabelLerped.text = boardPriceLabel.text;
        }
    }

    /// <summary>
    /// Buying clears the price text; setting false turns the price items back on but does not
    /// rewrite the price, so set boardPrice again afterwards.
    /// </summary>
    public bool isPurchased
    {
        set
        {
            if (value)
            {
                boardPurchaseButton.active = false;
                boardPlayButton.active = true;
                boardPriceLabel.text = string.Empty;
                priceItems.active = false;
                star.active = false;
            }
            else
            {
                boardPurchaseButton.active = true;
                boardPlayButton.active = false;
                priceItems.active = true;
                star.active = true;
            }
        }
    }

    /// <summary>
    /// Turning off the collider blocks taps as well as greying the button out.
    /// </summary>
    public bool isAffordable
    {
        set
        {
            if (value)
            {
                boardPurchaseButton.GetComponent<Collider>().enabled = true;
                boardPurchaseButton.SetState(UIButtonColor.State.Normal, true);
            }
            else
            {
                boardPurchaseButton.GetComponent<Collider>().enabled = false;
                boardPurchaseButton.SetState(UIButtonColor.State.Disabled, true);
            }
        }
    }

    /// <summary>
    /// Like isPurchased(true) but leaves priceItems as they are; false does nothing.
    /// </summary>
    public bool justPurchased
    {
        set
        {
            if (value)
            {
                this.boardPurchaseButton.active = false;
                this.boardPlayButton.active = true;
                this.boardPriceLabel.text = string.Empty;
                this.star.active = false;
            }
        }
    }
}
