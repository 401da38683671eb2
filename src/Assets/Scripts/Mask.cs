using UnityEngine;

public class Mask : MonoBehaviour {
	public int index;
	public PlayerMy pl;
	public Transform[] debTrans=new Transform[4];
	public static Transform[] trans=new Transform[4];

	void Awake () {
		trans[pl.player*2+index]=transform;
	}

	// Use this for initialization
	void Start () {
		debTrans[0]=trans[0];
		debTrans[1]=trans[1];
		debTrans[2]=trans[2];
		debTrans[3]=trans[3];
	}

	// Update is called once per frame
	void Update () {
	}
}
