/*
 * Tracks which named layers a sector shows, as a double buffer of flags indexed by a shared
 * LayerLookup. PushLayer marks layers for the next state. CommitState makes them the visible set,
 * clears the pending flags and bumps lastChangedId when anything differs. GetLayerStack lists the
 * committed layers in lookup order.
 */
using System;
using UnityEngine;

namespace MisaTix.Unity.Map
{
    public class SectorLayerState : IMapNodeLayerState
    {
        /// <summary>
        /// Pending flags are filled by PushLayer and cleared on each commit; _prevState holds the
        /// committed set.
        /// </summary>
        private readonly bool[] _curState;
        private readonly bool[] _prevState;
        private readonly LayerLookup _layerLookup;

        public int layerCount { get; private set; }
        public int lastChangedId { get; private set; }

        public SectorLayerState(LayerLookup lookup)
        {
            this.lastChangedId = Int32.MinValue;
            this._layerLookup = lookup;
            this._curState = new bool[lookup.Count];
            this._prevState = new bool[lookup.Count];
            this.ResetState();
        }

        /// <summary>
        /// Marking a layer twice in one update has the same effect as marking it once.
        /// </summary>
        public void PushLayer(string layerName)
        {
            this._curState[this._layerLookup[layerName]] = true;
        }

        /// <summary>
        /// Reads only the committed flags, in lookup order rather than push order. Example: with
        /// layers a, b and c, pushing c then a and committing yields [a, c].
        /// </summary>
        public string[] GetLayerStack()
        {
            string[] layerStack = new string[this.layerCount];

            var accumulate = 0;
            for (var j = 0; j < this._prevState.Length; j++)
            {
                if (this._prevState[j])
                {
                    layerStack[accumulate] = this._layerLookup[j];
                    accumulate++;
                }
            }

            return layerStack;
        }

        /// <summary>
        /// layerCount ends equal to the number of flags committed this time. A commit with nothing
        /// pushed clears the visible set and counts as a change if anything was shown before.
        /// </summary>
        public bool CommitState()
        {
            var anyChanged = false;
            this.layerCount = 0;

            for (var i = 0; i < this._layerLookup.Count; i++)
            {
                if (this._curState[i])
                {
                    this.layerCount += 1;
                }

                if (this._curState[i] != this._prevState[i])
                {
                    anyChanged = true;
                    this._prevState[i] = this._curState[i];
                }

                // Clearing here means each update must push its whole layer set again.
                this._curState[i] = false;
            }

            if (anyChanged)
            {
                this.SetDirty();
            }

            return anyChanged;
        }

        /// <summary>
        /// Consumers compare this counter with a stored value to detect changes.
        /// </summary>
        public void SetDirty()
        {
            this.lastChangedId += 1;
        }

        /// <summary>
        /// Resets the counter to int.MinValue and then bumps it once. The result differs from any
        /// count a consumer stored before, so it reads as a change.
        /// </summary>
        public void ResetState()
        {
            this.lastChangedId = Int32.MinValue;
            this.layerCount = 0;
            for (var j = 0; j < this._layerLookup.Count; j++)
            {
                this._curState[j] = false;
                this._prevState[j] = false;
            }
            this.SetDirty();
        }
    }
}
