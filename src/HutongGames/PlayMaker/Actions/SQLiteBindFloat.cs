/*
 * PlayMaker action that only holds a float variable slot for a read action to use; entering the
 * state finishes at once without touching the value.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Provide bind reference for SQLiteRead.
    /// </summary>
	[ActionCategoryAttribute("SQLiteKit")]
	[TooltipAttribute("Provide bind reference for SQLiteRead.")]
	public class SQLiteBindFloat : FsmStateAction
    {
		public FsmFloat floatValue;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            base.Finish();
        }
    }
}
