using System;
using System.Collections.Generic;
using System.Reflection;
using MisaTix.Unity;
using MisaTix.Unity.SettingsUI;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>
    /// The dialog prefabs DialogManager instantiates under itself, each root scaled with the UI scale. What Unity
    /// would have deserialized beyond the prefab helper's children (prefab references, button targets) is set by a
    /// method named Setup + the dialog's class name, in the Dialogs.*.cs files.
    /// </summary>
    public static partial class Dialogs
    {
        private static readonly Type[] Types =
        {
            typeof(PopupMessageDialog), typeof(AcceptDeclineDialog), typeof(ActionOverlayDialog), typeof(AuctionHouseDialog),
            typeof(ChatDialog), typeof(CreateAuctionDialog), typeof(GarrisonDialog), typeof(InlineWebBrowser),
            typeof(ItemDetailsPopup), typeof(ItemEngineeringDialog), typeof(ItemManagementDialog), typeof(ItemSelectPopup),
            typeof(JettisonResourcesDialog), typeof(ScreenInfoDialog), typeof(SettingsWindow), typeof(UIScreenScaleControl),
            typeof(UnifiedScaleDialog), typeof(WaypointsDialog), typeof(PlanetDialog), typeof(StarportDialog),
            typeof(ShipDetailsDialog), typeof(TransferResourcesDialog), typeof(TradeDialog), typeof(SystemDialog),
            typeof(BlackDollarPopupDialog), typeof(BlackDollarPurchasesDialog), typeof(OnScreenNumericPad),
        };

        public static GameObject[] Prefabs()
        {
            List<GameObject> prefabs = new List<GameObject>();
            foreach (Type type in Types)
            {
                MethodInfo setup = typeof(Dialogs).GetMethod("Setup" + type.Name, BindingFlags.Static | BindingFlags.NonPublic);
                prefabs.Add(Prefab.Asset(type, type.Name, c =>
                {
                    // Each dialog's root takes the UI scale.
                    c.gameObject.AddComponent<ScalableUserInterfaceTransform>();
                    setup?.Invoke(null, new object[] { c });
                }).gameObject);
            }
            return prefabs.ToArray();
        }
    }
}
