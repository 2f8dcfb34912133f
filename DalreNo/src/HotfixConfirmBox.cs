using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using DalreNo;

/// <summary>
/// A reusable OK/Cancel dialog. It is shown and hidden through the panel alpha, not by activating
/// the object.
/// </summary>
public class HotfixConfirmBox : Translatable
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private UISprite okButton;
    [SerializeField]
    private UISprite cancelButton;

    public UIEventListener.VoidDelegate okAction
    {
        set
        {
            if (okButton.gameObject != null)
            {
                // Only the most recent handler stays attached. The previous one is removed first,
                // so setting it again never stacks callbacks.
                if (_func_ok == null)
                {
                    UIEventListener.Get(okButton.gameObject).onClick += value;
                }else
                {
                    UIEventListener.Get(okButton.gameObject).onClick -= _func_ok;                   
                    UIEventListener.Get(okButton.gameObject).onClick += value;
                }
                _func_ok = value;
            }
        }
    }
    public UIEventListener.VoidDelegate cancelAction
    {
        set
        {
            if (cancelButton.gameObject != null)
            {
                if (_func_cancel == null)
                {
                    UIEventListener.Get(cancelButton.gameObject).onClick += value;
                }
                else
                {
                    UIEventListener.Get(cancelButton.gameObject).onClick -= _func_cancel;                
                    UIEventListener.Get(cancelButton.gameObject).onClick += value;
                }
                _func_cancel = value;
            }
        }
    }

    private UIEventListener.VoidDelegate _func_ok;
    private UIEventListener.VoidDelegate _func_cancel;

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

        // Close is attached first, so it runs on both buttons. Later handlers are added beside it
        // with += and do not replace it.
        UIEventListener.Get(okButton.gameObject).onClick = Close;
        UIEventListener.Get(cancelButton.gameObject).onClick = Close;

        okButton.GetComponentInChildren<UILabel>().text= T("OK");
        cancelButton.GetComponentInChildren<UILabel>().text=T("Cancel");
    }

    public void Open()
    {
        GetComponent<UIPanel>().alpha = 1;
    }

    public void Close(GameObject o)
    {
        GetComponent<UIPanel>().alpha = 0;

        // Closing removes the one-time callbacks, so a handler set for one showing never fires on
        // the next.
        if (_func_ok != null)
        {
            UIEventListener.Get(okButton.gameObject).onClick -= _func_ok;
            _func_ok = null;
        }
        if (_func_cancel != null)
        {
            UIEventListener.Get(cancelButton.gameObject).onClick -= _func_cancel;
            _func_cancel = null;
        }
    }
    public void CloseokButton()
    {
        okButton.gameObject.SetActive(false);
    }

    public void HidecancelButton()
    {
        cancelButton.alpha = 0;
    }

    public void ClearokButtonDelegate()
    {
        // This clears every click handler, including Close, so the OK button no longer hides the
        // dialog.
        UIEventListener.Get(okButton.gameObject).onClick = null;
    }
}
