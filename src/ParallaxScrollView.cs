/*
 * Each frame sets its own scrollbar to the main scrollbar's value times parallaxValue; with a
 * factor of 2 it reaches its end when the main bar is halfway.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParallaxScrollView : MonoBehaviour
{
    public Scrollbar ownScrollBar;
    public Scrollbar mainScrollBar;

    public float parallaxValue = 2;

    // Update is called once per frame
    void Update()
    {
        ownScrollBar.value = mainScrollBar.value * parallaxValue;
    }
}
