using Spellbook.Unity.SBUI;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(SBUIButton))]
public class ResourceExchangeButton : MonoBehaviour
{
    public UILabel quantityLabel;
    public UILabel costLabel;

    private int _quantity;
    private int _cost;

    /// <summary>
    /// Gets or sets the quantity to buy or sell
    /// </summary>
    public int quantity
    {
        get { return _quantity; }
        set
        {
            _quantity = value;
            // The sign always shows: 5 gives "+5", -5 gives "-5", and 0 gives "+0" (the first
            // section covers zero).
            quantityLabel.text = string.Format("{0:+0.#;-0.#}", _quantity);
        }
    }

    /// <summary>
    /// Gets or sets the cost to buy or profit form selling
    /// </summary>
    public int cost
    {
        get { return _cost; }
        set
        {
            _cost = value;
            // Buys are passed a negative cost, so they read like "-$40"; sale proceeds read
            // "+$40".
            costLabel.text = string.Format("{0:+$0.#;-$0.#}", _cost);
        }
    }

    void Awake()
    {
        quantityLabel.text = string.Empty;
        costLabel.text = string.Empty;
    }
}
