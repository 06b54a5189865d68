/*
 * PlayMaker action that only holds a bool variable slot for a read action to use; entering the
 * state finishes at once without touching the value.
 */
using UnityEngine;
using SQLiteKit;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Provide bind reference for SQLiteRead.
    /// </summary>
	[TooltipAttribute("Provide bind reference for SQLiteRead.")]
	[ActionCategory("SQLiteKit")]
    public class SQLiteBindBool : FsmStateAction
    {
		public FsmBool boolValue;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            base.Finish();
        }
    }
}
