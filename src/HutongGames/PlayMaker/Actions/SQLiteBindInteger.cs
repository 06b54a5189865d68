/*
 * PlayMaker action that only holds an integer variable slot for a read action to use; entering the
 * state finishes at once without touching the value.
 */
using UnityEngine;
using SQLiteKit;

namespace HutongGames.PlayMaker.Actions
{
    ///<summary>
    ///Provide bind reference for SQLiteRead.
    ///</summary>
	[ActionCategoryAttribute("SQLiteKit")]
	[TooltipAttribute("Provide bind reference for SQLiteRead.")]
	public class SQLiteBindInteger : FsmStateAction
    {
		public FsmInt integerValue;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            base.Finish();
        }
    }
}
