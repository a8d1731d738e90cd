using System;
using System.Collections.Generic;
using UnityEngine;
using Gamelogic.Extensions;
using Gamelogic.Extensions.Internal;
using VectorExtensions = Gamelogic.Extensions.VectorExtensions;

namespace Gamelogic.Grids.Hexario
{
	/// <summary>
	/// Base class for all grid builders that build tiled grids.
	/// </summary>
	/// <typeparam name="TPoint">The underlying grid type.</typeparam>
	[Version(1, 0, 0)]
	public abstract class HexarioTileGridBuilder<TPoint> : GridBuilder<TPoint>, ITileGrid<TPoint> where TPoint : IGridPoint<TPoint>
	{
		#region Public Properties

		/// <summary>
		/// The grid model that underlies the tile graph representation.
		/// </summary>
		public IGrid<TileModel, TPoint> GridModel
		{
			// Built lazily without creating any cells. It stays null if no cell prefab is set.
			get
			{
				if (gridModel == null)
				{
					MakeInnerGridModel();
				}

				return gridModel;
			}
			protected set
			{
				gridModel = value;
			}
		}

		/// <summary>
		/// The underlying map that maps grid points to the 3D space where they will be displayed.
		/// </summary>
		public IMap3D<TPoint> Map
		{
			get
			{
				return map;
			}
			protected set
			{
				map = value;
			}
		}

		/// <summary>
		/// The dimensions of the shape in cells.
		/// </summary>
		public VectorPoint Dimensions
		{
			get
			{
				return dimensions.GetVectorPoint();
			}
			set
			{
				dimensions = new InspectableVectorPoint()
				{
					x = value.X,
					y = value.Y
				};
			}
		}

		/// <summary>
		/// The size of the shape in cells.
		/// </summary>
		public int Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		/// <summary>
		/// The cell that will be used to display each cell.
		/// </summary>
		public TileCell CellPrefab
		{
			get
			{
				return cellPrefab;
			}
			set
			{
				cellPrefab = value;
			}
		}

		/// <summary>
		/// The 2D plane in which your grid will lie.
		/// </summary>
		public MapPlane Plane
		{
			get
			{
				return plane;
			}
			set
			{
				plane = value;
			}
		}

		/// <summary>
		/// How the anchor of the grid (center) lies relative to the grid.
		/// </summary>
		public MapAlignment Alignment
		{
			get
			{
				return alignment;
			}
			set
			{
				alignment = value;
			}
		}

		/// <summary>
		/// A factor that controls the spacing between cells. Both numbers should be greater than 1.
		/// </summary>
		public Vector2 CellSpacingFactor
		{
			get
			{
				return cellSpacingFactor;
			}
			set
			{
				cellSpacingFactor = value;
			}
		}
		#endregion

		#region Serialized Fields
		/// <summary>
		/// The width and height of your shape (in cells).
		/// </summary>
		[Tooltip("The width and height of your shape (in cells)."), SerializeField]
		protected InspectableVectorPoint dimensions = new InspectableVectorPoint();

		/// <summary>
		/// The size of your shape (in cells).
		/// </summary>
		[Tooltip("The size of your shape (in cells)."), SerializeField]
		protected int size = 1;

		/// <summary>
		/// The object that will be used to display each cell.
		/// </summary>
		[Tooltip("The object that will be used to display each cell."), SerializeField]
		protected TileCell cellPrefab;

		/// <summary>
		/// The 2D plane in which your grid will lie.
		/// </summary>
		[Tooltip("The 2D plane in which your grid will lie."), SerializeField]
		protected MapPlane plane;

		/// <summary>
		/// How the anchor of the grid lies relative to the grid.
		/// </summary>
		[Tooltip("How the anchor of the grid lies relative to the grid."), SerializeField]
		protected MapAlignment alignment = MapAlignment.MiddleCenter;

		/// <summary>
		/// A factor that controls the spacing between cells.
		/// </summary>
		[Tooltip("A factor that controls the spacing between cells."), SerializeField]
		protected Vector2 cellSpacingFactor = Vector2.one;

		/// <summary>
		/// The colors to use to color cells.
		/// </summary>
		[Tooltip("The colors to use to color cells."), ContextMenuItem ("Reset", "ResetColors"), SerializeField]
		protected Color[] colors = Utils.DefaultColors;

		/// <summary>
		/// Whether to set cells colors
		/// </summary>
		[Tooltip("Whether to set cells colors"), SerializeField]
		protected bool useColor;

		/// <summary>
		/// The color function to use to color cells.
		/// </summary>
		[Tooltip("The color function to use to color cells."), SerializeField]
		protected ColorFunction colorFunction = new ColorFunction()
		{
			x0 = 1, x1 = 1, y1 = 1
		};

		#endregion

		#region Class Implementation

		private IGrid<TileModel, TPoint> gridModel;
		private Queue<TileCell> cellPoolingQueue = new Queue<TileCell>();
		private LookupTable<TPoint, TileCell> activeCells = new LookupTable<TPoint, TileCell>();

		#region Current version only

		protected abstract void InitGrid();
		protected abstract WindowedMap<TPoint> CreateWindowedMap();

		#endregion
		#endregion

		#region Private Methods

		private void Start()
		{
			Init();
		}

		/// <summary>
		/// Order matters here. InitGrid sets gridModel, which the alignment in InitGridModelMap
		/// reads. The map must exist before SetupGrid positions cells. InitUserGrid runs last so it
		/// sees both.
		/// </summary>
		private void Init()
		{
			if (cellPrefab == null)
			{
				WarnNoCellPrefab();
				return;
			}

			InitGrid();
			InitGridModelMap();
			SetupGrid();
			InitUserGrid();
		}
		
		/// <inheritdoc />
		public virtual void Reset()
		{
			// The pool and the lookup table are dropped rather than emptied. Their tiles are
			// children of this transform, and SetupGrid destroys all children, so the pool never
			// holds destroyed tiles.
			cellPoolingQueue = new Queue<TileCell>();
			activeCells = new LookupTable<TPoint, TileCell>();
			
			Init();
		}

		#region gridModel logic

		private void MakeInnerGridModel()
		{
			if (cellPrefab == null)
			{
				return;
			}

			// Unlike Init, this creates no cells.
			InitGrid();
			InitGridModelMap();
			InitUserGrid();
		}

		/// <inheritdoc />
		public void __UpdatePresentation(bool forceUpdate)
		{
			if (cellPrefab == null)
			{
				return;
			}

			if (forceUpdate || updateType == UpdateType.InEditorOnceOnUpdatePresentationPress)
			{
				cellPoolingQueue = new Queue<TileCell>();
				activeCells = new LookupTable<TPoint, TileCell>();
				InitGrid();
				InitGridModelMap();
				SetupGrid();
				InitUserGrid();
			}
		}

		private void InitUserGrid()
		{
			var userGrid = GetComponent<HexarioGridBehaviour<TPoint>>();

			if (userGrid != null)
			{
				userGrid.InitGrid();
			}
		}
		#endregion

		#region CreateCell

		#region CreateCell

		private void CreateCell(TPoint point, bool applyTrailPoint = false)
		{
			var model = GridModel[point];

			CreateCell(point, model);

			if (applyTrailPoint)
			{
				// The trail is applied only where the cell has no model or an enemy-trail model.
				if (model == null || model.type == TileType.EnemyTrail)
				{
					ApplyTrailPoint(point);
				}
			}
		}

		private void CreateCell(TPoint point, TileModel model)
		{
			TileCell tile = null;

			// Deactivated tiles are reused before any new instance is made.
			if (cellPoolingQueue.Count == 0)
			{
				tile = cellPrefab.Instantiate();
			}
			else
			{
				tile = cellPoolingQueue.Dequeue();
			}

			tile.transform.parent = transform;
			tile.transform.localScale = Vector3.one;
			tile.transform.localPosition = map[point];
			tile.ApplyModel(model);
			tile.name = point.ToString();
			var spliceCount = point.SpliceCount;
			var spliceIndex = point.SpliceIndex;
			// The tile is rotated by its splice share of a full turn, counter to the index. For
			// example, SpliceCount 2 and SpliceIndex 1 give -180 degrees.
			var angle = -360f / spliceCount * spliceIndex;
			tile.SetAngle(angle);

			tile.gameObject.SetActive(true);

			activeCells.AddKeyValuePair(point, tile);
		}
		#endregion

		/// <inheritdoc />
		public TileCell GetActiveCell(TPoint point)
		{
			return activeCells.Lookup(point);
		}

		/// <summary>
		/// Cells that have left the view are deactivated and pooled. The method returns the visible
		/// points that have no cell yet, and the caller must create those cells.
		/// </summary>
		private HashSet<TPoint> UpdateViewportPoints(IEnumerable<TPoint> viewportPoints)
		{
			var newPoints = new HashSet<TPoint>(viewportPoints);
			var oldPoints = new HashSet<TPoint>(activeCells.ReservedKeys);
			oldPoints.ExceptWith(newPoints);

			foreach (var point in oldPoints)
			{
				var cell = GetActiveCell(point);

				if (cell == null)
				{
					continue;
				}

				cell.gameObject.SetActive(false);
				cellPoolingQueue.Enqueue(cell);
				activeCells.RemoveKey(point);
			}

			// Create only the cells that don't exist yet:
			newPoints.ExceptWith(activeCells.ReservedKeys);

			return newPoints;
		}

		private HashSet<TPoint> UpdateViewportPoints(Camera camera, Vector2 viewportBuffer)
		{
			return UpdateViewportPoints(GetViewportPoints(camera, viewportBuffer));
		}

		private HashSet<TPoint> UpdateViewportPoints()
		{
			return UpdateViewportPoints(GetMainCameraViewportPoints());
		}
		
		/// <inheritdoc />
		public void RefreshGrid()
		{
			var newPoints = UpdateViewportPoints();
			
			foreach (var point in newPoints)
			{
				CreateCell(point, true);
			}
		}

		/// <inheritdoc />
		public void RefreshGrid(Camera camera, Vector2  viewportBuffer, HashSet<TPoint> renderPoints)
		{
			// Off-screen cells are pooled first, so the model updates below touch only cells that
			// are still visible. Newly visible points are not in activeCells yet and get their
			// model through CreateCell.
			var newPoints = UpdateViewportPoints(camera, viewportBuffer);

			var pointsOutsideRender = new HashSet<TPoint>(activeCells.ReservedKeys);
			pointsOutsideRender.ExceptWith(renderPoints);

			foreach (var point in pointsOutsideRender)
			{
				// Cells outside renderPoints are still shown, but without a model.
				activeCells.Lookup(point).ApplyModel(null);
			}

			var pointsInsideRender = new HashSet<TPoint>(activeCells.ReservedKeys);
			pointsInsideRender.IntersectWith(renderPoints);

			foreach (var point in pointsInsideRender)
			{
				activeCells.Lookup(point).ApplyClearModel(GridModel[point]);
			}
			
			foreach (var point in newPoints)
			{
				if (renderPoints.Contains(point))
				{
					CreateCell(point, false);
				}
				else
				{
					CreateCell(point, (TileModel) null);
				}
			}
		}

		private void SetupGrid()
		{
			if (cellPrefab == null)
			{
				WarnNoCellPrefab();
				return;
			}

			// Destroys every child of this transform, not only the tiles.
			DestroyChildren();

			// Initial cells are created without applying trail points.
			foreach (var point in GetMainCameraViewportPoints())
			{
				CreateCell(point);
			}
		}

		private void WarnNoCellPrefab()
		{
			Debug.LogWarning("No cell prefab set");
		}
		#endregion

		#region Scripting Helpers

		private void DestroyChildren()
		{
			transform.DestroyChildren();
		}

		/// <summary>
		/// The alignment lambdas read the gridModel field when invoked, so InitGrid must run first.
		/// Scaling is applied after alignment.
		/// </summary>
		private void InitGridModelMap()
		{
			Func<WindowedMap<TPoint>, IMap<TPoint>> windowedMapFunc ;
			var createdMap = CreateWindowedMap();

			switch (alignment)
			{
				case MapAlignment.TopLeft:
					windowedMapFunc = windowedMap => windowedMap.AlignTopLeft(gridModel);
					break;
				case MapAlignment.TopCenter:
					windowedMapFunc = windowedMap => windowedMap.AlignTopCenter(gridModel);
					break;
				case MapAlignment.TopRight:
					windowedMapFunc = windowedMap => windowedMap.AlignTopRight(gridModel);
					break;

				case MapAlignment.MiddleLeft:
					windowedMapFunc = windowedMap => windowedMap.AlignMiddleLeft(gridModel);
					break;
				case MapAlignment.MiddleCenter:
					windowedMapFunc = windowedMap => windowedMap.AlignMiddleCenter(gridModel);
					break;
				case MapAlignment.MiddleRight:
					windowedMapFunc = windowedMap => windowedMap.AlignMiddleRight(gridModel);
					break;

				case MapAlignment.BottomLeft:
					windowedMapFunc = windowedMap => windowedMap.AlignBottomLeft(gridModel);
					break;
				case MapAlignment.BottomCenter:
					windowedMapFunc = windowedMap => windowedMap.AlignBottomCenter(gridModel);
					break;
				case MapAlignment.BottomRight:
					windowedMapFunc = windowedMap => windowedMap.AlignBottomRight(gridModel);
					break;
				case MapAlignment.None:
					windowedMapFunc = windowedMap => windowedMap;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// The `map` local shadows the field, so `this.map` is needed below.
			var map = windowedMapFunc(createdMap).Scale(cellSpacingFactor);

			switch (plane)
			{
				case MapPlane.XY:
					this.map = map.To3DXY();
					break;
				case MapPlane.XZ:
					this.map = map.To3DXZ();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		protected IGrid<TileCell, TPoint> GetCustomGrid()
		{
			var customGridBuilder = GetComponent<CustomGridBuilder>();

			if (customGridBuilder == null)
			{
				Debug.LogError(
					"You must attach a MonoBehaviour that "
					+ "inherits from <color=blue><b>CustomGridBuilder</b></color> to use a custom shape.", this);

				// A missing CustomGridBuilder yields null, and the error is logged instead of
				// thrown.
				return null;
			}

			var grid = customGridBuilder.MakeGrid<TileCell, TPoint>();

			if (grid == null)
			{
				Debug.LogError(
					"The custom grid builder "
					+ "returned null instead of a grid. Make sure it supports grids that take points f the correct type.",
					this);
			}

			return grid;
		}

		private void ResetColors()
		{
			colors = Utils.DefaultColors;
		}
		#endregion

		#region Abstract & Virtual Methods
		protected abstract IEnumerable<TPoint> GetMainCameraViewportPoints();
		protected abstract IEnumerable<TPoint> GetViewportPoints(Camera camera, Vector2 viewportBuffer);
		protected abstract void ApplyTrailPoint(TPoint point);	
		#endregion

		#endregion
	}
}
