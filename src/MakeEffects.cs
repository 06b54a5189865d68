/*
 * Spawns effect or prefab children for this object and switches which of its configured game
 * objects is visible. Effects go through an AssetLoadEffect component that is added on first use
 * and reused by later calls. Prefabs are instantiated under parent, which falls back to this
 * transform when unset. prefabNum is the default index for the parameterless overloads and for
 * ActiveGameObject.
 */
using UnityEngine;

public class MakeEffects : MonoBehaviour {

	public string[] effectIds;
	public Transform[] transforms;
	public GameObject[] gameObjects;
	public int prefabNum;
	public Transform parent;
	private AssetLoadEffect asset;

	public GameObject MakeChildEffect(){
		if(asset == null)
			asset = this.gameObject.AddComponent<AssetLoadEffect>();
		return MakeChildEffect(prefabNum);
	}
	public GameObject MakeChildEffect(string effectId){
		if(asset == null)
			asset = this.gameObject.AddComponent<AssetLoadEffect>();
		asset.SetEffect(effectId);
		return asset.effect;
	}
	public GameObject MakeChildEffect(int i){
		if(asset == null)
			asset = this.gameObject.AddComponent<AssetLoadEffect>();
		if(parent==null) parent = this.transform;
		asset.SetEffect (effectIds[i]);
		return asset.effect;
	}
	public GameObject MakeChildPrefab(){
		return MakeChildPrefab(prefabNum);
	}
	public GameObject MakeChildPrefab(int i){
		if(parent==null) parent = this.transform;
		return UIUtils.MakeChildCell(gameObjects[i], parent);
	}
	public void ActiveGameObject(int i = -1)
	{
		// 引数で渡された値が-1なら、prefabNumを代入する
		if(i == -1) i = prefabNum;
		// 指定されたインデックスのゲームオブジェクトのみアクティブに、
		// それ以外は非アクティブにする。
		for(int l = 0; l < gameObjects.Length; l++)
		{
			// Exactly one object stays active, and only when i is inside the array; a prefabNum
			// outside the range turns every object off.
			if(l == i)
			{
				gameObjects[l].SetActive(true);
			}
			else
			{
				gameObjects[l].SetActive(false);
			}
		}
	}
}
