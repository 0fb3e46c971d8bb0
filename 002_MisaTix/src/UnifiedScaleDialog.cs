/*
 * Settings dialog with four sliders: UI scale, entity list scale, chat font size and event log
 * font size. OnShow reads each current value and maps it onto the slider's 0 to 1 range. The
 * onChange handlers wired in OnAwake map the slider back into the value's range and apply it to
 * the scaler or view. Font sizes are also written to the social settings. Default buttons only set
 * the slider value and leave applying it to the change handlers. OnHide saves all account data
 * when an account manager exists.
 */
using MisaTix.Unity;
using MisaTix.Unity.SettingsUI;
using MisaTix.Unity.UI;
using UnityEngine;

public class UnifiedScaleDialog : DialogBase
{
    public UISlider uiScaleSlider;
    public UILabel uiScaleThumbLabel;
    public UISlider entityListScaleSlider;
    public UILabel entityListScaleThumbLabel;
    public UISlider chatFontSizeSlider;
    public UILabel chatFontSizeThumbLabel;
    public UISlider eventLogFontSizeSlider;
    public UILabel eventLogFontSizeThumbLabel;
    /// <summary>
    /// The scale multiplier bounds are overwritten from the scalers in OnShow, so inspector values
    /// for them are replaced.
    /// </summary>
    public float minUiScaleMultiplier;
    public float maxUiScaleMultiplier;
    public float minEntityListScaleMultiplier;
    public float maxEntityListScaleMultiplier;
    public int defaultChatFontSize;
    /// <summary>
    /// The font-size bounds stay as set on the component; each maps an integer size linearly onto 0
    /// to 1.
    /// </summary>
    public int minChatFontSize;
    public int maxChatFontSize;
    public int defaultEventLogFontSize;
    public int minEventLogFontSize;
    public int maxEventLogFontSize;
    /// <summary>
    /// Resolved through AdjustableScale.GetScaler in OnShow; the UI scaler must be found, but the
    /// entity list scaler may be missing.
    /// </summary>
    public string uiScalerAlias;
    public string entityListScalerAlias;

    private AdjustableScale _uiScaler;
    private AdjustableScale _entityListScaler;
    private ChatScrollView _chatScrollView;

    protected override void OnShow()
    {
        base.OnShow();
        _uiScaler = AdjustableScale.GetScaler(uiScalerAlias);
        // Refreshed from the scaler so that the slider math in this dialog uses the scaler's own
        // range.
        minUiScaleMultiplier = _uiScaler.min;
        maxUiScaleMultiplier = _uiScaler.max;
        // The slider maps to a scale as min + (max - min) * value. This line inverts that, so value
        // 0 is the minimum scale.
        uiScaleSlider.value = (_uiScaler.initialValue - minUiScaleMultiplier) / (maxUiScaleMultiplier - minUiScaleMultiplier);
        uiScaleSlider.ForceUpdate();

        _entityListScaler = AdjustableScale.GetScaler(entityListScalerAlias);
        // When the entity list scaler is absent, its slider keeps its old value and its change
        // handler does nothing.
        if (_entityListScaler)
        {
            minEntityListScaleMultiplier = _entityListScaler.min;
            maxEntityListScaleMultiplier = _entityListScaler.max;
            // With min 0.8, max 1.2 and initialValue 1.0, the slider is set to (1.0 - 0.8) / 0.4 =
            // 0.5.
            entityListScaleSlider.value = (_entityListScaler.initialValue - minEntityListScaleMultiplier) / (maxEntityListScaleMultiplier - minEntityListScaleMultiplier);
            entityListScaleSlider.ForceUpdate();
        }
        
        var chatDialog = DialogManager.GetDialog<ChatDialog>();
        _chatScrollView = chatDialog.view;
        // The cast applies to the numerator before dividing, so size 14 in a 10 to 20 range gives
        // 4 / 10 = 0.4 rather than an integer 0.
        chatFontSizeSlider.value = (float)(_chatScrollView.paragraphFontSize - minChatFontSize) / (maxChatFontSize - minChatFontSize);
        chatFontSizeSlider.ForceUpdate();

        eventLogFontSizeSlider.value = (float)(EventLog.Instance.eventLogView.fontSize - minEventLogFontSize) / (maxEventLogFontSize - minEventLogFontSize);
        eventLogFontSizeSlider.ForceUpdate();
    }

    public void OnUiScaleDefaultClicked()
    {
        // Places the slider where the mapping yields 1.0x; with min 0.5 and max 1.5 that is 0.5.
        uiScaleSlider.value = (1.0f - _uiScaler.min) / (_uiScaler.max - _uiScaler.min);
    }

    public void OnEntityListScaleDefaultClicked()
    {
        if (_entityListScaler)
        {
            entityListScaleSlider.value = (1.0f - _entityListScaler.min) / (_entityListScaler.max - _entityListScaler.min);
        }
    }

    public void OnChatFontSizeDefaultClicked()
    {
        // The configured default size is converted to a slider position with the same linear
        // mapping used in OnShow.
        chatFontSizeSlider.value = (float)(defaultChatFontSize - minChatFontSize) / (maxChatFontSize - minChatFontSize);
    }

    public void OnEventLogFontSizeDefaultClicked()
    {
        eventLogFontSizeSlider.value = (float)(defaultEventLogFontSize - minEventLogFontSize) / (maxEventLogFontSize - minEventLogFontSize);
    }

    private void OnUiScaleChange()
    {
        // UIProgressBar.current is the slider raising onChange, so each handler reacts only to its
        // own slider.
        if (UIProgressBar.current != uiScaleSlider)
        {
            return;
        }

        // With min 0.5 and max 1.5, a slider value of 0.25 gives 0.5 + 1.0 * 0.25 = 0.75x.
        float scale = _uiScaler.min + ((_uiScaler.max - _uiScaler.min) * UIProgressBar.current.value);
        _uiScaler.UpdateScale(scale);
        uiScaleThumbLabel.text = string.Format("{0:n2}x", scale);
    }

    private void OnEntityListScaleChange()
    {
        // Also returns when OnShow found no entity list scaler.
        if (UIProgressBar.current != entityListScaleSlider || !_entityListScaler)
        {
            return;
        }

        float scale = _entityListScaler.min + ((_entityListScaler.max - _entityListScaler.min) * UIProgressBar.current.value);
        _entityListScaler.UpdateScale(scale);
        entityListScaleThumbLabel.text = string.Format("{0:n2}x", scale);
    }

    private void OnChatFontSizeChange()
    {
        if (UIProgressBar.current != chatFontSizeSlider)
        {
            return;
        }

        // The cast truncates: with 10 to 20 and value 0.47 the size is (int)14.7 = 14, and 20 is
        // reached only at value 1.
        int fontSize = (int)(minChatFontSize + ((maxChatFontSize - minChatFontSize) * UIProgressBar.current.value));
        _chatScrollView.paragraphFontSize = fontSize;
        // Written to the social settings as well as applied to the live chat view.
        TibProxy.mySettings.Social.chatFontSize = fontSize;
        chatFontSizeThumbLabel.text = string.Format("{0}", fontSize);
    }

    private void OnEventLogFontSizeChange()
    {
        if (UIProgressBar.current != eventLogFontSizeSlider)
        {
            return;
        }

        // Uses the same mapping and truncation as the chat font size.
        int fontSize = (int)(minEventLogFontSize + ((maxEventLogFontSize - minEventLogFontSize) * UIProgressBar.current.value));
        EventLog.Instance.eventLogView.fontSize = fontSize;
        TibProxy.mySettings.Social.eventLogFontSize = fontSize;
        eventLogFontSizeThumbLabel.text = string.Format("{0}", fontSize);
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        // Handlers are added once here and nothing shown removes them, so they stay attached while
        // the dialog is hidden.
        EventDelegate.Add(uiScaleSlider.onChange, OnUiScaleChange);
        EventDelegate.Add(entityListScaleSlider.onChange, OnEntityListScaleChange);
        EventDelegate.Add(chatFontSizeSlider.onChange, OnChatFontSizeChange);
        EventDelegate.Add(eventLogFontSizeSlider.onChange, OnEventLogFontSizeChange);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Without an account manager nothing is saved here, so changes made in this session are
        // not persisted by this dialog.
        if (TibProxy.accountManager != null)
        {
            TibProxy.accountManager.SaveAll();
        }
    }
    
    /// <summary>
    /// Registers nothing; the slider events are wired in OnAwake.
    /// </summary>
    protected override void OnRegisterEventHandlers()
    {
    }

    protected override void OnUnRegisterEventHandlers()
    {
    }
}
