using UnityEngine;

/// <summary>
/// キャラクター手動クラス
/// キャラクター管理クラスを継承
/// </summary>
public class CharacterManual : CharacterManager
{
}
