/*
 * Exposes the grid held by a HexarioTileGridBuilder on the same GameObject. MousePosition, Map and
 * GridModel are all read through the cached builder, and InitGrid is an empty virtual hook for
 * subclasses.
 */
using Gamelogic.Extensions;
using Gamelogic.Extensions.Internal;
using UnityEngine;

namespace Gamelogic.Grids.Hexario
{
	[Version(1, 0, 0)]
	public class HexarioGridBehaviour<TPoint> : GLMonoBehaviour
		where TPoint : IGridPoint<TPoint> {

		public TPoint MousePosition {
			get { return GridBuilder.MousePosition; }
		}

		HexarioTileGridBuilder<TPoint> gridBuilder;

		public HexarioTileGridBuilder<TPoint> GridBuilder {
			get {
				// The builder is looked up only on first access; if the component is missing, the
				// field stays null and the lookup repeats on each access.
				if (gridBuilder == null) {
					gridBuilder = GetComponent<HexarioTileGridBuilder<TPoint>>();
				}

				return gridBuilder;
			}
		}

		public IMap3D<TPoint> Map {
			get { return GridBuilder.Map; }
		}

		public IGrid<TileModel, TPoint> GridModel {
			get { return GridBuilder.GridModel; }
		}

		public virtual void InitGrid() { }
	}
	
} // namespace
