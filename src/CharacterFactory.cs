/*
 * Holds a single, lazily created CharacterFactory reached through Instance; the private
 * constructor stops other code from making its own.
 */
using UnityEngine;

//Factoryパターンでキャラクターのクラスを生成する予定のクラス
public class CharacterFactory
{

    private static CharacterFactory instance;

    private CharacterFactory() { }

    public static CharacterFactory Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CharacterFactory();
            }
            return instance;
        }
    }

    public CharacterManager Create(int teamId, int playerId, int characterId)
    {
        return null;
    }

    /// <summary>
    /// キャラクターパス名
    /// </summary>
    /// <returns>The model path.</returns>
    /// <param name="_character_id">_character identifier.</param>
    private string CharacterModelPath(string _character_id)
    {
        // The id is used as both folder name and prefab name: id 101 gives
        // Contents/Models/Characters/Models/101/Prefabs/101.
        string path = "Contents/Models/Characters/Models/" + _character_id + "/Prefabs/" + _character_id;
        return path;
    }

}
