/*
 * Static helpers that gather device, app and account values and turn them into request header
 * strings. GetrAuthorizationKey collects app name and version, device model, OS, an identifier
 * from ApplicationModel, the push token and a prefixed game-center id. Through CryptUtils it sends
 * each secret as an MD5 hash alongside an RSA-encrypted copy. The push token has to be stored
 * through SetDeviceTokenForPushNotification before that call, or the empty default is used.
 * GetApiToken and GetPhotonToken hash per-request values with SHA-256 into lowercase hex, while
 * the UUID helpers create and cache a random Android UUID in a static field.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Net.Security;

public static class SystemInformation
{
	/// <summary>
	/// Write-only entry for the push token; the field below is also public, so either route changes
	/// the value later read by GetrAuthorizationKey.
	/// </summary>
	public static string SetDeviceTokenForPushNotification
	{
		set { device_token_for_push_notification = value; }
	}

	public static string device_token_for_push_notification = string.Empty;

	static string app_db_key
		= "YOUR_APP_DB_KEY";

	/// <summary>
	/// RSA public key in XML form, used to encrypt the identifier and the game-center id.
	/// </summary>
	static string public_key_app_id_1
		= "<RSAKeyValue><Modulus>7p5CN4ZvCPViLY/4Q7TxhD+h5Mwmavr7ysCMq8Lqaeyt3tM9QM3ZVYQPfgExRDJL9LmjHRs2e2KWGCXIiakqihxsHKhv5P9P/+WaSDD5LTd9npS/csK+r41zvUeJBDZ/lgsqH0hjgjXETkTn8lnFdaOfB13zPOLhh0gykAD7dbk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
	/// <summary>
	/// Second RSA public key, used only for the push token.
	/// </summary>
	static string public_key_app_id_2
		= "<RSAKeyValue><Modulus>ronESQCfO5g0DfTZb4Ei8dNkao7a90pZKnWtl9HpplmS5Q08SMvRqp8qTX/LVK9Sz/QvRAS2KWkXUd8Z/eMV8eIevjc8oEh667pDHW2xaEd5JHZs6lJ0X/sQKGg0BAm59eN8hv5h4i9VdUrW85S+R+wbY9naBg0E+oveQQBFFmpItPfgskUaJ0PtRe4qKNuGDx5UNzCIiKdxeon8v/dwme642niDZqjD7QmgcU9WGJ9v5qYMNJcPn/ayEO/BigyT878H8fR+LpDuWUVkqtzg4cTjTu0vLTbLKty7Ki0K7LyEB+1ek30JY1y0loKJR7coq3eiD7L/eK2fXkFBQTQWWWMv68ZUJJKkIZaOFTezOTvhubIK6eYIvcT082Ivh5xp8u6zlKyjyFgH+HvHQCrUCPJdMjEU+H3SnPwZzN37doIHbr6YAg/CQJ1ePtfq9dDT6ahZhUdZQKdEEoeNL631ZfdzvoCFLInX+3RNwPoROb/i6b55XbW5c14dN65chclkpihmYNFfCsxb9lhD6Tra+I4/sR6zOFfwVTkMqh76x3WsXdZNrrO+eyeFHci22J8vYqzWSVWs6RT+5VicBQiDdxmzGtBFjmYOiWHU31UdAvwm6foAg9WgDzkIlweiSe3iYa/IfEGeTUg68q7NSoS5OIlIn9dbxrbd8r0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

	static string uuid = string.Empty;

	/// <summary>
	/// Reaches java.util.UUID through Unity's Android bridge, so it works only on Android; every
	/// call draws a new random UUID and overwrites the cached one.
	/// </summary>
	public static string PreGenerateUUID()
	{
		// __Android__
		AndroidJavaClass clazz = new AndroidJavaClass("java.util.UUID");
		AndroidJavaObject androidId = clazz.CallStatic<AndroidJavaObject>("randomUUID");
		string deviceId = androidId.Call<string>("toString");
		uuid = deviceId;
		
		return uuid;
	}

	public static string GenerateUUID()
	{
		// Generates once and then reuses the stored value, so repeated calls return the same UUID
		// for the life of the static field.
		if(string.IsNullOrEmpty(uuid)) {
			uuid = PreGenerateUUID();	
		}
		return uuid;
	}

	public static bool IsNetworkConnection()
	{
		// Any reachability other than NotReachable, whether carrier data or local network, counts
		// as connected.
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			return false;
		}
		return true;
	}

	//==============================
	//         info manager
	//==============================

	public static string GetAppDbKey()
	{
		return app_db_key;
	}

	public static string GetUrlForAppUpdate()
	{
		return @"https://play.google.com/store/apps/details?id=jp.sydabex.crossspirits";
	}

	public static string GetInfoDeviceModel()
	{
		string buf = SystemInfo.deviceModel;
		buf.Replace(";", string.Empty);
		// Semicolons are stripped because the authorization header uses ';' to separate its
		// fields.
		return SystemInfo.deviceModel.Replace(";", string.Empty);
	}

	public static string GetInfoOperatingSystem()
	{
		string buf = SystemInfo.operatingSystem;
		buf = buf.Replace(";", string.Empty);
		return buf;
	}

	public static string GetApplicationName()
	{
		string _return = string.Empty;
		_return = "evoluve";
		return _return;
	}

	public static string GetApplicationVersion()
	{
		string _return = string.Empty;
		_return = "1.0.8.0";
		return _return;
	}

	public static string GetUniversallyUniqueIdentifier()
	{
		ApplicationModel app_model = new ApplicationModel();
		string return_uuid = app_model.GetUniversallyUniqueIdentifier();
		return return_uuid;
	}

	public static string GetDeviceTokenForPushNotification()
	{
		string _return = device_token_for_push_notification;
		return _return;
	}

	public static string GetGamecenterId()
	{
		string gamecenter_id = GameManager.GameCenterPlayerId;
		string _return = string.Empty;
		// An empty player id yields an empty result, which GetrAuthorizationKey takes as no
		// game-center account and so leaves out fields 5 and 6.
		if(string.Empty == gamecenter_id) {
			return string.Empty;
		}
		// For example, player id 123 becomes android_123.
		_return = "android_";
		return _return + gamecenter_id;
	}
	
	public static string GetrAuthorizationKey()
	{
		const string application_main_name = "COMMONSPAPP";
		const string application_protocol_version = "1.11";
		
		string app_name = GetApplicationName();
		string app_version = GetApplicationVersion();
		string device_name = GetInfoDeviceModel();
		string os_name = GetInfoOperatingSystem();
		// This local hides the static uuid field; its value comes from ApplicationModel, not from
		// GenerateUUID.
		string uuid = GetUniversallyUniqueIdentifier();
		string device_token = GetDeviceTokenForPushNotification();
		string gamecenter_id = GetGamecenterId();
		
		// Each secret goes out twice: once as an MD5 hash and once as RSA ciphertext.
		string key_1 = CryptUtils.GetMd5Hash(uuid);
		string key_2 = CryptUtils.RsaCrypt(uuid, public_key_app_id_1);
		
		int language_id = I18nLabel.SelectedLanguageType();
		
		// Yields text of the form COMMONSPAPP/1.11 (name/version; model; os);/:/ to which the key
		// pairs and finally /language_id=N are appended.
		string _return = application_main_name + "/" + application_protocol_version  
						+ " ("+  app_name + "/" + app_version + "; " + device_name + "; " + os_name + ");/:/";

		string key_3 = CryptUtils.GetMd5Hash(device_token);
		string key_4 = CryptUtils.RsaCrypt(device_token, public_key_app_id_2);

		_return = _return
						+ "app_id_1=" + key_1 + ";"
						+ "app_id_2=" + key_2 + ";"
						+ "app_id_3=" + key_3 + ";"
						+ "app_id_4=" + key_4 + ";"
						;

		// Fields app_id_5 and app_id_6 appear only when a game-center id exists, so the header
		// carries either four or six key fields.
		if(string.Empty != gamecenter_id) {
			string key_5 = CryptUtils.GetMd5Hash(gamecenter_id);
			string key_6 = CryptUtils.RsaCrypt(gamecenter_id, public_key_app_id_1);

			_return +=	
						"app_id_5=" + key_5 + ";"
						+ "app_id_6=" + key_6 + ";"
						;
		}

		// The language id follows a slash, outside the semicolon-separated key list.
		_return = _return + "/" + "language_id=" + language_id;

		return _return;
	}

	// post 헤더 생성
	public static string GetApiToken(
			string _api_name, string _user_id, string _post_data, string _request_time
	)
	{
		// The four values are joined in this order with no separator; changing the order changes
		// the hashed text and thus every token.
		string _return = string.Empty;
		
		_return += _api_name;
		_return += _user_id;
		_return += _post_data;
		_return += _request_time;
		
		byte[] val_plaintext = Encoding.UTF8.GetBytes(_return);
		SHA256Managed sha256 = new SHA256Managed();
		byte[] ret_hash = sha256.ComputeHash(val_plaintext);
		
		StringBuilder stringBuilder = new StringBuilder();
		// Each byte becomes two lowercase hex digits, giving a 64-character string for the 32-byte
		// SHA-256 digest.
		for(int i = 0; i < ret_hash.Length; i++) {
			stringBuilder.Append(ret_hash[i].ToString("x2"));
		}
		
		string return_hash = stringBuilder.ToString();
		return return_hash;
	}

	// photon 헤더 생성
	public static string GetPhotonToken(
			string _app_name, string _user_id, string _request_time
	)
	{
		string _return = string.Empty;
		
		// Parts are joined with underscores, so app A, user 7 and time 100 hash the text A_7_100.
		_return += _app_name;
		_return += "_" + _user_id;
		_return += "_" + _request_time;

		byte[] val_plaintext = Encoding.UTF8.GetBytes(_return);
		SHA256Managed sha256 = new SHA256Managed();
		byte[] ret_hash = sha256.ComputeHash(val_plaintext);
		
		StringBuilder stringBuilder = new StringBuilder();
		for(int i = 0; i < ret_hash.Length; i++) {
			stringBuilder.Append(ret_hash[i].ToString("x2"));
		}
		
		string return_hash = stringBuilder.ToString();
		return return_hash;
	}

}
