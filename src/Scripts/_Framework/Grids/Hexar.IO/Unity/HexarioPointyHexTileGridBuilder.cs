/*
 * Builds the tile grid for pointy hexagonal cells. InitGrid creates a grid model from the
 * serialized shape: the rectangle and parallelogram shapes take Dimensions, the others take Size.
 * CreateWindowedMap chooses how grid points map to space. The remaining methods work out which
 * grid points lie under a camera, so the base builder only creates cells near the view. For the
 * main camera, offsets from the camera's centre cell are computed once and then shifted to the
 * current centre on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Gamelogic.Extensions;
using Gamelogic.Extensions.Internal;
using Random = UnityEngine.Random;
using VectorExtensions = Gamelogic.Extensions.VectorExtensions;

namespace Gamelogic.Grids.Hexario
{
	/// <summary>
	/// A grid builder that makes grids of pointy top hexagonal tiles.
	/// </summary>
	[AddComponentMenu("Gamelogic/GridBuilders/Tile Grids/Pointy Hex Grid Builder(Hexar.IO)"), 
	 Version(1, 0, 0)]
	public class HexarioPointyHexTileGridBuilder : HexarioTileGridBuilder<PointyHexPoint>
	{
		#region Public Properties

		/// <inheritdoc />
		public new PointyHexGrid<TileModel> GridModel
		{
			get {
				// InitGrid here assigns only PointyHexGrid models, so the cast holds. The base
				// getter builds the model on first access, and a null model casts to null.
				return (PointyHexGrid<TileModel>)base.GridModel;
			}
		}

		/// <inheritdoc />
		public new IMap3D<PointyHexPoint> Map
		{
			get {
				return base.Map;
			}
		}

		/// <summary>
		/// The shape of the actual grid model. Can be set directly.
		/// </summary>
		public PointyHexTileGridBuilder.Shape GridShape
		{
			get { return shape; }
			// This only stores the value. The grid takes the new shape the next time InitGrid
			// runs, for example through Reset.
			set { shape = value; }
		}

		#endregion

		[SerializeField, Tooltip("The map to use with your grid.")]
		private PointyHexTileGridBuilder.MapType mapType;

		private MapController mapController;
		/// <summary>
		/// Margin in viewport units added on every side: 0.5 adds half a screen width left and
		/// right, and 0.4 adds 0.4 of the height above and below.
		/// </summary>
		public static readonly Vector2 viewportBuffer = new Vector2(0.5f, 0.4f);
		private PointyHexPoint[] _mainCameraRefPoints;

		#region Serialized Fields

		/// <summary>
		/// The shape that the grid will be built in.
		/// </summary>
		[Tooltip("The shape that the grid will be built in."), 
		 SerializeField]
		private PointyHexTileGridBuilder.Shape shape = PointyHexTileGridBuilder.Shape.Hexagon;

		#endregion

		#region Private Methods

		private void Awake()
		{
			// ApplyTrailPoint relies on this, so a MapController is expected on the same
			// GameObject.
			mapController = GetComponent<MapController>();
		}
		
		/// <inheritdoc />
		public override void Reset()
		{
			base.Reset();
		}

		/// <summary>
		/// See base class.
		/// </summary>
		protected override void InitGrid()
		{
			var dimensions = Dimensions;

			switch (shape)
			{
				// Rectangle-like shapes take width and height from Dimensions. The shapes further
				// down use the single Size value, and Single uses neither.
				case PointyHexTileGridBuilder.Shape.Rectangle:
					base.GridModel = PointyHexGrid<TileModel>.Rectangle(dimensions.X, dimensions.Y);
					break;
				case PointyHexTileGridBuilder.Shape.Parallelogram:
					base.GridModel = PointyHexGrid<TileModel>.Parallelogram(dimensions.X, dimensions.Y);
					break;
				case PointyHexTileGridBuilder.Shape.FatRectangle:
					base.GridModel = PointyHexGrid<TileModel>.FatRectangle(dimensions.X, dimensions.Y);
					break;
				case PointyHexTileGridBuilder.Shape.ThinRectangle:
					base.GridModel = PointyHexGrid<TileModel>.ThinRectangle(dimensions.X, dimensions.Y);
					break;
				case PointyHexTileGridBuilder.Shape.Hexagon:
					base.GridModel = PointyHexGrid<TileModel>.Hexagon(Size);
					break;
				case PointyHexTileGridBuilder.Shape.UpTriangle:
					base.GridModel = PointyHexGrid<TileModel>.UpTriangle(Size);
					break;
				case PointyHexTileGridBuilder.Shape.DownTriangle:
					base.GridModel = PointyHexGrid<TileModel>.DownTriangle(Size);
					break;
				case PointyHexTileGridBuilder.Shape.Diamond:
					base.GridModel = PointyHexGrid<TileModel>.Diamond(Size);
					break;
				case PointyHexTileGridBuilder.Shape.Single:
					base.GridModel = PointyHexGrid<TileModel>.Single();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// See base class.
		/// </summary>
		protected override WindowedMap<PointyHexPoint> CreateWindowedMap()
		{
			WindowedMap<PointyHexPoint> windowedMap;

			switch (mapType)
			{
				case PointyHexTileGridBuilder.MapType.Hex:
					// Hex cells use a fixed 40 by 46 size, scaled per axis by CellSpacingFactor.
					// For example, a factor of (1.5, 1) gives 60 by 46.
					float xSize = 40;
					float ySize = 46;
					var size = new Vector2(xSize, ySize);
					windowedMap = new PointyHexMap(size.HadamardMul(CellSpacingFactor)).WithWindow(CenterRect);
					break;
				case PointyHexTileGridBuilder.MapType.Brick:
					xSize = CellPrefab.Dimensions.x;
					ySize = CellPrefab.Dimensions.y;
					size = new Vector2(xSize, ySize);
					windowedMap = new PointyBrickMap(size.HadamardMul(CellSpacingFactor)).WithWindow(CenterRect);
					break;
				case PointyHexTileGridBuilder.MapType.Custom:
					windowedMap = GetCustomMap();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			return windowedMap;
		}

		private IEnumerable<PointyHexPoint> GetAllViewportPoints(Camera camera, Vector2 viewportBuffer)
		{
			// Maps the bottom-left, bottom-right and top-left corners of the buffered viewport, at
			// the near clip plane, to grid points.
			var point00 = map[camera.ViewportToWorldPoint(new Vector3(-viewportBuffer.x, -viewportBuffer.y, camera.nearClipPlane))];
			var point10 = map[camera.ViewportToWorldPoint(new Vector3(1f + viewportBuffer.x, -viewportBuffer.y, camera.nearClipPlane))];
			var point01 = map[camera.ViewportToWorldPoint(new Vector3(-viewportBuffer.x, 1f + viewportBuffer.y, camera.nearClipPlane))];

			// The width counts both end cells, so corners at X 3 and X 8 give a width of 6.
			var width = (point10 - point00).X + 1;

			for (var y = point00.Y; y <= point01.Y; y++)
			{
				// Each row up starts (y - point00.Y) / 2 cells further left, using integer
				// division, so fixed-width rows follow the slanted axis under a rectangular view.
				// With point00 at (3, 10) and width 6, row 14 starts at 3 - 2 = 1 and yields X 1
				// to 6.
				var xStart = point00.X - (y - point00.Y) / 2;
				var xEnd = xStart + width;

				for (var x = xStart; x < xEnd; x++)
				{
					yield return new PointyHexPoint(x, y);
				}
			}
		}

		private IEnumerable<PointyHexPoint> GetViewportRefPoints(Camera camera, Vector2 viewportBuffer)
		{
			// Offsets are taken relative to the cell under the camera, so they stay valid wherever
			// the camera moves.
			var centerPoint = map[camera.transform.position];

			foreach (var point in GetAllViewportPoints(camera, viewportBuffer))
			{
				yield return point - centerPoint;
			}
		}

		private PointyHexPoint[] mainCameraRefPoints
		{
			get
			{
				// The offsets are filled only while the cache is null or empty, so they reflect
				// Camera.main's view at first use. Later changes to that view leave them as they
				// are.
				if (_mainCameraRefPoints.IsNullOrEmpty())
				{
					_mainCameraRefPoints = GetViewportRefPoints(Camera.main, viewportBuffer).ToArray();
				}

				return _mainCameraRefPoints;
			}
		}

		/// <inheritdoc />
		protected override IEnumerable<PointyHexPoint> GetMainCameraViewportPoints()
		{
			// Re-anchors the cached offsets at the current camera cell and drops points the grid
			// model does not contain.
			var centerPoint = map[Camera.main.transform.position];

			foreach (var refPoint in mainCameraRefPoints)
			{
				var point = refPoint + centerPoint;

				if (!GridModel.Contains(point))
				{
					continue;
				}

				yield return point;
			}
		}

		/// <inheritdoc />
		protected override IEnumerable<PointyHexPoint> GetViewportPoints(Camera camera, Vector2 viewportBuffer)
		{
			// Unlike the main-camera path, this recomputes the corners on every call, so it
			// follows the given camera and buffer as they are now.
			foreach (var point in GetAllViewportPoints(camera, viewportBuffer))
			{
				if (!GridModel.Contains(point))
				{
					continue;
				}

				yield return point;
			}
		}

		/// <inheritdoc />
		protected override void ApplyTrailPoint(PointyHexPoint point)
		{
			mapController.ApplyTrailPoint(point);
		}

		#endregion
	}
}
