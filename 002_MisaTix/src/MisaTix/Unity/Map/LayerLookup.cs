/*
 * Gives each pushed layer name the next index in sequence. Name to index is kept in a dictionary
 * and index to name in a list, so lookups work both ways.
 */
using System.Collections.Generic;

namespace MisaTix.Unity.Map
{
	public class LayerLookup 
	{
		readonly Dictionary<string, int> _layerDictionary = new Dictionary<string, int>(50);
		readonly List<string> _orderedLayerList = new List<string>(50);
		int _count;

		public int Count { get { return _count; } }

		public int this[string layerName] { get { return _layerDictionary[layerName]; } }

		public string this[int layerIdx] { get { return _orderedLayerList[layerIdx]; } }

		public void PushLayer(string layerName)
		{
			// Dictionary.Add throws on a duplicate name before the list or the count change, so
			// the three stay in step.
			_layerDictionary.Add(layerName, _count);
			_orderedLayerList.Add(layerName);
			_count++;
		}
	}
}
