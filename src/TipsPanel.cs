/*
 * A one-shot tips overlay. GetPanel creates it under a canvas, and ShowPanel stores a callback and
 * shows it. The first key press or any touch hides it, runs the callback once and destroys it,
 * since the hidden object gets no further Update.
 */
using System;
using UnityEngine;

public class TipsPanel : MonoBehaviour
{
    private Action closeCallback;

    void Update()
    {
        if (Input.anyKeyDown || Input.touchCount > 0)
        {
            ClosePanel();
        }
    }

    void ClosePanel()
    {
        gameObject.SetActive(false);
		
        if (closeCallback != null)
        {
            closeCallback();
        }
		
        Destroy(gameObject);
    }

    public void ShowPanel(Action closeCallback = null)
    {
        this.closeCallback = closeCallback;
        gameObject.SetActive(true);
    }

    public static TipsPanel GetPanel(GameObject tipsPanelPrefab, Canvas canvas)
    {
        return Instantiate(tipsPanelPrefab, canvas.transform).GetComponent<TipsPanel>();
    }
}
