/*
 * Applies the UI scale setting. UpdateScale stores the multiplier in the account's system
 * settings, builds a scale vector from it (inverted if configured, times defaultScale) and sets
 * that vector on every registered root transform. The root list and the current value are static
 * and shared by all instances. Closing the dialog saves all account settings.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MisaTix.Unity.SettingsUI
{
    public class UserInterfaceScaler : AdjustableScale
    {
        public static Vector3 value { get; private set; }

        private static readonly List<Transform> _roots = new List<Transform>(10);

        public static void Add(Transform trans)
        {
            // The Contains check keeps one entry per transform. A root added after a change keeps
            // its old scale until the next UpdateScale.
            if (!_roots.Contains(trans)) _roots.Add(trans);
        }

        public static void Remove(Transform trans)
        {
            _roots.Remove(trans);
        }

        public override float initialValue
        {
			get { return TibProxy.accountManager.systemSettings.UiScale; }
        }

        public override void UpdateScale(float scaleMultiplier)
        {
            TibProxy.accountManager.systemSettings.UiScale = scaleMultiplier;
            // For example, multiplier 2 with useMultiplierInverse gives 0.5 × defaultScale.
            value = (useMultiplierInverse ? 1 / scaleMultiplier : scaleMultiplier) * defaultScale;

            for (int i = 0; i < _roots.Count; i++)
                _roots[i].localScale = value;
        }

        protected override void OnDialogClose()
        {
			if (TibProxy.accountManager != null)
				TibProxy.accountManager.SaveAll();
        }
    }
}
