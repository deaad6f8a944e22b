/// <summary>
/// The open points of a path search, as a binary heap: the point with the smallest
/// distanceToTarget comes out first.
/// </summary>
public class Path
{
	/// <summary>
	/// Keeps the heap from slot 0, with a slot's children at 2i+1 and 2i+2. Through place, each
	/// point's index field stays equal to its slot, so changeDistance finds a point without
	/// searching, and a point outside the heap has index -1. The array starts at 1024 slots and
	/// doubles when full.
	/// </summary>
	private PathPoint[] points = new PathPoint[1024];

	private int count;

	public void clearPath()
	{
		// Marks every point that was queued as unassigned before the heap is emptied.
		for (int i = 0; i < this.count; i++)
		{
			this.points[i].index = -1;
		}
		this.count = 0;
	}

	public bool isPathEmpty()
	{
		return this.count == 0;
	}

	public void addPoint(PathPoint _point)
	{
		if (this.count == this.points.Length)
		{
			System.Array.Resize(ref this.points, this.count * 2);
		}
		this.points[this.count] = _point;
		_point.index = this.count++;
		this.sortBack(_point.index);
	}

	public PathPoint dequeue()
	{
		PathPoint first = this.points[0];
		// Callers must check isPathEmpty first, because with count 0 this index becomes -1.
		this.points[0] = this.points[--this.count];
		this.points[0].index = 0;
		this.points[this.count] = null;
		if (this.count > 0)
		{
			this.sortForward(0);
		}
		first.index = -1;
		return first;
	}

	public void changeDistance(PathPoint _point, float _distance)
	{
		float old = _point.distanceToTarget;
		_point.distanceToTarget = _distance;
		if (_distance < old)
		{
			this.sortBack(_point.index);
		}
		else
		{
			this.sortForward(_point.index);
		}
	}

	private void sortBack(int _i)
	{
		PathPoint point = this.points[_i];
		// Moves parents down while they are farther; slot 5's parent is (5-1)/2 = 2.
		while (_i > 0 && this.points[(_i - 1) / 2].distanceToTarget > point.distanceToTarget)
		{
			this.place(this.points[(_i - 1) / 2], _i);
			_i = (_i - 1) / 2;
		}
		this.place(point, _i);
	}

	private void sortForward(int _i)
	{
		PathPoint point = this.points[_i];
		while (true)
		{
			int child = _i * 2 + 1;
			if (child >= this.count)
			{
				break;
			}
			// Slot 1's children are 3 and 4; the nearer one moves up if it beats the point.
			if (child + 1 < this.count && this.points[child + 1].distanceToTarget < this.points[child].distanceToTarget)
			{
				child++;
			}
			if (this.points[child].distanceToTarget >= point.distanceToTarget)
			{
				break;
			}
			this.place(this.points[child], _i);
			_i = child;
		}
		this.place(point, _i);
	}

	private void place(PathPoint _point, int _i)
	{
		this.points[_i] = _point;
		_point.index = _i;
	}
}
