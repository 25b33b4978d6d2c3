/*
 * Each call to `sun` adds the slider's value, in degrees, to the light's rotation about world X.
 */
using UnityEngine;
using UnityEngine.UI;

public class sunmove : MonoBehaviour
{
    public Slider ang;
    public GameObject light;
    public void sun() 
    {


        light.transform.Rotate(ang.value, 0, 0, Space.World);

    }
}
