/*
 * Holds a trade amount and its money effect for one market button, and writes each to its label
 * with a sign whenever it is set.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Spellbook.Unity.SBUI.SBUIButton))]
public class ResourceExchangeButton : MonoBehaviour {

	public UILabel quantityLabel = null;
	public UILabel costLabel = null;

	int _quantity = 0;
	public int quantity
	{
		get {  return _quantity; } 
		set	{
				_quantity = value;
				// For example, 5 shows "+5" and -3 shows "-3"; zero uses the first section and
				// shows "+0".
				quantityLabel.text = string.Format("{0:+0.#;-0.#}", _quantity); 
			}
	}

	int _cost = 0;
	public int cost 
	{
		get {  return _cost; } 
		// For example, 25 shows "+$25" and -10 shows "-$10".
		set {  _cost = value; costLabel.text = string.Format("{0:+$0.#;-$0.#}", _cost); }
	}
	
	void Awake()
	{
		quantityLabel.text = string.Empty;
		costLabel.text = string.Empty;
	}

}
