/*
 * Lets the player drag a handle to place a ship on a grid. Start spawns the ship prefab picked by
 * type from pl, parents it under pl.mask1 and links it back through Init. While dragging, the
 * handle follows the pointer and the ship's tShip snaps to the centre of the grid cell under
 * tTarget, measured in tPivot's local space. On drop, ship.state decides whether the handle
 * returns to pos0 or shifts so tTarget lines up with the ship.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShipHandle : MonoBehaviour, IDragHandler
{
	public bool			debB;
	public int			debI;

	public int			type;
	public int			ShipIndex;
	public PlayerMy		pl;

	public Transform	tTarget;
	private Transform	tPivot;

	private Vector3		t1, t2, t3;

	public Vector3		pos0;
	public Ship			ship;

	void Start()
	{
		tTarget.position = new Vector3(tTarget.position.x + p.SightOffset.x, transform.position.y + p.SightOffset.y, tTarget.position.z);
		pos0 = transform.position;
		tPivot = pl.pivot1;
		// type counts from 1, so type 1 picks pl.oShip[0].
		GameObject o = Instantiate(pl.oShip[type-1]) as GameObject;
		o.transform.SetParent(pl.mask1, false);
		o.transform.position = transform.position;
		ship = o.GetComponent<Ship>();
		ship.Init(this);
	}

	void Update()
	{
	}

	public void TakeShip()
	{
		// Ship.sel is static and shared by all handles; DropShip clears it when the ship goes back
		// to its start.
		Ship.sel = ship;
		if(ship.state == 21)
		{
			ship.state = 10;
		}
	}

	public void MoveShip()
	{
	}

	public void DropShip()
	{
		debB = false;
		t1 = tPivot.InverseTransformPoint(tTarget.position);
		// Snaps to a cell centre: 2.3 becomes 2.5, and -0.3 becomes (int)(-1.3) + 0.5 = -0.5.
		if(t1.x >= 0.0f)
		{
			t2.x = (int)t1.x + 0.5f;
		}
		else
		{
			t2.x = (int)(t1.x - 1.0f) + 0.5f;
		}
		
		if(t1.y >= 0.0f)
		{
			t2.y = (int)t1.y + 0.5f;
		}
		else
		{
			t2.y = (int)(t1.y - 1.0f) + 0.5f;
		}
		
		t2.z = t1.z;
		t3 = tPivot.TransformPoint(t2);

		if(ship.state == 1)
		{
			transform.position = pos0;
			ship.transform.position = tTarget.position;
			ship.tShip.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			ship.state = 0;
			Ship.sel = null;
		}

		if(ship.state == 11)
		{
			// A snapped x above 11, such as 11.5, sends the handle and ship back to their start
			// positions.
			if(t2.x > 11.0f)
			{
				transform.position = pos0;
				ship.transform.position = tTarget.position;
				ship.tShip.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				ship.state = 0;
				Ship.sel = null;
			}
			else
			{
				ship.state = 20;
				// Moving the handle by the ship-to-target offset leaves tTarget over the placed
				// ship.
				Vector3 v = ship.transform.position - tTarget.position;
				ship.tShip.position = ship.transform.position;
				transform.position += v;
			}
		}

		if(ship.state == 60)
		{
			Vector3 v = ship.transform.position - tTarget.position;
			ship.tShip.position = ship.transform.position;
			transform.position += v;
			ship.FinishMoveForMode1();
			gameObject.SetActive(false);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		debB = true;
		// Projects the pointer onto the plane 100 units in front of the camera.
		transform.position = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100.0f));
		t1 = tPivot.InverseTransformPoint(tTarget.position);
		if(t1.x >= 0.0f)
		{
			t2.x = (int)t1.x + 0.5f;
		}
		else
		{
			t2.x = (int)(t1.x - 1.0f) + 0.5f;
		}

		if(t1.y >= 0.0f)
		{
			t2.y = (int)t1.y + 0.5f;
		}
		else
		{
			t2.y = (int)(t1.y - 1.0f) + 0.5f;
		}

		t2.z = t1.z;
		t3 = tPivot.TransformPoint(t2);
		ship.tShip.position = t3;
		debI++;
	}

	public void Reactivate()
	{
		Vector3 v = ship.transform.position - tTarget.position;
		transform.position += v;
	}

	public void ActivateForMoveInMode1()
	{
		gameObject.SetActive(true);
		Vector3 v = ship.transform.position - tTarget.position;
		transform.position += v;
		p.xOTO = ship.sq[0].x;
		p.yOTO = ship.sq[0].y;
		ship.StartMoveForMode1();
	}

	/// <summary>
	/// Returns true only when ship.state is 50.
	/// </summary>
	public bool FinishMoveForMode1()
	{
		if(ship.state == 50)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
