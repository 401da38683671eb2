/*
 * Draws an aiming sight for one player over a grid and turns a press, drag and release into a hit
 * on a grid cell. All three pointer handlers act only while pl.HitOn is true. Each converts the
 * screen point to world space, moves it into tPivot's local space and snaps it to the centre of
 * the cell it falls in. Down and drag move the sight and slide two guide lines to the snapped
 * cell. Release sends the cell centre to pl.MakeHit if it lies inside a 10 by 10 area, then hides
 * the sight. Update separately runs a short blink of the guide lines started by Wink.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Sight : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler
{
    /// <summary>
    /// Polled once per frame in Update with p.SightWinkT and the frame time; each time it reports
    /// true, the blink moves one step.
    /// </summary>
    cTmr tm = new cTmr();
    public int debI;
    public bool debB;
    /// <summary>
    /// Wink sets 1 and Update moves through 1, 2, 3, 4 and back to 0, so the lines show, hide, show
    /// and hide: two blinks.
    /// </summary>
    public int state;           //0 - не свеикается прицел, 1..4 - мигает
    public float t;
    public PlayerMy pl;	// прицел принадлежит конкретному игроку
	public Transform tPivot;
    public GameObject oY;
    public GameObject oX;
    public GameObject oSight;
    /// <summary>
    /// t1 is the pointer in tPivot's local space, t2 is t1 snapped to a cell centre, and t3 is t2
    /// taken back to world space.
    /// </summary>
    public Vector3 t1;
    public Vector3 t2;
    public Vector3 t3;
    public Vector3 pos0;
    /// <summary>
    /// Captured in Start, so each guide line keeps its starting position on one axis and only
    /// slides along the other.
    /// </summary>
    public Vector3 posX;
    public Vector3 posY;
    void Start()
    {
        posX = oX.transform.position;
        posY = oY.transform.position;
    }
    void Update()
    {
        // Mirrors pl.HitOn so it can be watched in the inspector.
        debB = pl.HitOn;
        switch (state)
        {
            case 0:
                break;
            case 1:
                if (tm.end(p.SightWinkT, Time.deltaTime))
                {
                    state = 2;
                    oX.SetActive(true); oY.SetActive(true);
                }
                break;
            case 2:
                if (tm.end(p.SightWinkT, Time.deltaTime))
                {
                    state = 3;
                    oX.SetActive(false); oY.SetActive(false);
                }
                break;
            case 3:
                if (tm.end(p.SightWinkT, Time.deltaTime))
                {
                    state = 4;
                    oX.SetActive(true); oY.SetActive(true);
                }
                break;
            case 4:
                if (tm.end(p.SightWinkT, Time.deltaTime))
                {
                    state = 0;
                    oX.SetActive(false); oY.SetActive(false);
                }
                break;
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (pl.HitOn)
        {
            // A depth of 100 places the point 100 units in front of the main camera before
            // p.SightOffset is added; the sight itself is then flattened to z = 0.
            pos0 = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100.0f)) + p.SightOffset;
            t1 = tPivot.InverseTransformPoint(pos0);
            oSight.transform.position = new Vector3(pos0.x, pos0.y, 0.0f);
            //ЕСЛИ ПОПАЛ В СЕТКУ recalcHitPoint = fiHitIJ - 0.5
            if (t1.x >= 0.0f)
            {
                t2.x = (int)(t1.x) + 0.5f;
            }
            else
            {
                // A cast to int truncates toward zero, so negatives are first shifted down by one,
                // e.g. -0.3 gives (int)(-1.3) + 0.5 = -0.5.
                t2.x = (int)(t1.x - 1.0f) + 0.5f;
            }
            if (t1.y >= 0.0f)
            {
                t2.y = (int)(t1.y) + 0.5f;
            }
            else
            {
                t2.y = (int)(t1.y - 1.0f) + 0.5f;
            }
            t2.z = t1.z;
            t3 = tPivot.TransformPoint(t2);
            oX.SetActive(true); oY.SetActive(true);
            // oY takes only the snapped y and oX only the snapped x, so the two lines cross at the
            // chosen cell.
            oY.transform.position = new Vector3(posY.x, t3.y, posY.z);
            oX.transform.position = new Vector3(t3.x, posX.y, posX.z);
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (pl.HitOn)
        {
            pos0 = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100.0f)) + p.SightOffset;
            t1 = tPivot.InverseTransformPoint(pos0);
            //ЕСЛИ ПОПАЛ В СЕТКУ recalcHitPoint = fiHitIJ - 0.5
            if (t1.x >= 0.0f)
            {
                t2.x = (int)(t1.x) + 0.5f;
            }
            else
            {
                t2.x = (int)(t1.x - 1.0f) + 0.5f;
            }
            if (t1.y >= 0.0f)
            {
                t2.y = (int)(t1.y) + 0.5f;
            }
            else
            {
                t2.y = (int)(t1.y - 1.0f) + 0.5f;
            }
            t2.z = t1.z;
            // Only centres from 0.5 to 9.5 on both axes pass, so releasing outside the ten-by-ten
            // grid shoots nothing but still hides the sight.
            if (t2.x >= 0.0f && t2.x < 10 && t2.y >= 0.0f && t2.y < 10)
            {
                pl.MakeHit(t2);
            }
            // Counts releases while hitting is allowed, whether or not a hit was made.
            debI++;
            oX.SetActive(false); oY.SetActive(false); oSight.SetActive(false);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (pl.HitOn)
        {
            // Follows the same steps as OnPointerDown, but does not switch the lines on, because
            // the press already did.
            pos0 = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100.0f)) + p.SightOffset;
            t1 = tPivot.InverseTransformPoint(pos0);
            oSight.transform.position = new Vector3(pos0.x, pos0.y, 0.0f);
            //ЕСЛИ ПОПАЛ В СЕТКУ recalcHitPoint = fiHitIJ - 0.5
            if (t1.x >= 0.0f)
            {
                t2.x = (int)(t1.x) + 0.5f;
            }
            else
            {
                t2.x = (int)(t1.x - 1.0f) + 0.5f;
            }
            if (t1.y >= 0.0f)
            {
                t2.y = (int)(t1.y) + 0.5f;
            }
            else
            {
                t2.y = (int)(t1.y - 1.0f) + 0.5f;
            }
            t2.z = t1.z;
            t3 = tPivot.TransformPoint(t2);
            oY.transform.position = new Vector3(posY.x, t3.y, posY.z);
            oX.transform.position = new Vector3(t3.x, posX.y, posX.z);
        }
    }
    public void test(PointerEventData eventData)
    {
    }
    public void test2()
    {
    }
    public void Off()
    {
        // Hides the sight and both lines at once, whatever the blink state is.
        oX.SetActive(false); oY.SetActive(false); oSight.SetActive(false);
    }
    public void Wink()
    {
        // Starts the blink; Update then steps it on.
        state = 1;
    }
}
