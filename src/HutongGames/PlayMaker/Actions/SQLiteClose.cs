/*
 * PlayMaker action that finds a database by its shortcut name through SQLiteManager and closes it
 * asynchronously. The state stays active until CloseCallback runs and finishes it. The returned
 * task handle is kept so Reset can cancel a close that is still pending.
 */
using UnityEngine;
using SQLiteKit;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Close SQLite database.
    /// </summary>
    [ActionCategory("SQLiteKit")]
	[TooltipAttribute("Close SQLite database.")]
	public class SQLiteClose : FsmStateAction
    {
        /// <summary>
        /// Shortcut name of database
        /// </summary>
        [RequiredField]
        [UIHint(UIHint.FsmString)]
        [TooltipAttribute("Shortcut name of database")]
        public FsmString shortcutName;
        private ThreadQueue.TaskControl taskCtrl = null;

        public override void Reset()
        {
            // A close still in flight has its task cancelled before the handle is dropped.
            if (this.taskCtrl != null)
            {
                this.taskCtrl.Cancel();
                this.taskCtrl = null;
            }
        }

        public override void OnEnter()
        {
            this.taskCtrl = SQLiteManager.Instance.GetSQLiteAsync(this.shortcutName.Value).Close(this.CloseCallback, null);
        }

        public void CloseCallback(object state)
        {
            // Clearing the handle before finishing means a later Reset finds nothing to cancel.
            this.taskCtrl = null;
            base.Finish();
        }
    }
}
