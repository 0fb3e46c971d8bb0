/*
 * Keeps on/off flags for one map node's layers in two arrays indexed through a shared LayerLookup.
 * PushLayer marks layers in the pending set. CommitState copies the pending set into the committed
 * one, counts the layers that are on, clears the pending set and bumps lastChangedId if anything
 * differed. GetLayerStack lists the committed names in lookup index order.
 */
using System;
using MisaTix.Library.Entities;
using MisaTix.Library.Client;

namespace MisaTix.Unity.Map {
    public class SectorLayerState : IMapNodeLayerState
    {
        private readonly bool[] _curState;
        private readonly bool[] _prevState;
        private readonly LayerLookup _layerLookup;
        /// <summary>
        /// Rises by one on each detected change or reset; after ResetState it equals int.MinValue +
        /// 1.
        /// </summary>
        public int lastChangedId { get; private set; }
        public int layerCount {get; private set;}

        public SectorLayerState(LayerLookup lookup)
        {
            lastChangedId = Int32.MinValue;
            _layerLookup = lookup;
            _curState = new bool[lookup.Count];
            _prevState = new bool[lookup.Count];
            ResetState();
        }
        

        public void PushLayer(string layerName)
        {
            _curState[_layerLookup[layerName]] = true;            
        }


        public string[] GetLayerStack()
        {
            // The array is sized by the count from the last commit, which matches the number of
            // true entries in _prevState.
            string[] layerStack = new string[layerCount];
            int stackIdx = 0;
            for (int i = 0; i < _prevState.Length; i++)
            {
                if (_prevState[i])
                {
                    layerStack[stackIdx] = _layerLookup[i];
                    ++stackIdx;
                }
            }
            return layerStack;
        }


        public bool CommitState()
        {
            bool changed = false;
            layerCount = 0;
            for (int i = 0; i < _layerLookup.Count; i++)
            {
                if (_curState[i])
                {
                    layerCount++;
                }

                // Only the flags that changed are copied, but the count covers every layer that is
                // on.
                if (_curState[i] != _prevState[i])
                {
                    changed = true;
                    _prevState[i] = _curState[i];
                }

                // Prepare state to be updated again..
                _curState[i] = false;
            }

            if (changed)
            {
                SetDirty();
            }

            return changed;
        }

        // Used to indicate that state has changed from outside the layer state.
        public void SetDirty()
        {
            lastChangedId++;
        }

        public void ResetState()
        {
            lastChangedId = int.MinValue;
            layerCount = 0;
            for (int i = 0; i < _layerLookup.Count; i++ )
            {
                _curState[i] = false;
                _prevState[i] = false;
            }
            SetDirty();
        }
    }
}
