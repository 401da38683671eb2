/*
 * Holds an inspector-set integer and an array of ShipHandle references.
 */
using UnityEngine;

public class PlayerOTO : MonoBehaviour {
	public	int			debI;
	public	ShipHandle[]		sShipHandle;
}
