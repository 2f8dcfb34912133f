/*
 * Shows and hides a modal box with a title, a message and an OK button by changing sprite alphas,
 * not by activating or deactivating objects. Start makes the OK button call Close. okAction adds
 * one extra click handler and swaps out any earlier one, and Close removes that handler again.
 * okAction is set after Start has run, because Start's assignment replaces the button's whole
 * click list.
 */
using UnityEngine;

public class MessageBox : Translatable
{

    //蒙板
    public UISprite mask;
    public UILabel titleLabel;
    public UILabel messageLabel;
    public UISprite okButton;

    /// <summary>
    /// The handler most recently added through okAction, kept so it can be removed later.
    /// </summary>
    private UIEventListener.VoidDelegate _func;
    public UIEventListener.VoidDelegate okAction
    {
        set
        {
            if (okButton.gameObject != null)
            {
                // Only one extra handler is kept: a new value first removes the previous one, so
                // setting okAction twice does not stack handlers.
                if (_func == null)
                {
                    UIEventListener.Get(okButton.gameObject).onClick += value;
                }              
                else
                {
                    UIEventListener.Get(okButton.gameObject).onClick -= _func;
                    UIEventListener.Get(okButton.gameObject).onClick += value;
                }
                _func = value;
            }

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
        UIEventListener.Get(okButton.gameObject).onClick = Close;
        okButton.GetComponentInChildren<UILabel>().text = T("OK");
    }

    void Update()
    {

    }

    public void Open()
    {
        // mask is optional; when present it is shown at half opacity behind the box.
        if (mask != null)
        {
            mask.alpha = 0.5f;
        }
        GetComponent<UISprite>().alpha = 1f;
    }

    public void Close(GameObject o)
    {
        if (mask != null)
        {
            mask.alpha = 0;
        }
        // The box stays active while hidden; only its alpha drops to zero.
        GetComponent<UISprite>().alpha = 0;
        if (_func != null)
        {
            // Removing the okAction handler leaves only Close on the button until okAction is set
            // again.
            UIEventListener.Get(okButton.gameObject).onClick -= _func;
            _func = null;
        }
    }
}
