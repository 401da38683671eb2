/*
 * Handles one ship on a placement grid, with Update as a state machine that follows the handle,
 * recolors the ship and commits it. Each check clears busy and border, then lets the first type
 * ShipQ squares set them. The ship is drawn in cr while it overlaps, touches another ship or
 * leaves the grid, and in cg otherwise. Setup, a lost selection or a five-second timeout commits a
 * free position into the board, while a blocked one returns to shipHandle.pos0. Click reopens a
 * committed ship. States 60 and 50 serve a separate move flow that uses CheckPositionMode1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Ship : MonoBehaviour
{
	public float	debI;
	public int		state;

	private		int			type;
	public		int			ShipIndex;
	public		int			hit;
	public		Color		cg;
	public		Color		cr;

	public		bool		busy;
	private		bool		busyPrev;
	public		bool		border;
	private		bool		borderPrev;

	private		CanvasRenderer	r;

	public		Transform		tShip;
	public		ShipHandle		shipHandle;

	/// <summary>
	/// Sized to 4 here; only the first type entries are used.
	/// </summary>
	public		ShipQ[] 		sq = new ShipQ[4];

	/// <summary>
	/// Shared by every Ship: the one currently being placed. States 1 and 21 react when another
	/// ship takes it.
	/// </summary>
	public static Ship	sel;
	private float		t;

	void Start()
	{
		r = GetComponent<CanvasRenderer>();
		r.SetColor(cr);

		state = 0;
	}

	void Update()
	{
		switch (state)
		{
		case 0:
			if(sel == this)
			{
				state = 1;
			}
			break;

		case 1:
			// Moves to tShip's position, then zeroes tShip's local offset.
			transform.position = tShip.position;
			tShip.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			CheckPosition();
			if(!border)
			{
				state = 11;
				if(!busy)
				{
					r.SetColor(cg);
				}
			}
			if(sel != this)
			{
				state = 0;
			}
			break;

		case 10:
			state = 11;
			animation.Stop();
			GetComponent<CanvasGroup>().alpha = 1.0f;
			break;

		case 11:
			CheckPosition();
			if(!border)
			{
				transform.position = tShip.position;
				tShip.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			}

			// Colors change only when a flag flips. Red is used while either flag is set; green
			// returns only when both are clear.
			if (busy != busyPrev)
			{
				if(busy)
				{
					r.SetColor(cr);
				}
				else if(!border)
				{
					r.SetColor(cg);
				}
				busyPrev = busy;
			}

			if (border != borderPrev)
			{
				if(border)
				{
					r.SetColor(cr);
				}
				else if(!busy)
				{
					r.SetColor(cg);
				}
				borderPrev = border;
			}
			break;

		// Entered from Click. Starts the animation and allows five seconds before the placement is
		// resolved automatically.
		case 20:
			animation.Play();
			t = Time.time + 5.0f;

			state = 21;
			break;

		case 21:
			CheckPosition();
			
			if (busy != busyPrev)
			{
				if(busy)
				{
					r.SetColor(cr);
				}
				else if(!border)
				{
					r.SetColor(cg);
				}
				busyPrev = busy;
			}
			
			if (border != borderPrev)
			{
				if(border)
				{
					r.SetColor(cr);
				}
				else if(!busy)
				{
					r.SetColor(cg);
				}
				borderPrev = border;
			}

			// Losing the selection and the timeout both resolve placement: a blocked spot goes to
			// 40 to reset, a free one to 30 to commit. The timeout also clears sel.
			if(sel != this)
			{
				if(busy || border)
				{
					state = 40;
				}
				else
				{
					state = 30;
				}
			}
			else
			{
				if(t < Time.time)
				{
					sel = null;
					if(busy || border)
					{
						state = 40;
					}
					else
					{
						state = 30;
					}
				}
			}
			break;

		case 30:
			animation.Stop();
			GetComponent<Image>().enabled = false;
			GetComponent<CanvasGroup>().alpha = 1.0f;
			shipHandle.gameObject.SetActive(false);
			for(int a=0; a<type; a++)
			{
				// Each cell stores ShipIndex*10 + a + 1; for example, ShipIndex 3, square 0 writes
				// 31. The +1 keeps the value nonzero, since ShipQ treats 0 as empty.
				sq[a].Record(ShipIndex*10 + a + 1);
			}
			state = 31;
			break;

		case 31:
			break;

		case 32:
			break;

		case 40:
			animation.Stop();
			r.SetColor(cr);
			GetComponent<CanvasGroup>().alpha = 1.0f;
			// Returns the ship and its handle to pos0 with no rotation, then waits in state 0 to
			// be selected again.
			transform.position = shipHandle.transform.position = shipHandle.pos0;
			transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			state = 0;
			break;

		case 50:
			break;

		case 60:
			CheckPositionMode1();
			if(!border)
			{
				transform.position = tShip.position;
				tShip.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			}

			if (border != borderPrev)
			{
				if(border)
				{
					r.SetColor(cr);
				}
				else if(!busy)
				{
					r.SetColor(cg);
				}
				borderPrev = border;
			}
			break;
		}
	}

	public void Rotate()
	{
		if(state == 21)
		{
			// Toggles between 0 and 90 degrees, only while the ship is being placed.
			if(transform.eulerAngles.z == 0.0f)
			{
				transform.eulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
			}
			else
			{
				transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// type stays 0 until this runs, so no squares are checked or recorded before it.
	/// </summary>
	public void Init(ShipHandle sh_)
	{
		shipHandle = sh_;
		type = sh_.type;
		ShipIndex = sh_.ShipIndex;
	}

	public void CheckPosition()
	{
		busy = false;
		border = false;
		for(int a=0; a<type; a++)
		{
			sq[a].CheckCell();
		}
	}

	public void CheckPositionMode1()
	{
		busy = false;
		border = false;
		for(int a=0; a<type; a++)
		{
			sq[a].CheckCellMode1();
		}
	}

	public void RecordPosition()
	{
		animation.Stop();
		GetComponent<Image>().enabled = false;
		GetComponent<CanvasGroup>().alpha = 1.0f;
		shipHandle.gameObject.SetActive(false);
		for(int a=0; a<type; a++)
		{
			sq[a].Record(ShipIndex*10 + a + 1);
		}
		state = 31;
	}

	public void ClearPosition()
	{
		for(int a=0; a<type; a++)
		{
			sq[a].Clear();
		}
	}

	/// <summary>
	/// Only a committed ship can be picked up. Its cells are cleared first, so its own squares do
	/// not count as busy.
	/// </summary>
	public void Click()
	{
		if(state == 31)
		{
			state = 20;
			shipHandle.gameObject.SetActive(true);
			ClearPosition();
			sel = this;
			GetComponent<Image>().enabled = true;
			r.SetColor(cg);
			shipHandle.Reactivate();
		}
	}
	
	/// <summary>
	/// The same check and commit as states 21 and 30, done at once; a blocked spot goes to 40.
	/// </summary>
	public void Setup()
	{
		if(state == 21)
		{
			busy = false;
			border = false;
			for(int a=0; a<type; a++)
			{
				sq[a].CheckCell();
			}
			if(busy || border)
			{
				state = 40;
			}
			else
			{
				animation.Stop();
				GetComponent<Image>().enabled = false;
				GetComponent<CanvasGroup>().alpha = 1.0f;
				shipHandle.gameObject.SetActive(false);
				for(int a=0; a<type; a++)
				{
					sq[a].Record(ShipIndex*10 + a + 1);
				}
				state = 31;
			}
		}
	}

	public void StartMoveForMode1()
	{
		GetComponent<Image>().enabled = true;
		r.SetColor(cg);
		animation.Play();
		state = 60;
	}

	/// <summary>
	/// Snaps to tShip only when inside bounds, then parks in state 50 without recording any cells.
	/// </summary>
	public void FinishMoveForMode1()
	{
		CheckPositionMode1();
		if(!border)
		{
			transform.position = tShip.position;
			tShip.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}
		animation.Stop();
		GetComponent<CanvasGroup>().alpha = 1.0f;
		GetComponent<Image>().enabled = false;
		state = 50;
	}
}
