/*
 * Feeds taps to the scenario manager's phase advance. Update checks each frame whether the current
 * phase type allows taps and whether the manager's tap-wait time has passed. If both hold, each
 * new touch calls CheckPhase.
 */
using UnityEngine;
using System.Collections;

public class QuestScenario : MonoBehaviour {
	/// <summary>
	/// シナリオ用のHashtableデータ（引数で渡されたデータをここに格納）
	/// </summary>
	public static Hashtable scenarioData;
	/// <summary>
	/// ScenarioManagerへの参照
	/// </summary>
	public ScenarioManager scenarioManager;
	private AssetBundleManager asset_bundle_manager;

	public void StartScenario()
	{
		Initialize();
	}

	public void Initialize()
	{
		scenarioManager.InitializeScenarioManager(scenarioData);
	}

	/// <summary>
	/// Updateメソッド
	/// </summary>
	void Update () {
		Touch();
	}

	/// <summary>
	/// タップ操作
	/// </summary>
	private void Touch()
	{
		if(!scenarioManager.scenarioFlag)
			return;

		switch(scenarioManager.phaseType)
		{
		// SPECIFIED accepts taps when no phase number is set (0) or when phaseCount has reached
		// scenario_phase_no; GROUPING accepts them only when scenario_phase_no is 0.
		case ScenarioManager.PHASE_TYPE.SPECIFIED :
			if(scenarioManager.scenario_phase_no != 0)
			{
				if(scenarioManager.phaseCount != scenarioManager.scenario_phase_no)
				{
					return;
				}
			}
			break;
		
		case ScenarioManager.PHASE_TYPE.NO_SPECIFIED :
			break;
		
		case ScenarioManager.PHASE_TYPE.GROUPING :
			if(scenarioManager.scenario_phase_no != 0)
			{
				return;
			}
			break;
		}

		if(0 < Input.touchCount){
			if(!CheckTapWait()) { return; }
			foreach(Touch t in Input.touches){
				// TouchPhaseで分岐
				TouchPhase phase = t.phase;
				switch(phase){
					// タッチ開始時
				case TouchPhase.Began:
					scenarioManager.CheckPhase();
					break;
				}
			}

		}
	}

	/// <summary>
	/// タップしていい感覚か
	/// </summary>
	/// <returns><c>true</c>, if tap wait was checked, <c>false</c> otherwise.</returns>
	private bool CheckTapWait()
	{
		if (!scenarioManager.scenario_phase_sw.IsRunning)
		{
			scenarioManager.scenario_phase_sw.Reset();
			scenarioManager.scenario_phase_sw.Start();
		}

		if(scenarioManager.phaseTapWait != 0)
		{
			if(scenarioManager.phaseTapWait > scenarioManager.scenario_phase_sw.Elapsed.TotalSeconds)
			{
				return false;
			}
		}

		scenarioManager.scenario_phase_sw.Reset();
		scenarioManager.scenario_phase_sw.Start();
		return true;
	}
}
