/*
 * Shows a modal alert that fills the title, tips and confirm texts and slides its panel up from
 * 600 units below. It also places an item in the item container: either an instantiated prefab or
 * an Image built from a texture. Both public ShowAlert overloads first finish any running panel
 * tween, then build the item and pass on to the private ShowAlert, which stores the callback and
 * starts the slide-in. OnConfirm and OnClose share that callback and the item. Closing slides the
 * panel back down, and only when that tween completes are the callback cleared, the item destroyed
 * and the object deactivated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AlertPanel : MonoBehaviour 
{
    [SerializeField]
    private Transform panel;

    [SerializeField]
    private Transform itemContainer;

    [SerializeField]
    private Text tipsText;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text confirmText;

    private GameObject item;
    private Action confirmCallback;

    public bool Cancelable
    {
        get
        {
            // Reads and writes the interactable flag of the Button on this same GameObject, looked
            // up on every access.
            return GetComponent<Button>().interactable;
        }
        set 
        {
            GetComponent<Button>().interactable = value;
        }
    }

    public void ShowAlert(GameObject itemPrefab, string title, string tips, string confirm, Action confirmCallback)
    {
        // A close still running ends now, so it takes its own item and not this one.
        panel.DOKill(true);
        item = Instantiate(itemPrefab, itemContainer);
        this.ShowAlert(title, tips, confirm, confirmCallback);
    }

    public void ShowAlert(Texture2D texture, Vector3 localScale, string title, string tips, string confirm, Action confirmCallback)
    {
        panel.DOKill(true);
        item = new GameObject ("Image", typeof(Image));
        item.transform.SetParent (itemContainer);
        // The sprite covers the whole texture with a centred pivot (0.5, 0.5).
        item.GetComponent<Image>().sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), 0.5f * Vector3.one);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale    = localScale;

        this.ShowAlert(title, tips, confirm, confirmCallback);
    }

    private void ShowAlert(string title, string tips, string confirm, Action confirmCallback)
    {
        this.confirmCallback = confirmCallback;
        this.titleText.text = title;
        this.tipsText.text  = tips;
        confirmText.text = confirm;

        gameObject.SetActive (true);

        panel.transform.localPosition = Vector3.down * 600;
        panel.DOLocalMove (Vector3.zero, 0.2f);
    }

    public void OnConfirm()
    {
        // The callback is copied first because the close tween's completion clears the field. It
        // runs right away, before the slide-out ends.
        var func = this.confirmCallback;
        OnClose ();

        if (func != null) {
            func ();
        }
    }

    public void OnClose()
    {
        panel.DOLocalMove (Vector3.down * 600, 0.2f).onComplete = delegate() {
            confirmCallback = null;
            Destroy(item);
            gameObject.SetActive (false);
        };
    }
}
