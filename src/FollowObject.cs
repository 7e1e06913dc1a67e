/*
 * Moves this object's local position toward the followed RectTransform's by at most 5 units each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowObject : MonoBehaviour
{
    public RectTransform objectToFollowRectTransform;

    void Start()
    {

    }

    void Update()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, objectToFollowRectTransform.localPosition, 5);
    }
}
