using UnityEngine;

/// <summary>
/// モンスターステータスのスキル情報ボタン
/// </summary>
public class CharacterSkill : MonoBehaviour
{
}
