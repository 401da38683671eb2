/*
 * Relays turn commands between two sides through mailbox arrays: InCom/InPar hold what each side
 * sent, and OutCom/OutPar hold what it should receive. Update first waits until both sides send
 * "ready=", then picks a random starting side. States 20/21 listen to side 0 and forward to side
 * 1; states 30/31 do the reverse. "timer=" passes through 30 or 20 to send fresh go/attack
 * commands. "hit=", "damage=" and "kill=" are forwarded with their parameter and switch listening
 * straight to the other side. Ten kills end the game.
 */
using UnityEngine;

public class Server : MonoBehaviour
{
	/// <summary>
	/// Must hold at least four elements, because state 10 increments indices 0 to 3.
	/// </summary>
	public int[]	debI;
	public string	debS;
	public int		state;
	public int		turn;

	/// <summary>
	/// Index 0 and index 1 are the two sides in each of these arrays.
	/// </summary>
	public			bool[]		ready = new bool[2];
	public			string[]	InCom = new string[2];
	public			string[]	OutCom = new string[2];
	public			int[]		InPar = new int[2];
	public			int[]		OutPar = new int[2];

	/// <summary>
	/// Counts "kill=" messages from each side; a count of 10 ends the game.
	/// </summary>
	public			int[]		kills = new int[2];

	void Start()
	{
		// Clears all four 100-cell boards, indexed as x + 10*y.
		for(int a=0; a<100; a++)
		{
			p.ownBoard[0][a] = 0;
			p.ownBoard[1][a] = 0;
			p.enemyBoard[0][a] = 0;
			p.enemyBoard[1][a] = 0;
		}
		kills[0] = 0;
		kills[1] = 0;
	}
	
	void Update()
	{
		debS = InCom[0];
		switch (state)
		{
		case 0:
			ready[0] = false;
			ready[1] = false;
			state = 10;
			break;

		case 10:
			debI[0]++;
			// An empty slot means nothing was sent. "ready=" is consumed; any other text diverts
			// to state 100, or 101 for side 1.
			if(InCom[0] == string.Empty)
			{
				debI[1]++;
			}
			else
			{
				debI[2]++;
				if(InCom[0] == "ready=")
				{
					debI[3]++;
					ready[0] = true;
					InCom[0] = string.Empty;
				}
				else
				{
					state = 100;
				}
			}
			
			if(InCom[1] == string.Empty)
			{
				
			}
			else if(InCom[1] == "ready=")
			{
				ready[1] = true;
				InCom[1] = string.Empty;
			}
			else
			{
				state = 101;
			}
			
			if(ready[0] && ready[1])
			{
				turn = Random.Range(0, 2);
				// A turn of 0 gives state 20, so side 0 starts; a turn of 1 gives state 30.
				state = 20 + 10*turn;
			}
			break;

		case 20:
			OutCom[0] = "go=";
			OutCom[1] = "attack=";
			state = 21;
			break;

		case 21:
			switch(InCom[0])
			{
			case "timer=":
				InCom[0] = string.Empty;
				state = 30;
				break;

			case "attack=":
				InCom[0] = string.Empty;
				OutCom[1] = "attack=";
				break;
			
			case "hit=":
				InCom[0] = string.Empty;
				OutCom[1] = "hit=";
				OutPar[1] = InPar[0];
				state = 31;
				break;
			
			case "damage=":
				InCom[0] = string.Empty;
				OutCom[1] = "damage=";
				OutPar[1] = InPar[0];
				state = 31;
				break;

			case "kill=":
				InCom[0] = string.Empty;
				OutCom[1] = "kill=";
				OutPar[1] = InPar[0];
				kills[0]++;
				// The tenth kill from side 0 leads to state 90, which sends "win=" to side 1 and
				// "lose=" to side 0.
				if(kills[0] >= 10)
				{
					state = 90;
				}
				else
				{
					state = 31;
				}
				break;
				
			// No message yet, so the server keeps waiting in this state.
			case "":
				break;
				
			default:
				state = 100;
				break;
			}
			break;

		case 30:
			OutCom[1] = "go=";
			OutCom[0] = "attack=";
			state = 31;
			break;

		case 31:
			switch(InCom[1])
			{
			case "timer=":
				InCom[1] = string.Empty;
				state = 20;
				break;
				
			case "attack=":
				InCom[1] = string.Empty;
				OutCom[0] = "attack=";
				break;
				
			case "hit=":
				InCom[1] = string.Empty;
				OutCom[0] = "hit=";
				OutPar[0] = InPar[1];
				state = 21;
				break;

			case "damage=":
				InCom[1] = string.Empty;
				OutCom[0] = "damage=";
				OutPar[0] = InPar[1];
				state = 21;
				break;

			case "kill=":
				InCom[1] = string.Empty;
				OutCom[0] = "kill=";
				OutPar[0] = InPar[1];
				kills[1]++;
				if(kills[1] >= 10)
				{
					state = 80;
				}
				else
				{
					state = 21;
				}
				break;
			
			case "":
				break;
				
			default:
				state = 101;
				break;
			}
			break;

		case 40:
			break;

		case 80:
			OutCom[0] = "win=";
			OutCom[1] = "lose=";
			state = 200;
			break;

		case 90:
			OutCom[1] = "win=";
			OutCom[0] = "lose=";
			state = 200;
			break;

		}

	}
	
	public void CheckBox()
	{
	}
}
