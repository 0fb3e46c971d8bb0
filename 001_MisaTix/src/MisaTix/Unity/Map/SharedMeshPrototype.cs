/*
 * Holds the UI atlas and the tile sprite entries for the sector map's shared mesh, and serves as
 * the tile-info provider. After each deserialization it sets every entry's parent back to this
 * component. New inspector entries are built through TileSpriteInfo.Create with this component as
 * owner.
 */
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

namespace MisaTix.Unity.Map
{
    [AdvancedInspector]
    public class SharedMeshPrototype : MonoBehaviour, IDataChanged, ISerializationCallbackReceiver, ITileInfoProvider
    {
        [SerializeField] private UIAtlas _mapAtlas;

        /// <summary>
        /// The inspector entry is tied to IsAtlasSet, and new elements come from
        /// TileSpriteInfoConstructor.
        /// </summary>
        [Inspect(1, MethodName = "IsAtlasSet")]
        [Constructor("TileSpriteInfoConstructor")]
        public List<TileSpriteInfo> tileInfos;

        [Inspect(0)]
        public UIAtlas mapAtlas
        {
            get { return _mapAtlas; }
            set { _mapAtlas = value; }
        }

        public event GenericEventHandler OnDataChanged;

        private object TileSpriteInfoConstructor()
        {
            return TileSpriteInfo.Create(this);
        }

        private bool IsAtlasSet()
        {
            return _mapAtlas != null;
        }

    	public void DataChanged() { }

        private void FireOnDataChanged()
        {
            if (OnDataChanged != null) OnDataChanged();
        }

        #region ISerializationCallbackReceiver

        public void OnBeforeSerialize() { }

        public void OnAfterDeserialize()
        {
    		// Assumes tileInfos is not null once deserialized.
    		for(var i=0; i<tileInfos.Count; i++)
    		{
    			tileInfos[i].parent = this;
    		}
        }

        #endregion ISerializationCallbackReceiver
    }
}
