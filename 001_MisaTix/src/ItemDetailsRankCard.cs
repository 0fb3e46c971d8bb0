/*
 * Shows one rank numeral in the popup's rank picker and keeps its highlight in step with the
 * context's selectedRank. A click writes the rank to the shared ItemDetailsContext. Each Update
 * compares the context's rank with this card's and sets the border colour. When the card newly
 * becomes selected, a SpringPanel moves the parent UIScrollView to bring it into view. While the
 * context has no rank, the card stays unselected.
 */
using System;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class ItemDetailsRankCard : MonoBehaviour {
	public ItemDetailsContext dialogContext { get; set; }
	public UILabel label;

	public UISprite borderSprite;
	public Color normalBorderColor;
	public Color selectedBorderColor;
	private UIScrollView _scrollView;

	private sbyte _rank;
	public int rank {
		get {
			return _rank;
		}
		set {
			// The rank must be a valid NUMERALS index; the GameObject name is the two-digit rank
			// and its numeral, e.g. 4 gives 04- followed by NUMERALS[4].
			_rank = (sbyte)value;
			label.text = Util.NUMERALS[_rank];
			name = string.Format("{0:D2}-{1}", _rank, Util.NUMERALS[_rank]);
		}
	}
	private bool _isSelected;
	private bool _centerOnSelected;

	private void ScrollToSelected() {
		var cachedPanel = _scrollView;
		// Bounds are relative to the scroll view; constrain is the offset that would pull them
		// inside the panel's clip region.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_scrollView.transform, transform);
		Vector3 constrain = cachedPanel.panel.CalculateConstrainOffset(bounds.min, bounds.max);
		float baseTop = cachedPanel.panel.baseClipRegion.y;
		float topTestDepth = baseTop + Mathf.Round(_scrollView.bounds.max.y) + cachedPanel.panel.clipSoftness.y;
		float baseBottom = Mathf.Round(_scrollView.bounds.min.y);
		float bottomTestDepth = baseBottom + Mathf.Round(_scrollView.bounds.min.y) - _scrollView.panel.clipSoftness.y;
		
		// A card more than one unit above the clip center takes the first branch and one less than
		// one unit the second; each springs by the constraint offset when past its edge test, else
		// centers the card.
		if (bounds.center.y - _scrollView.panel.finalClipRegion.y > 1f) {
			this.LogD(string.Format("---ABOVE CENTER--- constraint:{0} magnitude: {1}", constrain, constrain.sqrMagnitude));
			this.LogD(string.Format("spring panel test: {0}", topTestDepth));
			if (bounds.center.y > topTestDepth) {
				if (Mathf.RoundToInt(constrain.y) != 0) {
					this.LogD("-- SPRING PANEL --");
					Vector3 pos = _scrollView.transform.localPosition + constrain;
					pos += bounds.center;
					pos.x = Mathf.Round(pos.x);
					pos.y = Mathf.Round(pos.y);
					SpringPanel.Begin(_scrollView.panel.gameObject, pos, 16);
				}
			}
			else {
				this.LogD("-- center on child --");
				Transform pTrans = _scrollView.panel.cachedTransform;
				Vector3[] corners = _scrollView.panel.worldCorners;
				Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
				Vector3 cardCenter = pTrans.InverseTransformPoint (transform.position);
				Vector3 pointCenter = pTrans.InverseTransformPoint (panelCenter);
				Vector3 move = cardCenter - pointCenter;
				// Axes the scroll view cannot move along are zeroed, so centering scrolls only in
				// its own direction.
				if (!_scrollView.canMoveHorizontally) move.x = 0f;
				if (!_scrollView.canMoveVertically) move.y = 0f;
				move.z = 0f;
				SpringPanel.Begin(_scrollView.panel.cachedGameObject, pTrans.localPosition - move, 16);
			}
		} else if (bounds.center.y - _scrollView.panel.finalClipRegion.y < 1f) {
			this.LogD("---BELOW CENTER---");
			if (bounds.center.y < bottomTestDepth) {
				if (Mathf.RoundToInt(constrain.y) != 0) {
					this.LogD("-- SPRING PANEL --");
					Vector3 pos = bounds.center - _scrollView.transform.localPosition + constrain;
					pos.x = 0f;
					Mathf.Round(pos.x);
					pos.y = Mathf.Round(pos.y);
					SpringPanel.Begin(_scrollView.panel.gameObject, pos, 16);
				}
			}
			else {
				this.LogD("-- center on child --");
				Transform pTrans = _scrollView.panel.cachedTransform;
				Vector3[] corners = _scrollView.panel.worldCorners;
				Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
				Vector3 cardCenter = pTrans.InverseTransformPoint (transform.position);
				Vector3 pointCenter = pTrans.InverseTransformPoint (panelCenter);
				Vector3 move = cardCenter - pointCenter;
				if (!_scrollView.canMoveHorizontally) move.x = 0f;
				if (!_scrollView.canMoveVertically) move.y = 0f;
				move.z = 0f;
				SpringPanel.Begin(_scrollView.panel.cachedGameObject, pTrans.localPosition - move, 16);
			}
		}
	}

	private void OnClick() {
		dialogContext.selectedRank = _rank;
		// With these flags set here, the next Update scrolls at once.
		_centerOnSelected = true;
		_isSelected = true;
	}

	private void Start() {
		_scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	private void Update() {
		// dialogContext must be set before the first Update; the popup sets it right after
		// creating the card.
		if (!dialogContext.hasRank) {
			borderSprite.color = normalBorderColor;
			_isSelected = false;
			_centerOnSelected = false;
		}
		else {
			// A card that has just become selected, by click or by a rank set elsewhere, scrolls
			// once; a card whose rank was replaced drops its highlight.
			if (!_isSelected && dialogContext.selectedRank == rank) {
				_centerOnSelected = true;
				_isSelected = true;
			}
			else if(_isSelected && dialogContext.selectedRank != rank){
				_isSelected = false;
				_centerOnSelected = false;
			}
			borderSprite.color = _isSelected ? selectedBorderColor : normalBorderColor;
			if (_centerOnSelected) {
				_centerOnSelected = false;
				ScrollToSelected();
			}
		}

	}
}
