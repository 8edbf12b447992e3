/*
 * Places an object on the first point of a looping point list. GetPathsEnumerator cycles through
 * tempPoints endlessly, and MotionByPath rebuilds tempPoints so that the list starts at the point
 * matching the object's current position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FllowPath : MonoBehaviour
{
    /// <summary>
    /// Follow type.
    /// </summary>
    public enum FollowType
    {
        MoveTowards,
        Lerp
    }

    public float speed = 1f;

    public Vector3[] tempPoints;

    public FollowType type = FollowType.MoveTowards;


    private IEnumerator<Vector3> _currentPoint;

    private float normalDistance;

    void Start()
    {
        // The enumerator is advanced once so that Current holds the first point, and the object is
        // placed there.
        _currentPoint = GetPathsEnumerator();
        _currentPoint.MoveNext();
        var p = _currentPoint.Current;

        transform.position = _currentPoint.Current;
    }

    /// <summary>
    /// Yields nothing for a null or empty array and repeats a single point forever. Otherwise it
    /// wraps around: with 3 points the index runs 0,1,2,0,1… The array field is read again on each
    /// step.
    /// </summary>
    public IEnumerator<Vector3> GetPathsEnumerator()
    {
        if (tempPoints == null || tempPoints.Length < 1)
            yield break;
        int index = 0;
        while (true)
        {
            yield return tempPoints[index];
            if (tempPoints.Length != 1)
            {
                if (index >= tempPoints.Length - 1)
                {
                    index = -1;
                }

                index++;
            }
        }
    }

    private Queue<Vector3> queues = new Queue<Vector3>();
    /// <summary>
    /// Returns without change on an empty list; the queue field is not cleared between calls.
    /// </summary>
    public void MotionByPath(Transform objTransform, List<Vector3> points)
    {
        if (points.Count <= 0) return;

        for (int i = 0; i < points.Count; i++)
            queues.Enqueue(points[i]);

        // With the queue empty beforehand, each point before the one equal to the current position
        // moves from front to back. Example: A,B,C with the object at B gives B,C,A. If no point
        // matches, the order ends up unchanged.
        for (int i = 0; i < points.Count; i++)
        {
            if (transform.position == points[i])
                break;

            queues.Dequeue();
            queues.Enqueue(points[i]);
        }

        // normalDistance is set from the squared gap between the first two given points only when
        // at least two points exist.
        tempPoints = queues.ToArray();

        if (tempPoints.Length > 1)
            normalDistance = (points[1] - points[0]).sqrMagnitude;
    }

}
