/*
 * Each Pivot registers itself in the static table st at slot pl.player*2+index during Awake.
 */
using UnityEngine;

public class Pivot : MonoBehaviour
{
    public static Pivot[] st = new Pivot[4];
    public int index;
    public PlayerMy pl;

    void Awake()  {
        st[pl.player*2+index] = this;
    }

    void Update()
    {

    }
}
