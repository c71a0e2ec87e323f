/*
 * Abstract base for list buttons. Subclasses fill in the picture, the main view and the label, and
 * raise ClickEvent through SendClickEvent. Start caches the box collider and the UIButton.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public abstract class ItemButton : MonoBehaviour {
    protected BoxCollider _collider;
    protected UIButton _button;

    protected string _id;

    public delegate void ItemDelegate(ItemButton sender);
    public event ItemDelegate ClickEvent;

    public abstract void SetPicture(Texture2D texture);
    public abstract void SetMainView(Texture2D texture);
    public abstract void SetLabel(string text);

    void Start(){
        _collider = GetComponent<BoxCollider>();
        _button = GetComponent<UIButton>();
    }

    public virtual string Id{
        get { return _id; }
        set { _id = value; }
    }

    public virtual void Switch(bool state){
        // Looks up the UIButton on each call instead of using _button, so it also works before
        // Start has run.
        GetComponent<UIButton>().isEnabled = state;
    }

    protected virtual void SendClickEvent(){
        if(ClickEvent != null){
            ClickEvent(this);
        }
    }
}
