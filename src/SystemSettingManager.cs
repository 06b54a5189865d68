/*
 * Holds per-environment configuration: server addresses and ports, plug-in switches and IDs, a URL
 * scheme, and build output values, all chosen by one integer environment code. Each nested
 * settings class overrides one hook per environment, and SetData sends codes 1 to 4 to those
 * hooks. SystemSettingManager keeps one static instance of each, and InitializeBasicSetting
 * applies APPLICATION_ENVIRONMENT to the runtime groups. Some hooks also write static fields of
 * other classes. Download URLs do not depend on the environment but come from strings passed in
 * later, and the build values are applied separately by InitializeBuildSetting.
 */
using SydaBex;

/// <summary>
/// Base for every settings group. The four hooks are empty, so a subclass that overrides only some
/// environments keeps its current field values for the others.
/// </summary>
public class SystemSettingData
{
    protected virtual void SetDevelopSetting(){}
    protected virtual void SetStagingSetting() {}
    protected virtual void SetPrereleaseSetting() {}
    protected virtual void SetProductionSetting() {}

    /// <summary>
    /// Maps 1 to develop, 2 to staging, 3 to prerelease and 4 to production; for example,
    /// SetData(4) on ApiSetting runs SetProductionSetting. Any other value, including 0, matches no
    /// case and changes nothing.
    /// </summary>
    public void SetData(int _environment)
    {
        switch(_environment)
        {
            case 1:
                this.SetDevelopSetting();
                break;
            case 2:
                this.SetStagingSetting();
                break;
            case 3:
                this.SetPrereleaseSetting();
                break;
            case 4:
                this.SetProductionSetting();
                break;
        }
    }

    /// <summary>
    /// Only the production hook turns plugin_switch on; the ID string is the same in all four
    /// environments.
    /// </summary>
    public class FoxPlugInSetting : SystemSettingData
    {
        public bool plugin_switch;
        public string tutorial_conversion_id = string.Empty;

        protected override void SetDevelopSetting()
        {
            this.plugin_switch = false;
			this.tutorial_conversion_id = "FOX_TUTORIAL_CONVERSION_ID";
        }
        protected override void SetStagingSetting()
        {
            this.plugin_switch = false;
			this.tutorial_conversion_id = "FOX_TUTORIAL_CONVERSION_ID";
        }
        protected override void SetPrereleaseSetting()
        {
            this.plugin_switch = false;
			this.tutorial_conversion_id = "FOX_TUTORIAL_CONVERSION_ID";
        }
        protected override void SetProductionSetting()
        {
            this.plugin_switch = true;
			this.tutorial_conversion_id = "FOX_TUTORIAL_CONVERSION_ID";
        }
    }

    /// <summary>
    /// Every environment turns the switch on. Besides storing project_no, each hook copies it into
    /// the static RemotePushNotificationPlugin.PROJECT_ID, so calling SetData also changes that
    /// shared value.
    /// </summary>
    public class GoogleCloudMessagingSetting : SystemSettingData
    {
        public bool plugin_switch;
        public string project_no = string.Empty;
        protected override void SetDevelopSetting()
        {
            this.plugin_switch = true;
            this.project_no = "GCM_DEV_PROJECT_NUMBER";
            RemotePushNotificationPlugin.PROJECT_ID = this.project_no;
        }
        protected override void SetStagingSetting()
        {
            this.plugin_switch = true;
            this.project_no = "GCM_STG_PROJECT_NUMBER";
            RemotePushNotificationPlugin.PROJECT_ID = this.project_no;
        }
        protected override void SetPrereleaseSetting()
        {
            this.plugin_switch = true;
            this.project_no = "GCM_PROJECT_NUMBER";
            RemotePushNotificationPlugin.PROJECT_ID = this.project_no;
        }
        protected override void SetProductionSetting()
        {
            this.plugin_switch = true;
            this.project_no = "GCM_PROJECT_NUMBER";
            RemotePushNotificationPlugin.PROJECT_ID = this.project_no;
        }
    }

    /// <summary>
    /// Only production turns the switch on. Prerelease clears both ID and label to empty, and
    /// staging differs from develop only in its label.
    /// </summary>
    public class GoogleAdwordsPlugInSetting : SystemSettingData
    {
        public bool plugin_switch;
        public string tutorial_conversion_id = string.Empty;
        public string tutorial_conversion_label = string.Empty;

        protected override void SetDevelopSetting()
        {
            this.plugin_switch = false;
            this.tutorial_conversion_id = "ADWORDS_CONVERSION_ID";
            this.tutorial_conversion_label = "ADWORDS_TUTORIAL_CONVERSION_LABEL";
        }
        protected override void SetStagingSetting()
        {
            this.plugin_switch = false;
            this.tutorial_conversion_id = "ADWORDS_CONVERSION_ID";
            this.tutorial_conversion_label = "ADWORDS_STG_TUTORIAL_CONVERSION_LABEL";
        }
        protected override void SetPrereleaseSetting()
        {
            this.plugin_switch = false;
            this.tutorial_conversion_id = string.Empty;
            this.tutorial_conversion_label = string.Empty;
        }
        protected override void SetProductionSetting()
        {
            this.plugin_switch = true;
            this.tutorial_conversion_id = "ADWORDS_CONVERSION_ID";
            this.tutorial_conversion_label = "ADWORDS_TUTORIAL_CONVERSION_LABEL";
        }
    }

    /// <summary>
    /// Prerelease and production share one host, and every url keeps its trailing slash.
    /// </summary>
    public class ApiSetting : SystemSettingData
    {
        public string url;
        protected override void SetDevelopSetting()
        {
            this.url = "dev.game-api.example/";
        }
        protected override void SetStagingSetting()
        {
            this.url = "stg.game-api.example/";
        }
        protected override void SetPrereleaseSetting()
        {
            this.url = "game-api.example/";
        }
        protected override void SetProductionSetting()
        {
            this.url = "game-api.example/";
        }
    }

    /// <summary>
    /// The four environments differ only in url. Port, appId and version are the same in all of
    /// them, and prerelease and production share one address.
    /// </summary>
    public class PhotonSetting : SystemSettingData
    {
        public string url;
        public int port;
        public string appId;
        public string version;

        protected override void SetDevelopSetting()
        {
			this.url = "203.0.113.1";
            this.port = 5061;
            this.appId = "EvolveMaster";
            this.version = "1.0";
        }
        protected override void SetStagingSetting()
        {
			this.url = "203.0.113.2";
            this.port = 5061;
            this.appId = "EvolveMaster";
            this.version = "1.0";
        }
        protected override void SetPrereleaseSetting()
        {
            this.url = "203.0.113.3";
            this.port = 5061;
            this.appId = "EvolveMaster";
            this.version = "1.0";
        }
        protected override void SetProductionSetting()
        {
            this.url = "203.0.113.3";
            this.port = 5061;
            this.appId = "EvolveMaster";
            this.version = "1.0";
        }
    }

    /// <summary>
    /// No hooks are overridden here, so SetData leaves this group unchanged. url comes only from
    /// SetSetting, and the token and env fields keep their initial values.
    /// </summary>
    public class ContentsDownloadAssetBundleSetting : SystemSettingData
    {
        /*ダウンロードURL*/
        public string url;
        /*ファイルのダウンロードリクエストに付属させる値、トークンIDキー*/
        public string token_key = "token_user_id";
        /*ファイルのダウンロードリクエストに付属させる値、開発環境だからID固定!*/
        public string token_id = "1";
        /*開発用選択用キー*/
        public string env_key = "env";
        public string env = "evolve_develop";

        public void SetSetting(string _url)
        {
            // Appends the subfolder with no separator, so "abc/" gives "abc/Encryption/" and the
            // base needs its own trailing slash. A null base gives just "Encryption/".
            this.url = _url + "Encryption/";
        }
    }

    /// <summary>
    /// Stores the given URL as it is; like the asset-bundle group, this class ignores SetData.
    /// </summary>
    public class ContentsDownloadImageSetting : SystemSettingData
    {
        public string url;

        public void SetSetting(string _url)
        {
            this.url = _url;
        }
    }

    /// <summary>
    /// Develop, staging and production are overridden but prerelease is not, so SetData(3) leaves
    /// path, identifier and product_name as they were (null on a fresh instance).
    /// </summary>
    public class BuildPlayerSetting : SystemSettingData
    {
        public string path;
        public string identifier;
        public string product_name;

        protected override void SetDevelopSetting()
        {
            /*出力先のファイルパスだバージョンの横の括弧の中は開発/stg/検証でかえるようにおねがいします*/
            this.path = "./build/Android/Dev/evolve_dev.apk";
            this.identifier = "jp.sydabex.crossspirits.dev";
            this.product_name = "(開発)クロスピ";
        }
        protected override void SetStagingSetting()
        {
            /*出力先のファイルパスだバージョンの横の括弧の中は開発/stg/検証でかえるようにおねがいします*/
            this.path = "./build/Android/Stg/evolve_stg.apk";
            this.identifier = "jp.sydabex.crossspirits.stg";
            this.product_name = "(検証)クロスピ";
        }
        protected override void SetProductionSetting()
        {
            /*出力先のファイルパスだバージョンの横の括弧の中は開発/stg/検証でかえるようにおねがいします*/
            this.path = "./build/Android/Prd/evolve.apk";
            this.identifier = "jp.sydabex.crossspirits";
            this.product_name = "クロスピ";
        }
    }

	/// <summary>
	/// Has no fields of its own; each hook writes CommunityBridge.scheme directly, and prerelease
	/// and production share one scheme.
	/// </summary>
	public class LobiSetting : SystemSettingData
    {
        protected override void SetDevelopSetting()
        {
			CommunityBridge.scheme = "dev.crossspirits://";
        }
        protected override void SetStagingSetting()
        {
			CommunityBridge.scheme = "stg.crossspirits://";
        }
        protected override void SetPrereleaseSetting()
        {
			CommunityBridge.scheme = "crossspirits://";
        }
        protected override void SetProductionSetting()
        {
			CommunityBridge.scheme = "crossspirits://";
        }
    }
}

/// <summary>
/// Static holder of one instance per settings group. The instances are created when the type is
/// initialised, but their values stay at their defaults until the matching Initialize method runs.
/// </summary>
public static class SystemSettingManager
{
    /*１＝開発環境、２＝検証環境、３＝予備役環境、４＝本番環境*/
    public const int APPLICATION_ENVIRONMENT = 4;

    /*アプリケーションの初期設定を決定する時に使うのであって切り替えには使えません!!*/
    public static SystemSettingData.ApiSetting api_setting = new SystemSettingData.ApiSetting();
    /*アプリケーションの初期設定を決定する時に使うのであって切り替えには使えません!!*/
    public static SystemSettingData.PhotonSetting photon_setting = new SystemSettingData.PhotonSetting();
    /*初期設定が決まらない可能性があるのでビルドプレイヤー前に手動で切り替えてください*/
    public static SystemSettingData.ContentsDownloadAssetBundleSetting download_asset_bundle_setting = new SystemSettingData.ContentsDownloadAssetBundleSetting();
    public static SystemSettingData.ContentsDownloadImageSetting download_image_setting = new SystemSettingData.ContentsDownloadImageSetting();
    /// <summary>
    /// No initial value is given here. InitializeBuildSetting calls SetData on this field, so an
    /// instance has to be assigned to it first.
    /// </summary>
    public static SystemSettingData.BuildPlayerSetting build_player_setting;
    public static SystemSettingData.GoogleCloudMessagingSetting google_cloud_messaging_setting = new SystemSettingData.GoogleCloudMessagingSetting();
    public static SystemSettingData.FoxPlugInSetting fox_plug_in_setting = new SystemSettingData.FoxPlugInSetting();
	public static SystemSettingData.GoogleAdwordsPlugInSetting google_adwords_plug_in_setting = new SystemSettingData.GoogleAdwordsPlugInSetting();
	public static SystemSettingData.LobiSetting lobi_setting = new SystemSettingData.LobiSetting();

    /// <summary>
    /// Applies the environment constant, currently 4 (production), to the six runtime groups. The
    /// two hooks that write shared statics write different ones, so call order does not matter. The
    /// download and build groups are not touched here.
    /// </summary>
    public static void InitializeBasicSetting()
    {
        int environment = SystemSettingManager.APPLICATION_ENVIRONMENT;
        SystemSettingManager.api_setting.SetData(environment);
        SystemSettingManager.photon_setting.SetData(environment);
        SystemSettingManager.google_cloud_messaging_setting.SetData(environment);
        SystemSettingManager.fox_plug_in_setting.SetData(environment);
		SystemSettingManager.google_adwords_plug_in_setting.SetData(environment);
		SystemSettingManager.lobi_setting.SetData(environment);

    }
    public static void SetAssetSetting(string _file_path)
    {
    }

    /// <summary>
    /// Forwards to SetSetting, which adds the Encryption/ suffix.
    /// </summary>
    public static void InitializeContentsDownloadAssetBundleSetting(string _asset_bundle_url)
    {
        SystemSettingManager.download_asset_bundle_setting.SetSetting(_asset_bundle_url);
    }

    public static void InitializeContentsDownloadImageSetting(string _image_url)
    {
        SystemSettingManager.download_image_setting.SetSetting(_image_url);
    }
    /// <summary>
    /// Uses the same environment constant as the runtime groups. With code 3 the build values stay
    /// unchanged, because that hook is not overridden.
    /// </summary>
    public static void InitializeBuildSetting()
    {
        int environment = SystemSettingManager.APPLICATION_ENVIRONMENT;
        SystemSettingManager.build_player_setting.SetData(environment);
    }
}
