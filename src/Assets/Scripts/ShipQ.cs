/*
 * Maps one ship square to a board cell and then tests or writes that cell. Each method converts
 * the square's world position into pivot's local space and shifts negative values down by one, so
 * local (2.7, -0.3) becomes cell (2, -1). CheckCell sets the ship's border flag when the cell
 * leaves the grid allowed by g.mode, and its busy flag when the cell or any neighbour is taken in
 * p.ownBoard[player]. CheckCellMode1 tests only the 10x10 grid and a 3x3 window. Record and Clear
 * write a value or 0.
 */
using UnityEngine;

public class ShipQ : MonoBehaviour
{
	public int		x;
	public int		y;

	public bool		busy;
	public bool		border;

	public Ship		ship;
	private Transform	pivot;

	private int		player;
	
	void Start()
	{
		// ship.shipHandle must already be set when this runs.
		player = ship.shipHandle.pl.player;
		pivot = ship.shipHandle.pl.pivot1;
	}
	
	void Update()
	{
	}

	private bool CheckBusy(int x_, int y_)
	{
		// Neighbours off the grid count as free, so ships may touch the edge.
		if(x_<0 || y_<0 || x_>9 || y_>9)
		{
			busy = false;
			return false;
		}
		if(p.ownBoard[player][x_+10*y_] != 0)
		{
			busy = true;
			return true;
		}
		return false;
	}

	public void CheckCell()
	{
		Vector3 v = pivot.InverseTransformPoint(transform.position);
		if(v.x >= 0.0f)
		{
			x = (int)v.x;
		}
		else
		{
			// (int) truncates toward zero. Subtracting 1 makes -0.3 map to -1 instead of 0, so
			// squares just left of the grid are caught as off-board.
			x = (int)v.x-1;
		}
		
		if(v.y >= 0.0f)
		{
			y = (int)v.y;
		}
		else
		{
			y = (int)v.y-1;
		}
		busy = false;
		
		// g.mode 0 allows the full 10x10 grid; mode 1 allows only x and y from 0 to 2.
		if(g.mode == 0)
		{
			if(x<0 || y<0 || x>9 || y>9)
			{
				ship.border = true;
				return;
			}
		}
		else if(g.mode == 1)
		{
			if(x<0 || y<0 || x>2 || y>2)
			{
				ship.border = true;
				return;
			}
		}
		
		// Only a taken cell of its own sets this square's busy; a taken neighbour marks only the
		// ship busy.
		if(p.ownBoard[player][x+10*y] != 0)
		{
			busy = ship.busy = true;
			return;
		}
		
		// An occupied cell among the eight around this one blocks placement, so ships cannot
		// touch.
		if(CheckBusy(x+1, y))
		{
			ship.busy = true;
			return;
		}
		if(CheckBusy(x+1, y+1))
		{
			ship.busy = true;
			return;
		}
		if(CheckBusy(x, y+1))
		{
			ship.busy = true;
			return;
		}
		
		if(CheckBusy(x, y+1))
		{
			ship.busy = true;
			return;
		}
		if(CheckBusy(x-1, y+1))
		{
			ship.busy = true;
			return;
		}
		if(CheckBusy(x-1, y))
		{
			ship.busy = true;
			return;
		}
		if(CheckBusy(x-1, y-1))
		{
			ship.busy = true;
			return;
		}
		if(CheckBusy(x, y-1))
		{
			ship.busy = true;
			return;
		}
		if(CheckBusy(x+1, y-1))
		{
			ship.busy = true;
			return;
		}
	}

	public void CheckCellMode1()
	{
		Vector3 v = pivot.InverseTransformPoint(transform.position);
		if(v.x >= 0.0f)
		{
			x = (int)v.x;
		}
		else
		{
			x = (int)v.x-1;
		}
		
		if(v.y >= 0.0f)
		{
			y = (int)v.y;
		}
		else
		{
			y = (int)v.y-1;
		}
		busy = false;
		
		if(x<0 || y<0 || x>9 || y>9)
		{
			ship.border = true;
			return;
		}

		// Example: with p.xOTO 5 and p.yOTO 5, x and y may each be 4 to 6.
		if(x<p.xOTO-1 || y<p.yOTO-1 || x>p.xOTO+1 || y>p.yOTO+1)
		{
			ship.border = true;
			return;
		}
	}

	public void Record(int ind_)
	{
		Vector3 v = pivot.InverseTransformPoint(transform.position);
		if(v.x >= 0.0f)
		{
			x = (int)v.x;
		}
		else
		{
			x = (int)v.x-1;
		}
		
		if(v.y >= 0.0f)
		{
			y = (int)v.y;
		}
		else
		{
			y = (int)v.y-1;
		}
		// The index is not range-checked here, so x and y must already lie within 0 to 9.
		p.ownBoard[player][x + 10 * y] = ind_;
	}

	public void Clear()
	{
		Vector3 v = pivot.InverseTransformPoint(transform.position);
		if(v.x >= 0.0f)
		{
			x = (int)v.x;
		}
		else
		{
			x = (int)v.x-1;
		}
		
		if(v.y >= 0.0f)
		{
			y = (int)v.y;
		}
		else
		{
			y = (int)v.y-1;
		}
		p.ownBoard[player][x + 10 * y] = 0;
	}
}
