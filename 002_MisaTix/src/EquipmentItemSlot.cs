/*
 * Equipment slot for one item type. SetItem shows the item's name and loads its icon
 * asynchronously. Passing null instead clears the slot back to the type name and disables the
 * collider, so the slot cannot be clicked. Disabling the component also clears the slot and
 * unloads any icon texture.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;

[RequireComponent(typeof(Spellbook.Unity.SBUI.SBUIButton)), RequireComponent(typeof(BoxCollider))]
public class EquipmentItemSlot : MonoBehaviour
{
    public ItemType itemType;
    public string resourcePath = "items";

    private UITexture _itemIcon;
    private UILabel _itemLabel;
    private BoxCollider _collider;
    private EquipmentItem _item;

    public void SetItem( EquipmentItem item ) {
        // Passing the item already shown does nothing, so its icon is not reloaded.
        if ( _item != item ) {
            _item = item;

            if ( _item == null ) {
                Clear();
                _collider.enabled = false;
                return;
            }

            _collider.enabled = true;
            _itemIcon.enabled = true;

            var sb = new StringBuilder();
            item.AppendName( sb );
            _itemLabel.text = sb.ToString();

            // The icon arrives at least one frame later, and until then the previous texture stays
            // visible.
            StartCoroutine( LoadItemTexture() );
        }
    }

    private void Awake() {
        _itemIcon = GetComponentInChildren<UITexture>();
        _itemLabel = GetComponentInChildren<UILabel>();
        _collider = GetComponent<BoxCollider>();

        // With no item, the label shows the name of the slot's ItemType.
        _itemLabel.text = itemType.ToString();
    }

    private void OnDisable() {
        Clear();
    }

    private void Clear() {
        this.LogD( "----------------- Clearing equipment slot" );
        _item = null;
        _itemLabel.text = this.itemType.ToString();
        _itemIcon.enabled = false;

        // The texture is detached from the UITexture before it is unloaded.
        if ( _itemIcon.mainTexture != null ) {
            var tempTex = _itemIcon.mainTexture;
            _itemIcon.mainTexture = null;
            Resources.UnloadAsset( tempTex );
        }
    }

    private System.Collections.IEnumerator LoadItemTexture() {
        string fileName = string.Format( "{0}/{1}", this.resourcePath, _item.Icon.ToString() );
        this.LogD( "------ loading item: " + fileName );
        var request = Resources.LoadAsync( fileName );
        yield return request;
        var tex = request.asset as Texture2D;
        // A failed or non-texture load leaves the current icon texture untouched.
        if ( tex == null ) {
            this.LogD( "did not load " + fileName );
            yield break;
        }
        _itemIcon.mainTexture = tex;
    }
}
