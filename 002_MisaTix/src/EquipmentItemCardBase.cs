/*
 * Shared base for pooled equipment item cards in a scroll view. InitializeCard binds an item, and
 * optionally an ItemViewContext, and names the GameObject after the item. Refresh redraws through
 * UpdateVisuals, which loads the icon from Resources and which subclasses extend. Awake caches the
 * widget and makes sure a UIToggle exists. OnSpawned and OnDespawned bracket each reuse from the
 * pool, and despawn clears the item and unloads the icon. The action methods are virtual hooks;
 * only AuctionItem acts here, by opening a CreateAuctionDialog for the item.
 */
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;

public abstract class EquipmentItemCardBase : GeneralScrollViewCardBase
{
    public string resourcePath = "items";

    public UITexture itemIcon;
    public UIToggle toggle;

    protected UIWidget mWidget;
    protected bool mIsEquipped;

    public ItemViewContext viewContext { get; set; }

    public bool isToggle {
        get { return toggle.enabled; }
        // When the toggle field is empty, the setter adds a UIToggle first, so the value always
        // lands on a component. The getter does no such check.
        set {
            if ( !toggle ) {
                toggle = gameObject.AddComponent<UIToggle>();
            }
            toggle.enabled = value;
        }
    }

    public bool toggleOptionCanBeNone {
        get { return toggle.optionCanBeNone; }
        set {
            if ( !toggle ) {
                toggle = gameObject.AddComponent<UIToggle>();
            }
            toggle.optionCanBeNone = value;
        }
    }

    public EquipmentItem item { get; protected set; }

    public virtual bool isEquipped {
        get { return mIsEquipped; }
        set {
            if ( value ) {
                // Equipped cards get a leading underscore in their GameObject name. item must
                // already be set.
                gameObject.name = "_" + item.LongName;
            }
            else {
                gameObject.name = item.LongName;
            }

            mIsEquipped = value;
        }
    }

    public virtual void InitializeCard( EquipmentItem itm, ItemViewContext ctx ) {
        viewContext = ctx;
        InitializeCard( itm );
    }

    public virtual void InitializeCard( EquipmentItem itm ) {
        item = itm;
        name = item.LongName;
    }

    public override void Refresh() {
        UpdateVisuals();
    }

    protected virtual void UpdateVisuals() {
        LoadItemTexture();
    }

    public virtual void AuctionItem() {
        DialogManager.ShowDialog<CreateAuctionDialog>( new object[] { this.item } );
    }

    public virtual void ItemToBank() {
    }

    public virtual void ItemToInventory() {
    }

    public virtual void ItemToGarrison() {
    }

    public virtual void EquipItem() {
    }

    public virtual void UnEquipItem() {
    }

    public virtual void UpgradeItem() {
    }

    public virtual void JettisonItem() {
    }

    public virtual void BuyItem() {
    }

    public virtual void SellItem() {
    }

    protected void LoadItemTexture() {
        // The path is resourcePath followed by a slash and the icon name, so resourcePath "items"
        // and an icon named X give "items/X".
        string fileName = string.Format( "{0}/{1}", this.resourcePath, item.Icon.ToString() );
        var tex = Resources.Load<Texture2D>( fileName );
        // If the texture is missing, the message is logged and the icon keeps whatever texture it
        // had.
        if ( tex == null ) {
            this.LogD( "did not load " + fileName );
            return;
        }
        itemIcon.mainTexture = tex;
    }

    protected void UnloadItemTexture() {
        var tex = itemIcon.mainTexture;
        itemIcon.mainTexture = null;
        Resources.UnloadAsset( tex );
    }

    protected virtual void Awake() {
        mWidget = GetComponent<UIWidget>();
        toggle = GetComponent<UIToggle>();

        if ( !toggle ) {
            toggle = gameObject.AddComponent<UIToggle>();
        }
    }

    protected virtual void OnSpawned() {
        this.LogD( "Spawning - " + name );
    }

    protected virtual void OnDespawned() {
        this.LogD( "Despawning - " + name );
        // Resets the name to a fixed placeholder, so a pooled card no longer carries its last
        // item's name.
        name = "EquipmentItemCard (Clone)";
        item = null;
        mIsEquipped = false;
        UnloadItemTexture();
    }
}
