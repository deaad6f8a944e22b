/// <summary>
/// A path that a walker follows, point by point from the start to the end.
/// </summary>
public class PathEntity
{
	public PathPoint[] points;

	private int currentIndex;

	public PathEntity(PathPoint[] _points)
	{
		this.points = _points;
	}

	public bool isFinished()
	{
		return this.currentIndex >= this.points.Length;
	}

	public PathPoint getCurrentPoint()
	{
		return this.isFinished() ? null : this.points[this.currentIndex];
	}

	public void incrementPathIndex()
	{
		this.currentIndex++;
	}
}
