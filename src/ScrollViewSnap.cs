/*
 * Snaps a world-select scroll bar to evenly spaced stops after a drag, then selects the world at
 * that stop. Presses come either through the pointer handlers on this object or through MouseDown,
 * MouseDrag and MouseUp called with a world item, and both paths end in snap. snap picks a target
 * index, then LerpSnapping eases the bar toward it while FixedUpdate advances the shared step and
 * clears isLerping, which ends the coroutine. WorldSelectManager's init event builds the stops and
 * restores the saved scroll position.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class ScrollViewSnap : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public Scrollbar scrollBar;
    public List<float> snapValues;
    public float worldInfoFadeOffset;

    /// <summary>
    /// Minimum horizontal move, as a fraction of the viewport width, that counts as a swipe to the
    /// next or previous stop.
    /// </summary>
    private float moveDistanceThreshold = 0.15f;
    public int closestIndex;

    private bool isLerping;

    private float step;

    private float mouseDownPos;
    private float mouseUpPos;

    private void FixedUpdate()
    {
        // step rises by 0.1 per fixed tick, so a snap ends after ten fixed updates; LerpSnapping
        // only reads it.
        if (isLerping)
        {
            step += 0.1f;
            if (step >= 1)
                isLerping = false;
        }
        else
        {
            step = 0;
        }
    }

    #region OverrideMethods
    public void OnPointerUp(PointerEventData eventData)
    {
        // Only the difference between the down and up positions is used, so the 0.5 offset cancels
        // as long as both come from the same pair of handlers.
        mouseUpPos = Camera.main.ScreenToViewportPoint(Input.mousePosition).x - 0.5f;
        snap();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mouseDownPos = Camera.main.ScreenToViewportPoint(Input.mousePosition).x - 0.5f;
    }
    #endregion

    //Scroll Bar value when start dragging the button
    float scrollBarOriginalValue;

    private Button worldButton;

    private WorldSelectItem worldSelectItemScript;

    private Animator worldSelectItemScrollViewAnimator;

    #region Event
    private void OnEnable()
    {
        WorldSelectManager.OnInit += OnWorldSelectManagerInitializedHandler;
    }

    private void OnDisable()
    {
        WorldSelectManager.OnInit -= OnWorldSelectManagerInitializedHandler;
    }
    #endregion

    public void MouseDown(WorldSelectItem worldScript)
    {
        worldSelectItemScript = worldScript;
        worldSelectItemScrollViewAnimator = worldSelectItemScript.GetComponent<Animator>();
        // MouseUp uses the animator stored here, so it relies on MouseDown having run first.
        worldSelectItemScrollViewAnimator.SetBool("isGlowing", true);

        mouseDownPos = Camera.main.ScreenToViewportPoint(Input.mousePosition).x;     
        scrollBarOriginalValue = scrollBar.value;
    }

    public void MouseDrag(Button btn)
    {
        worldButton = btn;
        // The button stays disabled from the first drag until 0.5 s after the next snap finishes.
        worldButton.enabled = false;

        float mouseDragPos = Camera.main.ScreenToViewportPoint(Input.mousePosition).x;      
        // Dragging right lowers the bar value: a drag of 0.2 viewport widths lowers it by 0.15.
        float moveRange = (mouseDragPos - mouseDownPos) * 0.75f; 
        scrollBar.value = scrollBarOriginalValue - moveRange;
    }

    public void MouseUp()
    {
        mouseUpPos = Camera.main.ScreenToViewportPoint(Input.mousePosition).x;        
        worldSelectItemScrollViewAnimator.SetBool("isGlowing", false);
        snap();
    }

    #region Functions
    Coroutine lerpSnappingCoroutine;

    public void snap()
    {
        // A snap still running is stopped, and the new one starts from step 0.
        isLerping = false;
        step = 0;
        FindClosestValue();

        // The previous coroutine has to stop, because both would share isLerping and step and keep
        // writing scrollBar.value.
        if (lerpSnappingCoroutine != null)
            StopCoroutine(lerpSnappingCoroutine);
        // StartCoroutine runs LerpSnapping up to its first yield at once, so isLerping is true
        // again before this returns.
        lerpSnappingCoroutine = StartCoroutine(LerpSnapping(snapValues[closestIndex]));
    }

    public void OnWorldSelectManagerInitializedHandler()
    {
        closestIndex = 0;

        snapValues = new List<float>();

        for (int i = 0; i < WorldSelectManager.instance.worlds.Length; i++)
        {
            // Stops split the range 0..1 evenly, e.g. 4 worlds give 0, 0.333, 0.667, 1; a single
            // world sits at 0.
            float divisionValue = i * (1f / Mathf.Max(1f, WorldSelectManager.instance.worlds.Length - 1));
            snapValues.Add(divisionValue);
            WorldSelectManager.instance.worlds[i].GetComponent<WorldSelectItem>().SnapValue = divisionValue;
        }

        StartCoroutine(InitializeCoroutine());
    }

    void FindClosestValue()
    {
        float curScrollValue = scrollBar.value;
        // Starts above any possible gap between two values in 0..1.
        float minDifference = 100.0f;

        // With stops 0, 0.333, 0.667 and 1 at index 1, pressing at 0.6 and releasing at 0.4 is a
        // left swipe of 0.2 and gives index 2. A smaller move picks the nearest stop instead, so a
        // bar at 0.4 settles on index 1.
        if (Mathf.Abs(mouseUpPos - mouseDownPos) >= moveDistanceThreshold)
        {
            //If it is dragged to the left, the index value increases. Otherwise, index value decreases.
            closestIndex = Mathf.Clamp(mouseUpPos - mouseDownPos < 0 ? closestIndex + 1 : closestIndex - 1, 0, snapValues.Count - 1);
        }
        else
        {
            for (int i = 0; i < snapValues.Count; i++)
            {
                float difference = Mathf.Abs(snapValues[i] - curScrollValue);
                if (difference < minDifference)
                {
                    closestIndex = i;
                    minDifference = difference;
                }
            }
        }
    }

    void SetWorldInformation()
    {
        WorldSelectManager.instance.SelectWorld(WorldSelectManager.instance.worlds[closestIndex].GetComponent<WorldSelectItem>());
    }
    #endregion

    #region Coroutine
    IEnumerator LerpSnapping(float desiredValue)
    {
        isLerping = true;

        // The start value is captured once, so the bar moves linearly from here to the target as
        // step goes from 0 to 1.
        float currentValue = scrollBar.value;

        while (isLerping)
        {
            scrollBar.value = Mathf.Lerp(currentValue, desiredValue, step);
            yield return null;
        }

        // The loop can end after its last write at a step below 1, so the exact target is written
        // here.
        scrollBar.value = desiredValue;
        isLerping = false;

        // The snap sound plays only for moves over 0.02: moving from 0.3 to 0.333 plays it, but
        // moving from 0.32 to 0.333 does not.
        if (Mathf.Abs(desiredValue - currentValue) > 0.02f)
        {
            AudioManager.instance.playWorldSnapAudio();
        }
        
        if (worldButton != null)
            StartCoroutine(DelayedButtonEnabled(0.5f, worldButton));

        // The world at closestIndex is selected after every finished snap, even one that did not
        // move the bar.
        SetWorldInformation();
    }

    IEnumerator DelayedButtonEnabled(float waitTime, Button button)
    {
        yield return new WaitForSeconds(waitTime);
        button.enabled = true;
    }

    IEnumerator InitializeCoroutine()
    {
        // GetFloat returns 0 for a missing key, so the first visit starts at the first stop.
        scrollBar.value = PlayerPrefs.GetFloat("worldSelectScrollValue");
        Debug.Log(PlayerPrefs.GetFloat("worldSelectScrollValue"));
        yield return new WaitForEndOfFrame();
        // With no earlier press both positions are 0, so this picks the stop nearest the restored
        // value.
        FindClosestValue();
        SetWorldInformation();
    }
    #endregion
}
