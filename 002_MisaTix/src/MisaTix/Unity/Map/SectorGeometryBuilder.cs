/*
 * Builds and stitches the quad geometry for map sectors. The constructor registers layer names in
 * an index lookup that is shared with every SectorLayerState it hands out.
 * CreateSectorGeometryCoroutine then builds one textured quad per layer from the atlas, one layer
 * per frame. BuildSector copies the quads for a sector's visible layers into caller-owned mesh
 * arrays at a running offset. BuildSector and ContainsLayer depend on the coroutine having built
 * the layers they are asked about.
 */
namespace MisaTix.Unity.Map
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class SectorGeometryBuilder : IMapNodeGeometryBuilder
    {
        /// <summary>
        /// nodeSize is the world size of a sector and spriteSize the pixel size it maps to. Their
        /// ratio scales every quad.
        /// </summary>
        public SectorGeometryBuilder(UIAtlas atlas, string[] layers, float nodeSize, int spriteSize)
        {
            this._atlas = atlas;
            this._spriteSize = spriteSize;
            this.tileSize = nodeSize;
            this.material = atlas.spriteMaterial;

            // Zero is rejected because spriteSize is the divisor for the quad scale.
            if (spriteSize == 0)
            {
                throw new ArgumentException("Argument spriteSize must be > 0");
            }
            
            // initialize the layer index lookup
            for (var i = 0; i < layers.Length; i++)
            {
                this._layerIdxLookup.PushLayer(layers[i]);
            }
        }

        /// <summary>
        /// Checks the built quads rather than the registered names, so it returns false for a layer
        /// the coroutine has not reached yet.
        /// </summary>
        public bool ContainsLayer(string layerName)
        {
            return this._layerLookup.ContainsKey(layerName);
        }

        /// <summary>
        /// Each state indexes layers by the shared lookup, so its flag positions match the
        /// builder's layer order.
        /// </summary>
        public IMapNodeLayerState GetLayerStateInstance()
        {
            return new SectorLayerState(this._layerIdxLookup);
        }

        /// <summary>
        /// Spreads the atlas work over frames by building one layer per iteration and waiting for
        /// the end of the frame. Example: 40 layers take 40 frames before every quad exists.
        /// </summary>
        public IEnumerator CreateSectorGeometryCoroutine()
        {
            // World units per sprite pixel. Example: a tileSize of 1 and a spriteSize of 64 give
            // 1/64.
            var scale = this.tileSize / this._spriteSize;

            for (var i = 0; i < this._layerIdxLookup.Count; i++)
            {
                this.BuildLayer(scale, this._atlas, this._layerIdxLookup[i]);
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Appends one quad per visible layer. startIdx counts quads already written, so each quad
        /// takes 4 vertex slots and 6 index slots. The arrays must be large enough for startIdx
        /// plus the layer count, and every name must already be built; otherwise the dictionary
        /// lookup throws.
        /// </summary>
        public void BuildSector(
            string[] visibleLayers,
            ref Vector3 sectorPos,
            ref Vector3[] verts,
            ref Vector2[] uvs,
            ref Vector3[] normals,
            ref int[] tris,
            ref int startIdx
            )
        {
            // Example: with startIdx 3, writing starts at vertex 12 and index 18. Two layers then
            // leave startIdx at 5.
            var vertIdx = startIdx * 4;
            var triIdx = startIdx * 6;
            // Each written vertex sits 0.001 lower in z than the previous one, starting at 2.
            // Stacked quads therefore never share a depth. Example: the first quad uses z values 2
            // to 1.997 and the next quad starts at 1.996.
            const float nudgeStep = 0.001f;
            var curNudge = 2f;

            for (var j = 0; j < visibleLayers.Length; j++)
            {
                // Layer geometry is centred on the origin and is moved to sectorPos here.
                var meshInfo = this._layerLookup[visibleLayers[j]];

                for (var k = 0; k < meshInfo.verts.Length; k++)
                {
                    verts[vertIdx + k] = meshInfo.verts[k] + sectorPos + new Vector3(0, 0, curNudge);
                    curNudge -= nudgeStep;
                }

                meshInfo.uvs.CopyTo(uvs, vertIdx);
                meshInfo.normals.CopyTo(normals, vertIdx);
                
                for (var k = 0; k < meshInfo.tris.Length; k++)
                {
                    // Quad indices are 0 to 3, so adding vertIdx makes them point at this quad's
                    // copied vertices.
                    tris[triIdx + k] = meshInfo.tris[k] + vertIdx;
                }

                triIdx += 6;
                vertIdx += 4;
            }

            // Advanced by reference so the next call continues after these quads.
            startIdx += visibleLayers.Length;
        }

        /// <summary>
        /// Builds one quad in local space and stores it under the sprite name. The quad is centred
        /// on the sprite's padded box, so trimmed sprites keep their place within a tile. Adding
        /// the same sprite name twice makes the dictionary Add throw.
        /// </summary>
        private void BuildLayer(float scale, UIAtlas atlas, string spriteName)
        {
            var atlasWidth = atlas.spriteMaterial.mainTexture.width;
            var atlasHeight = atlas.spriteMaterial.mainTexture.height;
            
            var sprite = atlas.GetSprite(spriteName);
            // Example: a sprite 32 wide with 4 pixels of padding on each side is 40 wide. At scale
            // 0.5, halfW is 10, and the quad runs from x = -8 to x = 8.
            var outerWidth = sprite.width + sprite.paddingLeft + sprite.paddingRight;
            var outerHeight = sprite.height + sprite.paddingTop + sprite.paddingBottom;

            // create quad mesh
            float halfW = outerWidth * scale * 0.5f;
            float halfH = outerHeight * scale * 0.5f;
            
            const float z = 0.0f;
            float x0 = -halfW, y0 = halfH;

            // create vert points
            var vertQuad = new Vector3[] {
                new Vector3(x0 + sprite.paddingLeft * scale, -y0 + sprite.paddingBottom * scale, z),
                new Vector3(x0 + sprite.paddingLeft * scale + sprite.width * scale, -y0 + sprite.paddingBottom * scale, z),
                new Vector3(x0 + sprite.paddingLeft * scale, -y0 + sprite.paddingBottom * scale + sprite.height * scale, z),
                new Vector3(x0 + sprite.paddingLeft * scale + sprite.width * scale, -y0 + sprite.paddingBottom * scale + sprite.height * scale, z),
            };
            
            // create normals
            var n = -Vector3.forward;
            var normals = new Vector3[4] { n, n, n, n };

            // create UV map
            var outer = new Rect(sprite.x, sprite.y, sprite.width, sprite.height);
            // The atlas rectangle covers only the unpadded sprite, matching the unpadded vertex
            // positions.
            outer = NGUIMath.ConvertToTexCoords(outer, atlasWidth, atlasHeight);
            
            // The vertex order is bottom-left, bottom-right, top-left, top-right, matching the UV
            // corners. The triangles 2,3,0 and 1,0,3 split the quad along its diagonal.
            var uvQuad = new Vector2[] {
                new Vector2(outer.xMin, outer.yMin),
                new Vector2(outer.xMax, outer.yMin),
                new Vector2(outer.xMin, outer.yMax),
                new Vector2(outer.xMax, outer.yMax),
            };

            // create triangle list
            var triList = new int[] {
                2, 3, 0,
                1, 0, 3
            };

            this._layerLookup.Add(spriteName, new LayerInfo(vertQuad, uvQuad, normals, triList));
        }
        
        private readonly UIAtlas _atlas;
        private readonly int _spriteSize;
        private readonly Dictionary<string, LayerInfo> _layerLookup = new Dictionary<string, LayerInfo>();
        /// <summary>
        /// Ordered layer names, each with an index. It is shared with every layer state, so its
        /// order is also the drawing order that GetLayerStack returns.
        /// </summary>
        private readonly LayerLookup _layerIdxLookup = new LayerLookup();

        public Material material { get; private set; }
        public float tileSize { get; private set; }
        
        /// <summary>
        /// The per-layer quad kept for copying: four vertices, UVs and normals, and six triangle
        /// indices.
        /// </summary>
        private class LayerInfo
        {
            public readonly Vector3[] verts;
            public readonly Vector2[] uvs;
            public readonly Vector3[] normals;
            public readonly int[] tris;

            public LayerInfo(Vector3[] v, Vector2[] u, Vector3[] n, int[] t)
            {
                this.verts = v;
                this.uvs = u;
                this.normals = n;
                this.tris = t;
            }
        }
    }
}
