/*
 * Turns one character record from a response (a nested IDictionary of raw values) into this
 * UICharacterData. SetDataByApiResult walks the top-level entries once: scalar keys that DBMap
 * recognises are renamed into one flat Hashtable, while known nested sections become special-data
 * rows, passive, active and accessory effect rows, attack ranges and evolutions. After the walk
 * the flat table goes to the inherited SetData, the special rows to SetCharacterSpecialDataList,
 * and every effect row becomes its own UISkillEffectBaseData. The nested classes copy their own
 * keys as strings.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiCharacterBaseData : UICharacterData {
	/// <summary>
	/// Set only when DBMap.MapKeyCharacterData gives no mapping for this key, since the mapped
	/// branch runs first and skips the switch.
	/// </summary>
	public string					crohn_lv_limit_over;
	/// <summary>
	/// These lists are only appended to and never cleared here, so calling SetDataByApiResult twice
	/// on one object doubles their entries.
	/// </summary>
	public List<UISkillEffectBaseData>		passive_effect = new List<UISkillEffectBaseData>();
	public List<UISkillEffectBaseData>		active_effect = new List<UISkillEffectBaseData>();
	public List<AtkRangeBaseData>			atk_range_list = new List<AtkRangeBaseData>();
	public List<EvolutionBaseData>			evolution = new List<EvolutionBaseData>();
	public List<UISkillEffectBaseData>		accessory_effect = new List<UISkillEffectBaseData>();
	/// <summary>
	/// After SetDataByApiResult this is the same flat table handed to SetData, including talent,
	/// skill and accessory fields merged into it.
	/// </summary>
	public Hashtable				insert_data_map_character = new Hashtable();

	public void SetDataByApiResult(IDictionary _item) {
		Hashtable data = new Hashtable();
		List<Hashtable> spList = new List<Hashtable>();
		List<Hashtable> passiveEffectList = new List<Hashtable>();
		List<Hashtable> activeEffectList = new List<Hashtable>();
		List<Hashtable> accessoryList = new List<Hashtable>();
		foreach(DictionaryEntry i in _item) {
			// Null values are skipped at every level, so each later ToString call has a value to
			// work on.
			if(i.Value == null) {
				continue;
			}
			// A DBMap mapping wins over the switch below; a non-empty result is the renamed key
			// under which the value is stored.
			if( DBMap.MapKeyCharacterData(i.Key.ToString()) != string.Empty ) {
				// Hashtable.Add throws if two source keys map to the same name, unlike the indexer
				// used for talents and accessories.
				data.Add( DBMap.MapKeyCharacterData(i.Key.ToString()) , i.Value.ToString() );
				continue;
			}
			switch(i.Key.ToString()) {
			case "char_special":
				if( !(i.Value is IList) ){
					break;
				}
				// Each element becomes one row holding only the four renamed keys; any other key
				// in the element is dropped.
				foreach(IDictionary i2 in i.Value as IList) {
					Hashtable dataTemp = new Hashtable();
					foreach(DictionaryEntry i3 in i2) {
						if(i3.Value == null) {
							continue;
						}
						switch(i3.Key.ToString()) {
						case "char_id":
							dataTemp.Add( "character_id" , i3.Value.ToString() );
							break;
						case "type":
							dataTemp.Add( "character_type" , i3.Value.ToString() );
							break;
						case "val1":
							dataTemp.Add( "val1" , i3.Value.ToString() );
							break;
						case "val2":
							dataTemp.Add( "val2" , i3.Value.ToString() );
							break;
						}
					}
					spList.Add(dataTemp);
				}
				break;
			case "crohn_lv_limit_over":
				crohn_lv_limit_over = i.Value.ToString();
				break;
			case "atk_range_list":
				if( !(i.Value is IList)) {
					break;
				}
				foreach(IDictionary i2 in i.Value as IList) {
					AtkRangeBaseData atkRange = new AtkRangeBaseData();
					atkRange.SetData(i2);
					atk_range_list.Add(atkRange);
				}
				break;
			case "char_talent":
				if( !(i.Value is IList) ) {
					break;
				}
				foreach(IDictionary i2 in i.Value as IList) {
					foreach(DictionaryEntry i3 in i2) {
						if(i3.Value == null) {
							continue;
						}
						// The talent id is dropped before mapping, so it never enters the flat
						// table.
						if(i3.Key.ToString() == "char_talent_id") {
							continue;
						}
						if( DBMap.MapKeyPassiveSkillData(i3.Key.ToString()) != string.Empty ) {
							// The indexer overwrites: with two talents that both carry a mapped
							// key, the second talent's value is the one kept.
							data[ DBMap.MapKeyPassiveSkillData(i3.Key.ToString()) ] = i3.Value.ToString();
							continue;
						}
						switch(i3.Key.ToString()) {
						case "effecs":
							// Each effect entry becomes one row of passive-effect keys; keys
							// without a mapping are ignored.
							foreach(IDictionary i4 in i3.Value as IList) {
								Hashtable dataTemp = new Hashtable();
								foreach(DictionaryEntry i5 in i4) {
									if(i5.Value == null) {
										continue;
									}
									if( DBMap.MapKeyPassiveSkillEffectData(i5.Key.ToString()) != string.Empty ) {
										dataTemp.Add( DBMap.MapKeyPassiveSkillEffectData(i5.Key.ToString()) , i5.Value.ToString() );
										continue;
									}
									switch(i5.Key.ToString()) {
									}
								}
								passiveEffectList.Add(dataTemp);
							}
							break;
						}
					}
				}
				break;
			case "char_skill":
				// Unlike the other sections, the skill arrives as a single dictionary, so its
				// fields are read directly.
				if( !(i.Value is IDictionary) ) {
					break;
				}
				foreach(DictionaryEntry i2 in i.Value as IDictionary) {
					if(i2.Value == null) {
						continue;
					}
					if(i2.Key.ToString() == "char_skill_id") {
						continue;
					}
					if( DBMap.MapKeyActiveSkillData(i2.Key.ToString()) != string.Empty ) {
						data.Add( DBMap.MapKeyActiveSkillData(i2.Key.ToString()) , i2.Value.ToString() );
						continue;
					}
					switch(i2.Key.ToString()) {
					case "max_lv":
						// The level cap goes straight onto ActiveSkill instead of into the flat
						// table.
						ActiveSkill.MaxLv = i2.Value.ToString();
						break;
					case "effect":
						foreach(IDictionary i3 in i2.Value as IList) {
							Hashtable dataTemp = new Hashtable();
							foreach(DictionaryEntry i4 in i3) {
								if(i4.Value == null) {
									continue;
								}
								if( DBMap.MapKeyActiveSkillEffectData(i4.Key.ToString()) != string.Empty ) {
									dataTemp.Add( DBMap.MapKeyActiveSkillEffectData(i4.Key.ToString()) , i4.Value.ToString() );
									continue;
								}
								switch(i4.Key.ToString()) {
								}
							}
							activeEffectList.Add(dataTemp);
						}
						break;
					}
				}
				break;
			case "accessory":
				if( !(i.Value is IList) ) {
					break;
				}
				foreach(IDictionary i2 in i.Value as IList) {
					// Null list elements are skipped only in this section.
					if(i2==null){ continue; }
					foreach(DictionaryEntry i3 in i2) {
						if(i3.Value == null) {
							continue;
						}
						if( DBMap.MapKeyAccessoryData(i3.Key.ToString()) != string.Empty ) {
							data[ DBMap.MapKeyAccessoryData(i3.Key.ToString()) ] = i3.Value.ToString();
							continue;
						}
						switch(i3.Key.ToString()) {
						case "effecs":
							foreach(IDictionary i4 in i3.Value as IList) {
								Hashtable dataTemp = new Hashtable();
								foreach(DictionaryEntry i5 in i4) {
									if(i5.Value == null) {
										continue;
									}
									// Accessory effects are read with the passive-effect key map,
									// and later built with SetPassiveSkillEffectData.
									if( DBMap.MapKeyPassiveSkillEffectData(i5.Key.ToString()) != string.Empty ) {
										dataTemp.Add( DBMap.MapKeyPassiveSkillEffectData(i5.Key.ToString()) , i5.Value.ToString() );
										continue;
									}
									switch(i5.Key.ToString()) {
									}
								}
								accessoryList.Add(dataTemp);
							}
							break;
						}
					}
				}
				break;
			case "evolution":
				if( !(i.Value is IList) ){
					break;
				}
				foreach(IDictionary i2 in i.Value as IList) {
					EvolutionBaseData evo = new EvolutionBaseData();
					evo.SetData(i2);
					evolution.Add(evo);
				}
				break;
			}
		}
		// The flat table is applied only after the whole walk, so fields merged from talents, the
		// skill and accessories are all present in the single SetData call.
		SetData(data);
		SetCharacterSpecialDataList(spList);
		// Each collected row yields one new effect object, in the order the rows were read.
		if(passiveEffectList.Count>0) {
			for(int i=0; i<passiveEffectList.Count; ++i) {
				UISkillEffectBaseData pSkill = new UISkillEffectBaseData();
				pSkill.SetPassiveSkillEffectData(passiveEffectList[i]);
				passive_effect.Add(pSkill);
			}

		}
		if(activeEffectList.Count>0) {
			for(int i=0; i<activeEffectList.Count; ++i) {
				UISkillEffectBaseData aSkill = new UISkillEffectBaseData();
				aSkill.SetActiveSkillEffectData(activeEffectList[i]);
				active_effect.Add(aSkill);
			}
		}
		if(accessoryList.Count>0) {
			for(int i=0; i<accessoryList.Count; ++i) {
				UISkillEffectBaseData accessory = new UISkillEffectBaseData();
				accessory.SetPassiveSkillEffectData(accessoryList[i]);
				accessory_effect.Add(accessory);
			}
		}
		// Stores the merged table for later use; it is the same object just passed to SetData.
		insert_data_map_character = data;
	}

	/// <summary>
	/// One attack-range entry; every field stays a string exactly as received, and keys it does not
	/// know are ignored.
	/// </summary>
	public class AtkRangeBaseData {
		public string	id;
		public string	set_id;
		public string	range_type;
		public string	radian;
		public string	length;
		public string	target_type;

		public void SetData(IDictionary _item){
			foreach(DictionaryEntry item in _item) {
				if(item.Value == null) {
					continue;
				}
				switch(item.Key.ToString()) {
					case "id":
						id = item.Value.ToString();
						break;
					// The source key is atk_range_set_id, stored under the shorter set_id.
					case "atk_range_set_id":
						set_id = item.Value.ToString();
						break;
					case "range_type":
						range_type = item.Value.ToString();
						break;
					case "radian":
						radian = item.Value.ToString();
						break;
					case "length":
						length = item.Value.ToString();
						break;
					case "target_type":
						target_type = item.Value.ToString();
						break;
				}
			}
		}
	}
	/// <summary>
	/// One evolution entry, filled the same way as AtkRangeBaseData from its own set of keys.
	/// </summary>
	public class EvolutionBaseData{
		public string	id;
		public string	result_char_id;
		public string	source_char_1;
		public string	source_char_2;
		public string	need_gold;

		public void SetData(IDictionary _item){
			foreach(DictionaryEntry item in _item) {
				if(item.Value == null) {
					continue;
				}
				switch(item.Key.ToString()) {
					// The source key evolution_id is stored as id.
					case "evolution_id":
						id = item.Value.ToString();
						break;
					case "result_char_id":
						result_char_id = item.Value.ToString();
						break;
					case "source_char_1":
						source_char_1 = item.Value.ToString();
						break;
					case "source_char_2":
						source_char_2 = item.Value.ToString();
						break;
					case "need_gold":
						need_gold = item.Value.ToString();
						break;
				}
			}
		}
	}
}
