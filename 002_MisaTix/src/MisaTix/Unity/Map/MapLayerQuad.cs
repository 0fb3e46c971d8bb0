/*
 * Builds the vertex, UV, normal and triangle arrays for one quad. The quad is sized from an atlas
 * sprite plus its padding, scaled, centred on the origin and placed at the given depth. The
 * results are kept in private fields.
 */
using UnityEngine;

namespace MisaTix.Unity.Map
{
    public class MapLayerQuad
    {
        Vector3[] verts;
        Vector2[] uvs;
        Vector3[] normals;
        int[] tris;

        void BuildQuad(UIAtlas atlas, float depth, float scale, string spriteName)
        {
            var qw = atlas.spriteMaterial.mainTexture.width;
            var qh = atlas.spriteMaterial.mainTexture.height;
            var sprite = atlas.GetSprite(spriteName);

            // Padding is included so the quad is centred on the padded frame, while the visible
            // sprite is offset inside it by paddingLeft and paddingBottom.
            var w = sprite.width + sprite.paddingLeft + sprite.paddingRight;
            var h = sprite.height + sprite.paddingTop + sprite.paddingBottom;

            var wScaled = w * scale;
            var hScaled = h * scale;

            // Choose the origin (top-left corner)
            var originLeft = -wScaled * 0.5f;
            var originTop = hScaled * 0.5f;

            var originBottom = -originTop;

            // Despite the names, top is the lower y and bottom the higher. For example, a 10×10
            // sprite with no padding at scale 1 gives left -5, right 5, top -5 and bottom 5.
            var left = originLeft + sprite.paddingLeft * scale;
            var right = left + sprite.width * scale;
            var top = originBottom + sprite.paddingBottom * scale;
            var bottom = top + sprite.height * scale;

            var rect = new Rect(sprite.x, sprite.y, sprite.width, sprite.height);
            // Turns the sprite's pixel rectangle into normalized texture coordinates, using the
            // atlas texture size.
            rect = NGUIMath.ConvertToTexCoords(rect, qw, qh);
            uvs = new[]
            {
                new Vector2(rect.xMin, rect.yMin), //bot left
                new Vector2(rect.xMax, rect.yMin), //bot right
                new Vector2(rect.xMin, rect.yMax), //top left
                new Vector2(rect.xMax, rect.yMax) //top right
            };

            verts = new[]
            {
                new Vector3(left, top, depth),
                new Vector3(right, top, depth),
                new Vector3(left, bottom, depth),
                new Vector3(right, bottom, depth)
            };

            // Vertices 0 and 1 are the low edge and 2 and 3 the high edge. Both triangles wind
            // clockwise when seen from -z, which matches the -forward normals.
            tris = new[] {2, 3, 0, 1, 0, 3};

            normals = new[]
            {
                -Vector3.forward,
                -Vector3.forward,
                -Vector3.forward,
                -Vector3.forward,
            };
        }
    }
}
