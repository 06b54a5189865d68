// Stand-in for the web view plug-in (WebViewObject): keeps the page asked for, shows nothing.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string msg);

	Callback mCallback;
	public string url;
	public bool visibility;

	public void Init(Callback cb, string authorizationKey) { mCallback = cb; }

	public void LoadURL(string url) { this.url = url; }

	public void EvaluateJS(string js) { }

	public void SetVisibility(bool v) { visibility = v; }

	// What the page's script sends through Unity.call (its close button sends "close").
	public void Call(string msg) { if (mCallback != null) mCallback(msg); }
}
