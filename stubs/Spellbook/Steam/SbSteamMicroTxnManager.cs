// Stand-in for Spellbook's Steam micro-transaction manager: a plain stand-in; with Steam not initialized no transaction starts.
using UnityEngine;

namespace Spellbook.Unity.Steam
{
    public class SbSteamMicroTxnManager : SbSteamComponent<SbSteamMicroTxnManager>
    {
        /// <summary>
        /// Returns false: no Steam overlay purchase can start without a Steam client.
        /// </summary>
        public bool StartStartSbSteamPurchaseTxn(string productId, string playerName)
        {
            Debug.LogWarning("Steam is not initialized; no purchase started for " + productId + ".");
            return false;
        }
    }
}
