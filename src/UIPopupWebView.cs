/*
 * Popup that shows a web page. Awake activates the web view object, and SetWebView stores the URL,
 * subscribes to the controller's load event and asks the controller to display the page.
 */
using UnityEngine;


public class UIPopupWebView : UIPopup
{
    public GameObject go_webview;

    public WebViewController co_web_view_controller;

    public string url;
    private void Awake()
    {
        this.go_webview.SetActive(true);

    }

    // Use this for initialization
    void Start()
    {

    }

    public void SetWebView(string _url)
    {
        url = _url;
        this.co_web_view_controller.OnLoaded += OnWebviewLoaded;
        this.co_web_view_controller.WebViewScreen(url);
    }

    public void OnWebviewLoaded()
    {
    }
}
