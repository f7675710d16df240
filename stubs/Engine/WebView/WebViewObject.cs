// Stand-in for unity-webview's WebViewObject: no browser here, so it keeps the page's URL, margins and visibility, and hands the page's messages to the Init callback.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    private Action<string> callback;

    public string url { get; private set; }
    public bool visibility { get; private set; }
    public int marginLeft, marginTop, marginRight, marginBottom;

    public void Init(Action<string> cb, int mode)
    {
        callback = cb;
    }

    public void LoadURL(string url)
    {
        this.url = url;
    }

    public void SetVisibility(bool v)
    {
        visibility = v;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        marginLeft = left;
        marginTop = top;
        marginRight = right;
        marginBottom = bottom;
    }

    // Scripts can't run without a page engine; the page's side answers through CallFromJS.
    public void EvaluateJS(string js)
    {
    }

    // Where the page's window.Unity.call(msg) arrives.
    public void CallFromJS(string message)
    {
        if (callback != null)
        {
            callback(message);
        }
    }
}
