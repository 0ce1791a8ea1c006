/*
 * Fills a shop card for one skateboard: brand logos, model and description labels, component
 * brands, price and purchase state. Each brand setter looks its enum value up in a table built in
 * the constructor and writes the result into a sprite or label. The string getters read back
 * whatever those labels currently show. The purchase, affordability and just-purchased setters
 * switch the buy and play buttons, price widgets and star between states. They store no flag, so
 * they are write-only.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardItemUI : MonoBehaviour
{

    //playMaker
    [SerializeField]
    public PlayMakerFSM exitMenuButton;
    /// <summary>
    /// Backing value for boardLogo. Only that setter writes it, so until it runs it holds the
    /// enum's default.
    /// </summary>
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

    /// <summary>
    /// These tables are filled once in the constructor and read with the indexer, so assigning any
    /// enum value without an entry throws KeyNotFoundException. The grip, wheel and truck tables
    /// map none to an empty string. The board table has no none entry.
    /// </summary>
    private readonly Dictionary<BoardBrand, string> boardBrandLogoDict;
    private readonly Dictionary<GripBrand, string> gripBrandLogoDict;
    private readonly Dictionary<GripBrand, string> gripBrandDict;
    private readonly Dictionary<WheelBrand, string> wheelBrandLogoDict;
    private readonly Dictionary<WheelBrand, string> wheelBrandDict;
    private readonly Dictionary<TruckBrand, string> truckBrandLogoDict;
    private readonly Dictionary<TruckBrand, string> truckBrandDict;

    /// <summary>
    /// The tables are built in the instance constructor, which runs before Unity calls Awake. Add
    /// throws if the same key is added twice.
    /// </summary>
    public BoardItemUI()
    {
        boardBrandLogoDict = new Dictionary<BoardBrand, string>();
        boardBrandLogoDict.Add(BoardBrand.toymachine, "Small_Mono_skateboard-toy-machine-logo-sk-board-stickers-skate-63663");
        boardBrandLogoDict.Add(BoardBrand.girl, "Small_Mono_girlLogoRed");
        boardBrandLogoDict.Add(BoardBrand.real, "Small_Mono_real-skateboards-logo-1500x1500");
        boardBrandLogoDict.Add(BoardBrand.foundation, "Foundation_Logo");
        boardBrandLogoDict.Add(BoardBrand.zero, "Zero_Logo_Long");
        boardBrandLogoDict.Add(BoardBrand.baker, "Baker_Logo");
        boardBrandLogoDict.Add(BoardBrand.deathwish, "Deathwish_Logo");
        boardBrandLogoDict.Add(BoardBrand.dgk, "Logo-DGK@2x");
        boardBrandLogoDict.Add(BoardBrand.revive, "Logo-Revive@2x");

        gripBrandLogoDict = new Dictionary<GripBrand, string>();
        gripBrandLogoDict.Add(GripBrand.none, string.Empty);
        gripBrandLogoDict.Add(GripBrand.mob, "Logo-Mob@2x");
        gripBrandLogoDict.Add(GripBrand.shakejunt, "Logo-ShakeJunt2@2x");
        gripBrandLogoDict.Add(GripBrand.brostyle, "Logo-BroStyle@2x");
        gripBrandLogoDict.Add(GripBrand.amgrip, "Logo-Amgrip@2x");

        gripBrandDict = new Dictionary<GripBrand, string>();
        gripBrandDict.Add(GripBrand.none, string.Empty);
        gripBrandDict.Add(GripBrand.mob, "MOB GRIP");
        gripBrandDict.Add(GripBrand.shakejunt, "SHAKE JUNT GRIP");
        gripBrandDict.Add(GripBrand.brostyle, "BRO STYLE GRIP");
        gripBrandDict.Add(GripBrand.amgrip, "AMGRIP");

        wheelBrandLogoDict = new Dictionary<WheelBrand, string>();
        wheelBrandLogoDict.Add(WheelBrand.none, string.Empty);
        wheelBrandLogoDict.Add(WheelBrand.pig, "Logo-Pig@2x");
        wheelBrandLogoDict.Add(WheelBrand.spitfire, "Logo-Spitfire@2x");
        wheelBrandLogoDict.Add(WheelBrand.gold, "Logo-Gold@2x");
        wheelBrandLogoDict.Add(WheelBrand.force, "Logo-Force@2x");

        wheelBrandDict = new Dictionary<WheelBrand, string>();
        wheelBrandDict.Add(WheelBrand.none, string.Empty);
        wheelBrandDict.Add(WheelBrand.pig, "PIG WHEELS");
        wheelBrandDict.Add(WheelBrand.spitfire, "SPITFIRE WHEELS");
        wheelBrandDict.Add(WheelBrand.gold, "GOLD WHEELS");
        wheelBrandDict.Add(WheelBrand.force, "FORCE WHEELS");

        truckBrandLogoDict = new Dictionary<TruckBrand, string>();
        truckBrandLogoDict.Add(TruckBrand.none, string.Empty);
        truckBrandLogoDict.Add(TruckBrand.venture, "Logo-Venture@2x");
        truckBrandLogoDict.Add(TruckBrand.independent, "Logo-Independent@2x");
        truckBrandLogoDict.Add(TruckBrand.theeve, "Logo-Theeve@2x");
        truckBrandLogoDict.Add(TruckBrand.thunder, "Logo-Thunder@2x");
        truckBrandLogoDict.Add(TruckBrand.orion, "Logo-Orion@2x");

        truckBrandDict = new Dictionary<TruckBrand, string>();
        truckBrandDict.Add(TruckBrand.none, string.Empty);
        truckBrandDict.Add(TruckBrand.venture, "VENTURE TRUCKS");
        truckBrandDict.Add(TruckBrand.independent, "INDEPENDENT TRUCKS");
        truckBrandDict.Add(TruckBrand.theeve, "THEEVE TRUCKS");
        truckBrandDict.Add(TruckBrand.thunder, "THUNDER TRUCKS");
        truckBrandDict.Add(TruckBrand.orion, "ORION TRUCKS");
    }

    /// <summary>
    /// Swaps the logo sprite by name, then resizes the sprite to its image size with
    /// MakePixelPerfect. The resize therefore picks up the new image.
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
    /// Returns the logo sprite name for the stored brand, not a display caption. It looks
    /// _boardBrand up again rather than reading the sprite.
    /// </summary>
    public string boardBrand
    {
        get
        {
            return this.boardBrandLogoDict[this._boardBrand];
        }
    }

    /// <summary>
    /// Model and description joined by one space; labels "X" and "Y" give "X Y".
    /// </summary>
    public string modelFullText
    {
        get
        {
            return this.boardModelLabel.text + " " + this.boardDescriptionLabel.text;
        }
    }

    /// <summary>
    /// Model and description live only in their labels, with no separate field, so the getters
    /// return whatever text the label shows.
    /// </summary>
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
    /// Assigning none blanks the sprite name and brand text as well as hiding the logo and both
    /// labels; any other value shows all three. The model label's text is left as it was, so
    /// gripModel must be set separately.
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
    /// Returns the caption last written by gripLogo, which is empty after none.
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

    /// <summary>
    /// Same pattern as gripLogo: none hides and empties the wheel logo and brand label, and any
    /// other value shows them.
    /// </summary>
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

    /// <summary>
    /// Returns the caption text written by wheelLogo.
    /// </summary>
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

    /// <summary>
    /// Same pattern for trucks. Every TruckBrand used must appear in both truck tables or the
    /// indexer throws.
    /// </summary>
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

    /// <summary>
    /// Returns the caption text written by truckLogo.
    /// </summary>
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
    /// Stores the number and writes it as text to the price label. The second label, if assigned,
    /// copies that text, so 10 shows as "10" on both.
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
    /// True hides the buy button, price widgets and star, shows the play button and empties the
    /// price label. False shows them again but does not restore the label's text, so boardPrice
    /// must be assigned again afterwards to display a price.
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
    /// Turning the collider off stops the purchase button receiving clicks, and SetState gives it
    /// the matching normal or disabled look. The button needs a Collider component for this to
    /// work.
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
    /// Like isPurchased = true, but priceItems is left as it is. Assigning false does nothing, so
    /// this cannot undo a purchase display.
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
