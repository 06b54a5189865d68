/*
 * Holds two BlinkObjects groups, one for attack and one for HP.
 */
using UnityEngine;

/// <summary>
/// モンスター詳細で攻撃力・体力の上昇分を点滅させる
/// </summary>
public class BlinkStatus : MonoBehaviour
{
	public BlinkObjects atkBlink;
	public BlinkObjects hpBlink;
}
