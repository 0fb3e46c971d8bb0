/*
 * Holds a layer's name, a visibility flag and the mesh passed in at construction.
 */
using UnityEngine;

namespace MisaTix.Unity.Map
{
    public class MapLayerData
    {
        public string name;
        public bool isVisible;
        Mesh _sharedMesh;

        public MapLayerData(Mesh sharedMesh)
        {
            _sharedMesh = sharedMesh;
        }
    }
}
