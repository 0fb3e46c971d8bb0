using System;
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>The dialog prefabs DialogManager instantiates under itself, with what Unity would have deserialized.</summary>
    public static class Dialogs
    {
        private static readonly string[] Names =
        {
            "PopupMessageDialog", "AcceptDeclineDialog",
        };

        public static GameObject[] Prefabs()
        {
            List<GameObject> prefabs = new List<GameObject>();
            foreach (string name in Names)
                prefabs.Add(Prefab.Asset(Type.GetType(name + ", MisaTix", true), name).gameObject);
            return prefabs.ToArray();
        }
    }
}
