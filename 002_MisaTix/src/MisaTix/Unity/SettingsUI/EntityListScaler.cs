/*
 * Ties an adjustable scale control to the entity list scale in the player's settings: the starting
 * value is read from there, each update is written back and announced through onUpdateScale, and
 * closing the dialog saves all account data.
 */
using MisaTix.Unity;
using MisaTix.Unity.UI;

using MisaTix.Library;
using MisaTix.Library.Client.Settings;


namespace MisaTix.Unity.SettingsUI
{
	public class EntityListScaler : AdjustableScale
	{
		public override float initialValue { get { return TibProxy.mySettings.EntityList.Scale; } }

		public event System.EventHandler onUpdateScale;

		public override void UpdateScale (float scaleMultiplier)
		{
			base.UpdateScale(scaleMultiplier);

			TibProxy.mySettings.EntityList.Scale = scaleMultiplier;

			if (onUpdateScale != null)
				onUpdateScale.Invoke(this, new System.EventArgs());
		}

		protected override void OnInitialize ()
		{
			if (TibProxy.mySettings != null)
				base.OnInitialize();
		}

		protected override void OnDialogClose ()
		{
			if (TibProxy.accountManager != null)
				TibProxy.accountManager.SaveAll();
		}
	}
}
