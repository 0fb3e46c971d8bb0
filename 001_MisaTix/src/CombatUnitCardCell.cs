/*
 * Draws one combat unit card. State flags and hull values set from outside become icons, a
 * cooldown label, border and background colours, a hull label tinted by percentage, and a fading
 * flash when hull rises or falls. UpdateVisuals applies all of these in one pass after the base
 * class. The flash compares hull with the value seen at the previous update, and a freshly spawned
 * card takes its first hull without flashing. Awake creates the alpha tween only when dmgFlash is
 * assigned, and every flash path checks dmgFlash first.
 */
using UnityEngine;
using MisaTix.Library;

public class CombatUnitCardCell : UnitCardCellBase
{
    public UISprite grappleIcon;
    public UISprite stunnedIcon;
    public UISprite attackTargetIcon;
    public UISprite dmgFlash;
    public float dmgFlashDuration = 0.1f;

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
    
    private readonly Color _hullYellow = new Color(1.0f, 1.0f, 0.0f);
    private readonly Color _hullOrange = new Color(1.0f, 0.68f, 0.0f);
    private readonly Color _hullRed = new Color(1.0f, 0.0f, 0.0f);

    /// <summary>
    /// Hull at the last UpdateVisuals, used as the baseline for the flash direction.
    /// </summary>
    private float _prevHull;
    private float _flashHideTime;
    /// <summary>
    /// Set by OnSpawned, so the first update after spawning adopts the current hull instead of
    /// comparing with a stale one.
    /// </summary>
    private bool _newlySpawned;
    private TweenAlpha _dmgFlashTweener;

    #region Automatic Properties

    public float hull { get; set; }
    public float maxHull { get; set; }
    public float cooldownRemaining { get; set; }

    public string attackTimerLabelText
    {
        get
        {
            if(attackTimerLabel != null)
            {
                return attackTimerLabel.text;
            }
            return string.Empty;
        }
        set
        {
            if (attackTimerLabel != null)
            {
                attackTimerLabel.text = value;
            }
        }
    }

    public bool isFollowTarget { get; set; }
    public bool isAttackTarget { get; set; }
    public bool isGrappled { get; set; }
    public bool isStunned { get; set; }

    public RelationType relationType { get; set; }

    #endregion

    /// <summary>
    /// Clears the state flags and sets the relation to neutral. Hull and cooldown values are left
    /// as they are.
    /// </summary>
    public override void ResetVisuals()
    {
        backgroundColor = normalBackground;

        isFollowTarget = false;
        isAttackTarget = false;
        isGrappled = false;
        isStunned = false;

        relationType = RelationType.NEUTRAL;
    }

    public override void UpdateVisuals()
    {
        base.UpdateVisuals();

        // For example, a reused card now showing a unit with 500 hull, whose _prevHull is still
        // 120, would otherwise flash as a heal.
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

        // Unlike the grapple and stun icons, attackTargetIcon and attackTimerLabel are used
        // without a null check, so they must be assigned.
        attackTargetIcon.enabled = isAttackTarget;

        // The timer shows only for the attack target with more than 0.01 s left. For example, 2.36
        // is shown as 2.4.
        attackTimerLabel.enabled = isAttackTarget && cooldownRemaining > 0.01f;
        if (attackTimerLabel.enabled)
        {
            attackTimerLabel.text = string.Format("{0:n1}", cooldownRemaining);
        }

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
            dmgFlash.alpha = 0.0f;
        }

        _newlySpawned = true;
    }

    protected override void Awake()
    {
        base.Awake();

        if (dmgFlash == null) { return; }

        // The tween fades the flash alpha from 1 to 0 over one second and stays disabled until a
        // flash plays it.
        _dmgFlashTweener = dmgFlash.gameObject.AddComponent<TweenAlpha>();
        _dmgFlashTweener.enabled = false;
        _dmgFlashTweener.duration = 1.0f;
        _dmgFlashTweener.from = 1.0f;
        _dmgFlashTweener.to = 0.0f;
    }

    private void UpdateDmgFlash()
    {
        if (dmgFlash == null) { return; }
        
        // A rise in hull plays the heal look and a fall plays the hit look. Equal hull leaves the
        // flash alone. Either way, the baseline moves to the current hull.
        if (_prevHull < hull)
        {
            dmgFlash.color = dmgFlashHealColor;
            dmgFlash.spriteName = dmgFlashHealIcon;
            _dmgFlashTweener.ResetToBeginning();
            _dmgFlashTweener.PlayForward();
        }
        else if(_prevHull > hull)
        {
            dmgFlash.color = dmgFlashHitColor;
            dmgFlash.spriteName = dmgFlashHitIcon;
            _dmgFlashTweener.ResetToBeginning();
            _dmgFlashTweener.PlayForward();
        }
        _prevHull = hull;
    }

    private void SetHullTextColor()
    {
        // For example, hull 450 of 1000 gives 45, which is at least 20 but under 50, so the label
        // turns orange. When maxHull is 0, a hull of 0 gives NaN, which fails every test and turns
        // red.
        var pcnt = 100.0f * (hull / maxHull);
        if (pcnt >= 90)
        {
            hullLabel.color = Color.white;
        }
        else if (pcnt >= 50)
        {
            hullLabel.color = _hullYellow;
        }
        else if (pcnt >= 20f)
        {
            hullLabel.color = _hullOrange;
        }
        else
        {
            hullLabel.color = _hullRed;
        }

        // Hull is shown rounded to a whole number with group separators.
        hullLabel.text = string.Format("{0:n0}", hull);
    }

    private void SetBorderColor()
    {
        switch(relationType)
        {
            case RelationType.FRIEND: 
                borderColor = allyBorder;
                break;
            case RelationType.NEUTRAL:
                borderColor = neutralBorder;
                break;
            case RelationType.ENEMY:
                borderColor = enemyBorder;
                break;
            case RelationType.SELF:
                borderColor = selfBorder;
                break;
            // Relation values not listed here get the neutral border.
            default:
                borderColor = neutralBorder;
                break;
        }
    }

    /// <summary>
    /// Priority is grappled, then stunned, then follow target, then attack target. For example, a
    /// stunned attack target shows the stunned background.
    /// </summary>
    private void SetBackgroundColor()
    {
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
