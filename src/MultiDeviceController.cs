using UnityEngine;

/// <summary>
/// 画面ごとに付けるマルチデバイス (Google Play ゲームサービス) のサインイン窓口
/// </summary>
public class MultiDeviceController : MultiDeviceManager
{
}
