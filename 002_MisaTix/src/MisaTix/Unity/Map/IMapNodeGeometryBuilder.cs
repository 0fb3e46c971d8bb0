using UnityEngine;

namespace MisaTix.Unity.Map
{
    /// <summary>
    /// Builds the mesh geometry of map nodes: one quad per visible layer, and the layer state each
    /// node keeps.
    /// </summary>
    public interface IMapNodeGeometryBuilder
    {
        /// <summary>
        /// Width and height of one node in world units.
        /// </summary>
        float tileSize { get; }

        IMapNodeLayerState GetLayerStateInstance();

        /// <summary>
        /// Writes the quads of visibleLayers at sectorPos into the arrays, starting at quad
        /// startIdx, and advances startIdx past them.
        /// </summary>
        void BuildSector(
            string[] visibleLayers,
            ref Vector3 sectorPos,
            ref Vector3[] verts,
            ref Vector2[] uvs,
            ref Vector3[] normals,
            ref int[] tris,
            ref int startIdx
            );
    }
}
