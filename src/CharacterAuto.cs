/*
 * Derives from CharacterManager without adding or changing any member.
 */
using UnityEngine;

public class CharacterAuto : CharacterManager
{
}
