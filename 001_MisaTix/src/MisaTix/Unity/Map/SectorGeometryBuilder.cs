/*
 * Builds one textured quad for each atlas sprite named as a layer, caches it by name, and later
 * copies the quads of a sector's visible layers into shared mesh arrays. The constructor records
 * the layer names in a LayerLookup in the order given, and that order fixes each layer's index for
 * every SectorLayerState it hands out. CreateSectorGeometryCoroutine has to finish before
 * BuildSector runs, because only the coroutine fills the quad cache, one layer per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MisaTix.Unity.Map
{
    public class SectorGeometryBuilder : IMapNodeGeometryBuilder
    {
        /// <summary>
        /// Mesh data for a single quad: four vertices with UVs and normals, plus six triangle
        /// indexes local to those four vertices.
        /// </summary>
        private class LayerInfo
        {
            public readonly Vector3[] verts;
            public readonly Vector2[] uvs;
            public readonly Vector3[] normals;
            public readonly int[] tris;
            public LayerInfo(Vector3[] v, Vector2[] u, Vector3[] n, int[] t)
            {
                verts = v;
                uvs = u;
                normals = n;
                tris = t;
            }
        }

        private readonly UIAtlas _atlas;
        private readonly int _spriteSize; // Size in pixels of sprites

        public Material material { get; private set; }
        public float tileSize { get; private set; } // Size in world units of map tiles

        private readonly Dictionary<string, LayerInfo> _layerLookup = new Dictionary<string, LayerInfo>();
        private readonly LayerLookup _layerIdxLookup = new LayerLookup();


        public SectorGeometryBuilder(UIAtlas atlas, string[] layers, float nodeSize, int spriteSize)
        {
            _atlas = atlas;
            _spriteSize = spriteSize;
            tileSize = nodeSize;
            material = atlas.spriteMaterial;

            // The check guards the divisor used for scale in CreateSectorGeometryCoroutine.
            if (spriteSize == 0)
            {
                throw new ArgumentException("Argument spriteSize must be > 0");
            }

            // The layer stack defines what textures state memory. I.e. 
            // "map_planet" => 3, "map_border" => 4, "map_ast" => 7 etc..
            // As layers are pushed onto the stack, we can figure out which layers 
            // are active.
            for (int i = 0; i < layers.Length; i++)
            {
                _layerIdxLookup.PushLayer(layers[i]);
            }
        }

        /// <summary>
        /// Returns true only for layers whose quad the coroutine has already built.
        /// </summary>
        public bool ContainsLayer(string layerName)
        {
            return _layerLookup.ContainsKey(layerName);
        }

        public IMapNodeLayerState GetLayerStateInstance()
        {
            return new SectorLayerState(_layerIdxLookup);
        }
        

        public IEnumerator CreateSectorGeometryCoroutine()
        {
            // World units per sprite pixel: with tileSize 1 and spriteSize 64, the scale is 1/64,
            // so a sprite 64 pixels wide spans exactly one tile.
            float scale = tileSize / _spriteSize;

            for (int i = 0; i < _layerIdxLookup.Count; i++)
            {
                BuildLayer(scale, _atlas, _layerIdxLookup[i]);
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// startIdx counts the quads already written to the shared arrays. Each visible layer takes
        /// four vertices and six indexes from there, so the caller must size the arrays for every
        /// layer of every sector.
        /// </summary>
        public void BuildSector(string[] visibleLayers, ref Vector3 sectorPos, ref Vector3[] verts, ref Vector2[] uvs, ref Vector3[] normals, ref int[] tris, ref int startIdx)
        {
            int vOffset = startIdx * 4; // Four verts per tile / incrementing by 4
            int tIdx = startIdx * 6; // Six tri-idx per tile / incrementing by 6
            float zOffset = 0.001f;
            float sectorZOffset = 2.0f;
            for (int i = 0; i < visibleLayers.Length; i++)
            {
                LayerInfo li = _layerLookup[visibleLayers[i]];

                for (int v = 0; v < li.verts.Length; v++)
                {
                    // The depth decreases with every vertex, not every layer. The first quad's
                    // vertices sit at z 2.0, 1.999, 1.998 and 1.997, and the next layer starts at
                    // 1.996, so later layers sit at lower z.
                    verts[vOffset + v] = li.verts[v] + sectorPos + new Vector3(0f, 0f, sectorZOffset);
                    sectorZOffset -= zOffset;
                }

                // Get Texture
                li.uvs.CopyTo(uvs, vOffset);
                li.normals.CopyTo(normals, vOffset);

                for (int v = 0; v < li.tris.Length; v++)
                {
                    // The local indexes 0–3 are shifted by vOffset so they point at this quad's
                    // vertices in the shared array.
                    tris[tIdx + v] = li.tris[v] + vOffset;
                }

                tIdx += 6; // Increment by six tri-indexes. (2 tris)
                vOffset += 4; // Increment by four verts. (1 tile)
            }

            // Advances the caller's running quad count so the next sector writes after this one.
            startIdx += visibleLayers.Length; // Increment by number of renderable layers in this sector.
        }
        
        
        /// <summary>
        /// The sprite's full padded size is centred on the origin, and the visible quad is inset by
        /// its padding. Example: with width 60, left and right padding of 2 and a scale of 1/64, tW
        /// is -0.5, tE is -0.46875 and tR is 0.46875.
        /// </summary>
        private void BuildLayer(float scale, UIAtlas atlas, string spriteName) {
            int aWidth = atlas.spriteMaterial.mainTexture.width;
            int aHeight = atlas.spriteMaterial.mainTexture.height;

            UISpriteData sprite = atlas.GetSprite(spriteName);

            int spriteWidth = sprite.width + sprite.paddingLeft + sprite.paddingRight;
            int spriteHeigh = sprite.height + sprite.paddingTop + sprite.paddingBottom;

            float width = spriteWidth * scale;
            float height = spriteHeigh * scale;
            float halfHeight = height * 0.5f;

            float tW = -width * 0.5f;
            float tE = tW + sprite.paddingLeft * scale;
            float tR = tE + sprite.width * scale;
            float tS = -halfHeight + sprite.paddingBottom * scale;
            float tN = tS + sprite.height * scale;

            float x = sprite.x;
            float y = sprite.y;
            int w = sprite.width;
            int h = sprite.height;
            Rect r = new Rect(sprite.x, sprite.y, sprite.width, sprite.height);

            // Turns the sprite's pixel rectangle in the atlas into texture coordinates for the
            // atlas texture's size.
            r = NGUIMath.ConvertToTexCoords(r, aWidth, aHeight);

            Vector3[] verts = {
                new Vector3(tE, tS, 0),
                new Vector3(tR, tS, 0),
                new Vector3(tE, tN, 0),
                new Vector3(tR, tN, 0)
            };

            Vector3[] normals = new []
            {
                -Vector3.forward,
                -Vector3.forward,
                -Vector3.forward,
                -Vector3.forward
            };

            Vector2[] uvs = new []
            { 
                new Vector2(r.xMin, r.yMin),
                new Vector2(r.xMax, r.yMin),
                new Vector2(r.xMin, r.yMax),
                new Vector2(r.xMax, r.yMax)
            };

            // The vertices run 0 bottom-left, 1 bottom-right, 2 top-left and 3 top-right, and they
            // form the triangles (2,3,0) and (1,0,3).
            int[] idxs = {
                2, 3, 0, 1, 0, 3
            };

            // Dictionary.Add throws on a name that is already present, so running the coroutine a
            // second time on the same builder fails here.
            _layerLookup.Add(spriteName, new LayerInfo(verts, uvs, normals, idxs));
        }
    }
}
