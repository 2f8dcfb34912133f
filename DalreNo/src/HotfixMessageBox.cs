using UnityEngine;
using DalreNo;

/// <summary>
/// A reusable OK dialog, HotfixConfirmBox without the cancel button. It is shown and hidden through
/// the panel alpha.
/// </summary>
public class HotfixMessageBox : Translatable
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private UISprite okButton;

    private UIEventListener.VoidDelegate _func_ok;

    public UIEventListener.VoidDelegate okAction
    {
        set
        {
            // Unhook the previous action first, so each new value replaces the old handler on the
            // button instead of stacking beside it.
            if (_func_ok != null)
            {
                UIEventListener.Get(okButton.gameObject).onClick -= _func_ok;
            }
            UIEventListener.Get(okButton.gameObject).onClick += value;
            _func_ok = value;
        }
    }

    public string title
    {
        get
        {
            return titleLabel.text;
        }
        set
        {
            titleLabel.text = value;
        }
    }

    public string message
    {
        get
        {
            return messageLabel.text;
        }
        set
        {
            messageLabel.text = value;
        }
    }

    void Start()
    {
        // Close stays subscribed for the box's whole lifetime; okAction only ever adds or removes
        // its own handler.
        UIEventListener.Get(okButton.gameObject).onClick += Close;
        okButton.GetComponentInChildren<UILabel>().text = T("OK");
    }

    /// <summary>
    /// Hides by alpha rather than deactivating, and drops the OK action, so an action set through
    /// okAction runs for one click only.
    /// </summary>
    public void Close(GameObject o)
    {
        GetComponent<UIPanel>().alpha = 0;
        if (_func_ok != null)
        {
            UIEventListener.Get(okButton.gameObject).onClick -= _func_ok;
            _func_ok = null;
        }
    }
}
