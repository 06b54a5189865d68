/*
 * Shows a URL in a native web view and turns messages sent by the page into game navigation.
 * WebViewScreen sets up the view with a message callback and an authorization key, then loads the
 * trimmed URL. It then injects script that makes the page's close button send "close" and finally
 * makes the view visible.
 */
using UnityEngine;

public class WebViewController : MonoBehaviour
{
    public WebViewObject webViewObject;

    public DelegateOnClickCloseBtn OnClickCloseBtn;
	public delegate void DelegateOnClickCloseBtn();
	public DelegateOnLoaded OnLoaded;
	public delegate void DelegateOnLoaded();

	public void WebViewScreen(string _url)
	{
        // Trim throws if the URL is null.
        _url = _url.Trim();

		webViewObject.Init((msg) =>
		{
			// Messages are lower-cased first, so "Close" and "close" both match; any message not
			// listed below is ignored.
			msg = msg.ToLower();

			switch(msg)
			{
				case "close":
					// onClicked is reset before the popup closes, so the scene is no longer marked
					// as clicked once the popup is gone.
					GameManager.CurrentUiStateScene.onClicked = false;
					GameManager.CurrentUiStateScene.ClosePopup();
					break;
				case "quest":
					GameManager.CurrentUiStateScene.GotoScene("QuestMenu", true);
					break;
				case "gacha":
					GameManager.CurrentUiStateScene.GotoScene("GachaMenu", true);
					break;
				case "title":
					GameManager.CurrentUiStateScene.GotoScene("Title2", true);
					break;
				case "lobi":
					CommunityBridge.officialCommunityHandler();
					break;
			}
		}, SystemInformation.GetrAuthorizationKey());
        webViewObject.LoadURL(_url);


		// The script waits for the page's load event before looking up the .closeBtn element. It
		// cancels that element's default click action and sends "close" back to the callback
		// above.
		string js = @"
            window.addEventListener('load', loaded, false);
            function loaded () {
				document.querySelector('.closeBtn').addEventListener('click', clicked, false);
            }
			function clicked (e) {
				e.preventDefault();
				Unity.call('close');
			}
		";
		webViewObject.EvaluateJS(js);


		webViewObject.SetVisibility(true);
		transform.localScale = new Vector3(Screen.height, Screen.width, 1);
	}
}
