using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContractMain : UIStateScene
{
	//--------------------------------------------
	// メンバ変数
	//--------------------------------------------
	HelpInformationModel helpModel = new HelpInformationModel();	// ヘルプモデル取得
	/// <summary>
	/// Holds only the category fetched most recently; each button press overwrites it.
	/// </summary>
	private List<Hashtable> help_data;	// ヘルプデータを取得する

	//--------------------------------------------
	// メソッド
	//--------------------------------------------
	protected override void SetSessionDataScene ()
	{
	}

	protected override void SetSessionDataDebugScene ()
	{

	}

	protected override void AwakeScene ()
	{

	}
	
	protected override void StartScene ()
	{	
		Load (1);

	}

	protected override void UpdateScene ()
	{

	}
	
	protected override void StateChange (int changedState)
	{
	
	}
	
	protected override void ButtonAction (GameObject btn)
	{
		// A button name not listed here matches no case and does nothing.
		switch (btn.name) {
			// 利用規約
			case "Btn_Terms":
			// ヘルプデータの取得
			help_data = helpModel.GetHelpInformationByCategoryID(1);
			ContractMainShowPopup ( help_data );
			break;
			// 著作
			case "Btn_Copyright":
			// ヘルプデータの取得
			help_data = helpModel.GetHelpInformationByCategoryID(2);
			ContractMainShowPopup ( help_data );
			break;
			// クレジット
			case "Btn_Credit":   
			// ヘルプデータの取得
			help_data = helpModel.GetHelpInformationByCategoryID(3);
			ContractMainShowPopup ( help_data );
			break;
			//	閉じるボタン
			case "Btn_Close":
			// This deactivates the close object that ContractMainShowPopup activated, so its
			// visibility follows the popup.
			UIPopupManager _staticObject = staticObject.popupManager;
			_staticObject.close.SetActive (false);
			ClosePopup ();
			break;
		}
	}
	
	protected override void PopupAction (string flag, string action)
	{
	
	}
	
	protected override void CloseSessionDataScene (string nextSceneName)
	{
	
	}

	void ContractMainShowPopup( List<Hashtable> _help_data ){
		// Only element 0 is read. An empty list throws ArgumentOutOfRangeException here.
		string category_name = _help_data[0] ["help_information_category_name"].ToString ();
		string content = _help_data[0] ["content"].ToString ();
		UIPopupManager.showBackbutton = false;
		ShowPopup (154, category_name, string.Empty);
		staticObject.popupManager.close.SetActive(true);
		// Popup 154 is expected to be a ScrollViewPopup; the `as` cast gives null for any other
		// type.
		ScrollViewPopup popup = staticObject.popupManager.showingPopup as ScrollViewPopup;
		popup.SetDataByMessage ( content );	
	}
}
