// Stand-in for the Google AdWords conversion tracking plug-in: sends nothing.
namespace SydaBex
{
	public class GoogleAdWordsPlugin
	{
		public void SendEventTracking(string conversionId, string label) { }
	}
}
