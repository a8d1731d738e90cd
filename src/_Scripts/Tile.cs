/// <summary>
/// Plain data holder for a single tile's TileType.
/// </summary>
public class Tile {

	public TileType type;

	public Tile () {

	}
}
