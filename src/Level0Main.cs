using CielaSpike;
using UnityEngine;

/// <summary>
/// Main class at level0.
/// </summary>
public class Level0Main : MonoBehaviour
{
    #region Constants
    #endregion

    #region read -only propertise
    #endregion
    
    #region fields
    #endregion 

    #region overrides
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake () {
        // The game is initialized before the basic settings, and the UUID is generated before any
        // later scene needs it.
        GameManager.IntializeGame();
        SystemSettingManager.InitializeBasicSetting();
        SystemInformation.PreGenerateUUID();
    }

    /// <summary>
    /// Raises the loading begin event.
    /// </summary>
	private void Start ()
    {
        // Moves to Level1 on the first frame after Awake.
        Application.LoadLevel("Level1");
	}
    #endregion

    #region protected methods
    #endregion
    #region private methods
    /// <summary>
    /// Promotion this instance.
    /// </summary>
    private void Promotion()
    {
        if (SystemSettingManager.fox_plug_in_setting.plugin_switch == true)
        {
        }
    }
    #endregion
}
