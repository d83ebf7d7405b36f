using UnityEngine;
using UnityEngine.UI;
using Assets.Code;
using TMPro;
using Assets.Code.Interface;

/// <summary>
/// One trade order row: it holds the price and stock and keeps the typed amount within gold and
/// stock.
/// </summary>
public class ResourceLineItemUI : MonoBehaviour {

    public TMP_InputField orderAmt;
    private int price;
    private int availableAmount;
    internal FreeResourceType rtype;
    public Image resourceImage;
    public TextMeshProUGUI priceUI;
    public TextMeshProUGUI availableUI;
    public TextMeshProUGUI costUI;
    internal bool buy = true;

    public void Set(FreeResourceType r, int price, int available)
    {
        resourceImage.sprite = Player.inst.resourceTextures[(int)r];
        priceUI.SetText("{0}", price);
        availableUI.SetText("{0}", available);
        costUI.SetText("{0}", 0);
        orderAmt.text = "0";
        rtype = r;
        this.price = price;
        this.availableAmount = available;
    }

    public int GetOrderAmount()
    {
        int result = 0;
        // Text that does not parse, such as an empty field, counts as an order of zero.
        int.TryParse(orderAmt.text, out result);
        return result;
    }

    public int GetCost()
    {
        return GetOrderAmount() * price;
    }

    public ResourceAmount GetOrderedResources()
    {
        return ResourceAmount.Make(rtype, GetOrderAmount());
    }
    
    // Use this for initialization
	void Start () {
       // Make it so that typing while this window is up doesn't cause global hotkeys
        orderAmt.onSelect.AddListener(delegate (string val)
        {
            GameState.inst.AlphaNumericHotkeysEnabled = false;
            ClampOrder();
        });

        //Re-enable hotkeys when text input is stopped.
        orderAmt.onEndEdit.AddListener(delegate (string val) {
            GameState.inst.AlphaNumericHotkeysEnabled = true;
            ClampOrder();
        });
    }

    /// <summary>
    /// Runs every frame as well as on select and end of edit, so the amount is corrected even while
    /// the player is typing.
    /// </summary>
    void ClampOrder()
    {
        int amt = GetOrderAmount();
        if (amt < 0)
            orderAmt.text = "0";
        if (buy == true)
        {
            int cost = GetCost();
            
            if (cost > Player.inst.PlayerLandmassOwner.Gold)
            {
                // Integer division rounds down, so with 95 gold at a price of 10 the order becomes
                // 9, costing 90.
                int amtYouCanAfford = Player.inst.PlayerLandmassOwner.Gold / price;
                orderAmt.text = amtYouCanAfford.ToString();
            }
        }
        else
        {
            //Not a sell form right now, this is more restrictive to be safe.  Maybe in the future we will sell things directly to marketplacers...
        }
        // Stock is checked last, so the order is at most the smaller of what can be afforded and
        // what is there.
        if (availableAmount < GetOrderAmount())
            orderAmt.text = availableAmount.ToString();
        costUI.SetText("{0}", GetCost());
    }

    internal void UpdateAvailable(int available)
    {
        availableAmount = available;
        availableUI.SetText("{0}", availableAmount);
        ClampOrder();
    }

	// Update is called once per frame
	void Update () {
        ClampOrder();
	}
}
