/*
 * Draws a combat unit card from state pushed into its properties. That state covers icons for
 * grapple, stun and attack target, a cooldown timer, a border colour by relation, a background by
 * status, and hull text coloured by percentage. UpdateVisuals compares the current hull with the
 * last value it saw to play a heal or hit flash, which fades through a tween created in Awake.
 * OnSpawned marks the card so that its first update records the hull without flashing.
 */
using UnityEngine;
using MisaTix.Library;
using MisaTix.Unity;

/// <summary>
/// Provides interface for updating ship card visuals
/// </summary>
public class CombatUnitCardCell : UnitCardCellBase
{
	public float dmgFlashDuration = 0.1f;

	public UISprite grappleIcon;
	public UISprite stunnedIcon;
	public UISprite attackTargetIcon;
	public UISprite dmgFlash;
	public UILabel hullLabel;
	public UILabel attackTimerLabel;

	public Color selfBorder;
	public Color allyBorder;
	public Color neutralBorder;
	public Color enemyBorder;

	public Color normalBackground;
	public Color followTargetBackground;
	public Color attackTargetBackground;
	public Color grappledBackground;
	public Color stunnedBackground;

	public string dmgFlashHealIcon;
	public string dmgFlashHitIcon;

	public Color dmgFlashHitColor;
	public Color dmgFlashHealColor;

	/// <summary>
	/// Text colours for the lower hull bands chosen in SetHullTextColor.
	/// </summary>
	readonly Color _hullYellow = new Color(255f / 255f, 255f / 255f, 0f / 255f);
	readonly Color _hullOrange = new Color(255f / 255f, 0.68f, 0f / 255f);
	readonly Color _hullRed = new Color(255f / 255f, 0f / 255f, 0f / 255f);
	float _prevHull;
	float _flashHideTime;

	/// <summary>
	/// Set by OnSpawned so the first update syncs _prevHull instead of flashing against an older
	/// hull value.
	/// </summary>
	bool _newlySpawned;
	TweenAlpha _dmgFlashTweener;

	public float hull { get; set; }
	public float maxHull { get; set; }
	public float cooldownRemaining { get; set; }

	public string attackTimerLabelText
	{
		get { return attackTimerLabel != null ? attackTimerLabel.text : string.Empty; }
		set
		{
			if (attackTimerLabel != null) attackTimerLabel.text = value;
		}
	}

	public bool isFollowTarget { get; set; }
	public bool isAttackTarget { get; set; }
	public bool isGrappled { get; set; }
	public bool isStunned { get; set; }

	public RelationType relationType { get; set; }

	/// <summary>
	/// Hull, maxHull and cooldown are not reset here.
	/// </summary>
	public override void ResetVisuals()
    {
        backgroundColor = normalBackground;
        isFollowTarget = false;
        isAttackTarget = false;
        isGrappled = false;
        isStunned = false;
        relationType = RelationType.Neutral;
    }

	public override void UpdateVisuals()
	{
		base.UpdateVisuals();
		if (_newlySpawned)
		{
            _prevHull = hull;
		    _newlySpawned = false;
		}

        if (null != grappleIcon)
		{
    		grappleIcon.gameObject.SetActive(isGrappled);
		}

        if (null != stunnedIcon)
        {
            stunnedIcon.gameObject.SetActive(isStunned);
        }

		attackTargetIcon.enabled = isAttackTarget;

		// The timer shows only for the attack target with more than 0.01 s left. {0:n1} gives one
		// decimal, so 2.36 shows as 2.4.
		attackTimerLabel.enabled = isAttackTarget && cooldownRemaining > 0.01f;

		if (attackTimerLabel.enabled)
			attackTimerLabel.text = string.Format("{0:n1}", cooldownRemaining);

	    UpdateDmgFlash();
        SetBorderColor();
        SetBackgroundColor();
        SetHullTextColor();
	}

    public override void OnSpawned()
    {
        base.OnSpawned();
        if (dmgFlash != null)
        {
            dmgFlash.alpha = 0;
        }
        _newlySpawned = true;
    }

	protected override void Awake()
	{
		base.Awake();
        if (dmgFlash == null) { return; }
        // The tween is added to dmgFlash's object. It fades alpha from 1 to 0 over one second.
        _dmgFlashTweener = dmgFlash.gameObject.AddComponent<TweenAlpha>();
        // Stays disabled until a hull change replays it.
        _dmgFlashTweener.enabled = false;
        _dmgFlashTweener.duration = 1f;
        _dmgFlashTweener.from = 1f;
        _dmgFlashTweener.to = 0f;
	}

    private void UpdateDmgFlash()
    {
        if (dmgFlash != null)
		{
			// A rising hull plays the heal flash and a falling hull plays the hit flash, each
			// restarted from full alpha. An unchanged hull plays nothing.
			if (_prevHull < hull)
			{
				dmgFlash.color = dmgFlashHealColor;
				dmgFlash.spriteName = dmgFlashHealIcon;
                _dmgFlashTweener.ResetToBeginning();
			    _dmgFlashTweener.PlayForward();
			}
			else if (_prevHull > hull)
			{
				dmgFlash.color = dmgFlashHitColor;
				dmgFlash.spriteName = dmgFlashHitIcon;
                _dmgFlashTweener.ResetToBeginning();
			    _dmgFlashTweener.PlayForward();
			}
            _prevHull = hull;
		}
	}

	private void SetHullTextColor()
	{
		// Example: 450 of 1000 is 45%, which falls in the 20–50 band and shows orange. With
		// maxHull 0 the ratio is infinite, which shows white, or NaN when hull is also 0, which
		// fails every test and shows red.
		float hullPct = 100f * (hull / maxHull);
		if (hullPct >= 90f)
		{
			hullLabel.color = Color.white;
		}
		else if (hullPct >= 50f)
		{
			hullLabel.color = _hullYellow;
		}
		else if (hullPct >= 20f)
		{
			hullLabel.color = _hullOrange;
		}
		else
		{
			hullLabel.color = _hullRed;
		}

		// n0 rounds to a whole number with group separators, for example 1234.6 as 1,235 in an
		// English culture.
		hullLabel.text = string.Format("{0:n0}", hull);
	}

	private void SetBorderColor()
	{
		switch (relationType)
		{
			case RelationType.FRIEND:
				borderColor = allyBorder;
				break;
			case RelationType.Neutral:
				borderColor = neutralBorder;
				break;
			case RelationType.Enemy:
				borderColor = enemyBorder;
				break;
            case RelationType.SELF:
				borderColor = selfBorder;
				break;
			// Any other relation falls back to the neutral border.
			default:
				borderColor = neutralBorder;
				break;
		}
	}

	private void SetBackgroundColor()
	{
		// Priority runs grappled, then stunned, follow target and attack target, else normal; only
		// the first matching state colours the background.
		if (isGrappled)
		{
			backgroundColor = grappledBackground;
		}
		else if (isStunned)
        {
            backgroundColor = stunnedBackground;
        }
		else if (isFollowTarget)
		{
			backgroundColor = followTargetBackground;
		}
		else if (isAttackTarget)
		{
			backgroundColor = attackTargetBackground;
		}
		else
		{
			backgroundColor = normalBackground;
		}
	}
}
