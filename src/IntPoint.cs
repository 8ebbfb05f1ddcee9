/// <summary>
/// A plain, mutable pair of integer x and y grid coordinates.
/// </summary>
public class IntPoint {
	public int x;
	public int y;
	public IntPoint(int x , int y ){
		this.x = x;
		this.y = y;
	}
}
