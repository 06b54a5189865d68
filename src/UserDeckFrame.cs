/*
 * Slides a deck frame horizontally in steps and reports which of five decks is shown. Next or
 * previous movement is started by setting a flag. Update then moves the frame 30 units per frame
 * until a counter shared by all instances reaches 600, which takes 20 steps or 600 units. Every
 * frame the x position is matched against 0, -600, -1200, -1800 and -2400 to set the deck label
 * and send OnSetDeckId to the object named "Panel".
 */
using UnityEngine;

/// <summary>
/// ユーザーのデッキフレームを管理するクラス
/// </summary>
public class UserDeckFrame: MonoBehaviour 
{
	private bool					_next_move			= false;
	private bool					_prev_move			= false;
	/// <summary>
	/// The target position the frame is written to. It starts at the origin rather than at the
	/// frame's scene position.
	/// </summary>
	private Vector3 				_my_position 		= new Vector3(0.0f, 0.0f, 0.0f);
	private float					_move_params		= 30.0f;
	private int						_move_count_params	= 30;
	private int 					count_max			= 600;
	/// <summary>
	/// Static, so every UserDeckFrame shares one step counter.
	/// </summary>
	private static int 				count				= 0;
	private Vector3 				_my_deck_position;
	private GameObject 				go_label_deck_no;
	private UILabel 				co_label_deck_no;
	private string 					_item_id;
	private string 					_item_title			= "デッキ";


	private void Start() 
	{
	}

	private void Update() 
	{
		if(this._next_move == true){
			this.NextMove();
		}
		
		if(this._prev_move == true){
			this.PrevMove();
		}

		this.CheckTheDeckPosition();
	}

	/// <summary>
	/// 現在のデッキポジションを確認する
	/// </summary>
	public void CheckTheDeckPosition()
	{
		this._my_deck_position = this.gameObject.transform.localPosition;
		// The cast truncates, so only exact multiples of -600 match a case. Positions between
		// decks leave the label and selected deck unchanged.
		int deck_position = (int)this._my_deck_position.x;
		this.go_label_deck_no = GameObject.Find("LabelDeckNo");
		this.co_label_deck_no = this.go_label_deck_no.GetComponent<UILabel>();

		switch (deck_position)
		{
		case 0:
			this._item_id = "1";
			this.co_label_deck_no.text = this._item_title + this._item_id;
			GameObject.Find("Panel").SendMessage("OnSetDeckId" , this._item_id);
			break;
		case -600:
			this._item_id = "2";
			this.co_label_deck_no.text = this._item_title + this._item_id;
			GameObject.Find("Panel").SendMessage("OnSetDeckId" , this._item_id);
			break;
		case -1200:
			this._item_id = "3";
			this.co_label_deck_no.text = this._item_title + this._item_id;
			GameObject.Find("Panel").SendMessage("OnSetDeckId" , this._item_id);
			break;
		case -1800:
			this._item_id = "4";
			this.co_label_deck_no.text = this._item_title + this._item_id;
			GameObject.Find("Panel").SendMessage("OnSetDeckId" , this._item_id);
			break;
		case -2400:
			this._item_id = "5";
			this.co_label_deck_no.text = this._item_title + this._item_id;
			GameObject.Find("Panel").SendMessage("OnSetDeckId" , this._item_id);
			break;
		}
		
	}

	/// <summary>
	/// deckフレームを次のものへ切り替える
	/// </summary>
	public void NextMove()
	{
		// The position is written before the step is taken. The 21st call, when count has reached
		// 600, writes the final -600 offset and then stops the movement and resets the counter.
		this.gameObject.transform.localPosition = this._my_position;
		
		if(UserDeckFrame.count < this.count_max){
			UserDeckFrame.count += this._move_count_params;
			this._my_position.x -= this._move_params;
		}
		else{
			this.ChangeNextFlagOff();
			UserDeckFrame.count = 0;
		}		
	}
	
	/// <summary>
	/// deckフレームを前のものへ切り替える
	/// </summary>
	public void PrevMove()
	{
		this.gameObject.transform.localPosition = this._my_position;
		
		if(UserDeckFrame.count < this.count_max){
			UserDeckFrame.count += this._move_count_params;
			// Mirrors NextMove in the positive x direction. Starting from x -600, twenty steps
			// return to 0, which selects deck 1.
			this._my_position.x += this._move_params;
		}
		else{
			this.ChangePrevFlagOff();
			UserDeckFrame.count = 0;
		}		
	}

	public void ChangeNextFlagOn()
	{
		this._next_move = true;
	}

	public void ChangeNextFlagOff()
	{
		this._next_move = false;
	}

	public void ChangePrevFlagOn()
	{
		this._prev_move = true;
	}

	public void ChangePrevFlagOff()
	{
		this._prev_move = false;
	}
}
