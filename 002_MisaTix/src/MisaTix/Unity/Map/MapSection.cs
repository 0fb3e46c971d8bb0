/*
 * Draws one square block of map sectors as a single combined mesh. Create builds the GameObject
 * and fixes the inclusive range of map coordinates, and Start creates one MapSector per coordinate
 * along with a placeholder quad. OnUpdate, called from outside, tests the renderer bounds against
 * the map camera's frustum and forwards visibility changes to the sectors. While visible, it
 * rebuilds the whole mesh when riftSpace toggles or any sector's layer-change id differs from the
 * cached one. _sectors and _sectorsLastLayerChangeId are indexed in parallel.
 */
using MisaTix.Unity.UI;
using AdvancedInspector;
using System.Collections.Generic;
using MisaTix.Unity;
using UnityEngine;
using UnityEngine.Rendering;

namespace MisaTix.Unity.Map
{
	[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer)), AdvancedInspector]
	public class MapSection : MonoBehaviour
	{
		MeshFilter _meshFilter;
		MeshRenderer _meshRenderer;
		Mesh _mesh;

		IMapNodeGeometryBuilder _builder;
		Vector3 _nodeMargin;
		int _sectionSize;
		/// <summary>
		/// For each sector, the lastLayerStateChangeId seen at the last rebuild. Its index matches
		/// _sectors.
		/// </summary>
		int[] _sectorsLastLayerChangeId;
		bool _riftSpace;

		[Inspect(0), Group("Section Data", Priority = 0, Expandable = false), ReadOnly]
		public int sectionX { get; private set; }

		[Inspect(1), Group("Section Data"), ReadOnly]
		public int sectionY { get; private set; }

		[Inspect(2), Group("Section Data"), ReadOnly]
		public int mapStartX { get; private set; }

		[Inspect(3), Group("Section Data"), ReadOnly]
		public int mapEndX { get; private set; }

		[Inspect(4), Group("Section Data"), ReadOnly]
		public int mapStartY { get; private set; }

		[Inspect(5), Group("Section Data"), ReadOnly]
		public int mapEndY { get; private set; }

		[Inspect(6), Group("Section Data"), ReadOnly]
		public int sectorCount { get { return _sectors != null ? _sectors.Count : 0; } }

		readonly List<MapSector> _sectors = new List<MapSector>(100);
		/// <summary>
		/// Starts true, so a section that is off-screen on its first OnUpdate sends
		/// OnBecameInvisible to its sectors.
		/// </summary>
		bool _wasVisible = true;

		/// <summary>
		/// AddComponent runs Awake at once on the new active object, so _meshRenderer is already
		/// set when its material is assigned below. Start runs later, after all these fields are
		/// filled.
		/// </summary>
		public static MapSection Create(
			GameObject sectionsRoot,
			SectorGeometryBuilder builder,
			Vector3 startPos,
			Vector3 nodeMargin,
			int sectionSize,
			int sectionX,
			int sectionY)
		{
			var gameObject = new GameObject();
			gameObject.name = "[" + sectionX + "," + sectionY + "]";
			gameObject.layer = sectionsRoot.layer;
			gameObject.transform.parent = sectionsRoot.transform;
			gameObject.transform.localPosition = startPos;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
			var mapSection = gameObject.AddComponent<MapSection>();
			mapSection._meshRenderer.sharedMaterial = builder.material;
			mapSection._builder = builder;
			mapSection._nodeMargin = nodeMargin;
			mapSection._sectionSize = sectionSize;

			mapSection.sectionX = sectionX;
			mapSection.sectionY = sectionY;

			// The range is inclusive. For example, sectionSize 8 and sectionX 2 give mapStartX 16
			// and mapEndX 23.
			mapSection.mapStartX = sectionX * sectionSize;
			mapSection.mapEndX = (sectionX * sectionSize) + sectionSize - 1;
			mapSection.mapStartY = sectionY * sectionSize;
			mapSection.mapEndY = (sectionY * sectionSize) + sectionSize - 1;

			return mapSection;
		}

		/// <summary>
		/// Resetting each cached id to int.MinValue makes the next visible OnUpdate rebuild the
		/// mesh unless every sector reports int.MinValue. Until then the new mesh shows only the
		/// placeholder.
		/// </summary>
		public void ResetState()
		{
			for (int n = 0; n < _sectors.Count; n++)
			{
				_sectors[n].ResetState();
				_sectorsLastLayerChangeId[n] = int.MinValue;
			}

			_mesh = new Mesh();
			BuildPlaceholder(_mesh);
			_meshFilter.mesh = _mesh;
		}

		/// <summary>
		/// One quad spans the whole section, from (0,0) to (fullSize,-fullSize), with y growing
		/// downward as the sector rows do. For example, tileSize 32 and sectionSize 8 give 256. All
		/// UVs are zero.
		/// </summary>
		void BuildPlaceholder(Mesh mesh)
		{
			var fullSize = _builder.tileSize * _sectionSize;

			var verts = new[]
			{
				new Vector3(0, -fullSize, 0),
				new Vector3(fullSize, -fullSize, 0),
				new Vector3(0, 0, 0),
				new Vector3(fullSize, 0, 0)
			};

			var uvs = new[]
			{
				Vector2.zero,
				Vector2.zero,
				Vector2.zero,
				Vector2.zero
			};

			var normals = new[]
			{
				-Vector3.forward,
				-Vector3.forward,
				-Vector3.forward,
				-Vector3.forward,
			};

			var tris = new[] {2, 3, 0, 1, 0, 3};

			mesh.vertices = verts;
			mesh.normals = normals;
			mesh.uv = uvs;
			mesh.triangles = tris;
			mesh.name = "placeholder";
		}

		void Awake()
		{
			_meshFilter = GetComponent<MeshFilter>();
			_meshRenderer = GetComponent<MeshRenderer>();

			// Map sections cast and receive no shadows and use no light or reflection probes.
			_meshRenderer.shadowCastingMode = ShadowCastingMode.Off;
			_meshRenderer.receiveShadows = false;
			_meshRenderer.useLightProbes = false;
			_meshRenderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
		}

		void Start()
		{
			_mesh = new Mesh();
			_mesh.name = "Section [" + sectionX + "," + sectionY + "]";

			// sectionSize squared matches the nested loop below, which builds sectionSize rows of
			// sectionSize sectors.
			_sectorsLastLayerChangeId = new int[_sectionSize * _sectionSize];
			_meshFilter.sharedMesh = _mesh;

			// The placeholder gives the renderer real bounds before any sector geometry exists, so
			// the frustum test has a box to check.
			BuildPlaceholder(_mesh);

			var cc = 0;

			// Sectors are added row by row, so index n = (y - mapStartY) * sectionSize + (x -
			// mapStartX).
			for (int y = mapStartY; y <= mapEndY; y++)
			{
				for (int x = mapStartX; x <= mapEndX; x++)
				{
					var sector = MapSector.Build(_builder, x, y);
					_sectors.Add(sector);
					_sectorsLastLayerChangeId[cc] = sector.lastLayerStateChangeId;
					cc++;
				}
			}
		}

		void OnDisable()
		{
			for (int i = 0; i < _sectors.Count; i++)
				_sectors[i].OnDisable();
		}

		/// <summary>
		/// Compares world-space renderer bounds with the frustum of the map camera held by the
		/// SectorMap singleton.
		/// </summary>
		bool AreBoundsInFustum()
		{
			var planes = GeometryUtility.CalculateFrustumPlanes(PreInstantiatedSingleton<SectorMap>.Instance.controller.mapCamera);
			return GeometryUtility.TestPlanesAABB(planes, _meshRenderer.bounds);
		}

		public void OnUpdate(bool riftSpace)
		{
			var isVisibleThisFrame = AreBoundsInFustum();

			if (isVisibleThisFrame && !_wasVisible)
			{
				for (int i = 0; i < _sectors.Count; i++)
					_sectors[i].OnBecameVisible();
			}

			if (!isVisibleThisFrame && _wasVisible)
			{
				for (int i = 0; i < _sectors.Count; i++)
					_sectors[i].OnBecameInvisible();
			}

			_wasVisible = isVisibleThisFrame;
			if (!isVisibleThisFrame)
				return;

			// Switching riftSpace on or off forces a rebuild even if no sector layer changed.
			var doRebuild = _riftSpace != riftSpace;
			_riftSpace = riftSpace;

			var cc = 0;

			// Once doRebuild becomes true, every later sector's cached id is refreshed. Sectors
			// before the first mismatch already matched, so after the loop each cached id is
			// current.
			for (int n = 0; n < _sectors.Count; n++)
			{
				_sectors[n].OnUpdate(riftSpace);
				// cc totals layerCount over all sectors. The arrays below are sized for 4 vertices
				// and 6 indices per counted layer.
				cc += _sectors[n].layerCount;
				if (_sectors[n].lastLayerStateChangeId != _sectorsLastLayerChangeId[n])
					doRebuild = true;

				if (doRebuild)
					_sectorsLastLayerChangeId[n] = _sectors[n].lastLayerStateChangeId;
			}

			if (doRebuild)
			{
				var quadCount = cc * 4;

				var verts = new Vector3[quadCount];
				var uvs = new Vector2[quadCount];
				var normals = new Vector3[quadCount];
				var tris = new int[cc * 6];
				var quadIdx = 0;

				for (int n = 0; n < _sectors.Count; n++)
				{
					// This is the sector's offset inside the section. For example, tileSize 32,
					// sector x 18 and mapStartX 16 give 64. Y is negated so rows go downward.
					var localX = _builder.tileSize * (_sectors[n].x - mapStartX);
					var localY = _builder.tileSize * (_sectors[n].y - mapStartY);
					var basePos = new Vector3(localX, -localY, 0);

					// BuildSector writes into the shared arrays at quadIdx and advances it through
					// the ref parameter.
					_builder.BuildSector(_sectors[n].visibleLayers, ref basePos, ref verts, ref uvs, ref normals,
						ref tris, ref quadIdx);
				}

				// The placeholder's vertices are appended after the sector geometry, so the mesh
				// bounds always span the full section for the frustum test.
				var placeholderMesh = new Mesh();
				BuildPlaceholder(placeholderMesh);

				var appendedVerts = new Vector3[verts.Length + placeholderMesh.vertices.Length];
				var appendedUVs = new Vector2[uvs.Length + placeholderMesh.uv.Length];
				var appendedNormals = new Vector3[normals.Length + placeholderMesh.normals.Length];
				var appendedTris = new int[tris.Length + placeholderMesh.triangles.Length];

				verts.CopyTo(appendedVerts, 0);
				placeholderMesh.vertices.CopyTo(appendedVerts, verts.Length);

				uvs.CopyTo(appendedUVs, 0);
				placeholderMesh.uv.CopyTo(appendedUVs, uvs.Length);

				normals.CopyTo(appendedNormals, 0);
				placeholderMesh.normals.CopyTo(appendedNormals, normals.Length);

				tris.CopyTo(appendedTris, 0);
				placeholderMesh.triangles.CopyTo(appendedTris, tris.Length);
				// The temporary Mesh is a Unity object, so it is destroyed explicitly once its
				// arrays have been copied.
				Destroy(placeholderMesh);

				// Clear comes before the new vertices are assigned, so old triangle indices are
				// not checked against a vertex array of a different size.
				_mesh.Clear();
				_mesh.vertices = appendedVerts;
				_mesh.uv = appendedUVs;
				_mesh.normals = appendedNormals;
				_mesh.triangles = appendedTris;
			}
		}
	}
}
