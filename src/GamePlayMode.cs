namespace Pserver
{
	/// <summary>
	/// GameManager.GamePlayMode の値
	/// </summary>
	public enum GamePlayMode
	{
		Normal		= 1,
		Tutorial	= 2
	}
}
