using UnityEngine;
using UnityEngine.UI;

public class Missile : MonoBehaviour {
	public int state;//	1 на пути//	2 пришла//	0 остановлена
	public float v;
	public float dt;
	public float t,t0,tdt,dist;
	public Vector3 p0,p1;
	public Vector3 up;
	public GameObject oiMissile;
	public GameObject oMissile;
	public GameObject oPath;//--Инстанц
	public GameObject oPathPivot;//--Pivot
	public Text tUp;
	public Text tDown;
	//------------
	// Use this for initialization
	void Start () {
		v=1.3f;//--скорость Ракеты
		dt=0.3f;//--интервал между путевыми признаками
	}
	//------------
	// Update is called once per frame
	void Update () {
		// State 1 is the flight. Arrival sets 2 for one frame, then states 3 to 7 blink oiMissile
		// p.SightWinkT apart, hide oMissile, delete the trail and end at 0.
		switch(state){
		// Travel time is dist/v, so a 5-unit flight at v=1.3 takes about 3.85 s.
		case 1: float ds=(Time.time-t0)*v;//time after start
			float d=ds/dist;//in %
			// Lerp clamps d to 1, so the missile stops at p1 while perc can pass 100 on the last
			// frame.
			oMissile.transform.localPosition=Vector3.Lerp(p0,p1,d);
			float perc=d*100f;
			tUp.text=perc.ToString("00.000");
			tDown.text=(100f-perc).ToString("00.000");
			// At most one trail marker per frame, every dt seconds.
			if(Time.time>=tdt){
				//--Инстанц пути Объекта
				GameObject ob=Instantiate(oPath) as GameObject;
				ob.transform.position=oPath.transform.position;
				ob.transform.SetParent(oPathPivot.transform);
				ob.transform.up=up;
				ob.transform.localScale=Vector3.one;
				tdt=Time.time+dt;//--обновить время следующего
				Sound.s.sMissileTreck.Play();
			}

			if(d>=1){//-- пришла
				t=Time.time+p.SightWinkT;
				state=2;
			}	break;
		case 2: state=3; break;
		case 3:oiMissile.SetActive(false);	t=Time.time+p.SightWinkT;	state=4;	break;//	пришла Ракета
		case 4:if(t< Time.time){	oiMissile.SetActive(true);	t=Time.time+p.SightWinkT;	state=5;}	break;//	пришла Ракета
		case 5:if(t<Time.time){	oiMissile.SetActive(false);	t=Time.time+p.SightWinkT;	state=6;}	break;//	пришла Ракета
		case 6:if(t<Time.time){	oiMissile.SetActive(true);	t=Time.time+p.SightWinkT;	state=7;}	break;
		case 7:if(t<Time.time){	oMissile.SetActive(false);	t=Time.time+p.SightWinkT;
					Object.Destroy(oPathPivot);
					state=0;}	break;
		}
	}//------------
//--Полеты	получение запроса
	public void Launch(int x0_,int y0_,int x1_,int y1_){//---время отправлено ракеты
		// Adding 0.5 puts both ends at the centres of unit cells.
		p0=new Vector3(x0_+0.5f,y0_+0.5f,0);
		p1=new Vector3(x1_+0.5f,y1_+0.5f,0);
		//--Объект ракета Сделать Видимым
		oMissile.SetActive(true);
		oMissile.transform.localPosition=p0;
		//--Ракета	Вектор Направления ракеты
		up=p1-p0;//--Вектор Направления ракеты
		oiMissile.transform.up=up;//--ракета поворот
		//--
		t0=Time.time;
		tdt=Time.time+dt;//--время до следующего пути
		dist=new Vector2(x1_-x0_,y1_-y0_).magnitude;//--путь дистанция - длина
		//--
		oPathPivot=new GameObject("Pivot");
		oPathPivot.transform.SetParent(transform);
		oPathPivot.transform.localPosition=new Vector3(0,0,0);
		oPathPivot.transform.localScale=new Vector3(1,1,1);
		state=1;
	}//------------
	/// <summary>
	/// True only between the arrival frame and the next Update.
	/// </summary>
	public bool IsMissileCame(){return state==2;}//	пришла Ракета
	public bool IsMissileFinish(){return state==0;}
	public void Wink(){ state=3; }
}
