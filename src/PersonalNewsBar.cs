/*
 * Keeps one UI object alive across scene loads and re-attaches it after each load: first under
 * "Canvas" (or "CanvasG" in scene 0), then under "CanvasG" once 10 seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PersonalNewsBar : MonoBehaviour
{
    public int debI1;
    public int debI2;
    public float t;
    public GameObject canvasG;
    public GameObject canvas;


    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    void Update()
    {
        // Reparents only after the 10-second delay set in OnLevelWasLoaded; the true argument
        // keeps its world position.
        if (transform.parent != canvasG.transform&&t<Time.time) {
            transform.SetParent(canvasG.transform, true);
        }
    }
    private void OnLevelWasLoaded()
    {
        t = 10f+Time.time;
        debI1++;
        canvasG = GameObject.Find("CanvasG");
        if (Application.loadedLevel == 0) {
            canvas = GameObject.Find("CanvasG");
        }
        else canvas = GameObject.Find("Canvas");
        gameObject.transform.SetParent(canvas.transform, true);
    }
}
