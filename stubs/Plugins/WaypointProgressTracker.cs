// Stand-in for WaypointProgressTracker (third-party Unity plugin, not available here): leads a target from waypoint to waypoint around a circuit.
using UnityEngine;

public class WaypointProgressTracker : MonoBehaviour
{
    public Transform circuit;            // its children, in order, are the waypoints
    public Transform target;             // put on the next waypoint ahead of the car
    public float pointThreshold = 4;     // how near a waypoint counts as reached
    public int progressNum;              // the waypoint being driven to

    void Start()
    {
        if (target == null) target = new GameObject(name + " Waypoint Target").transform;
        Reset();
    }

    public void Reset()
    {
        progressNum = 0;
        Transform waypoint = Waypoint(0);
        if (target != null && waypoint != null) target.position = waypoint.position;
    }

    void Update()
    {
        Transform waypoint = Waypoint(progressNum);
        if (target == null || waypoint == null) return;
        if (Vector3.Distance(transform.position, waypoint.position) < pointThreshold)
        {
            progressNum = (progressNum + 1) % circuit.childCount;
            waypoint = Waypoint(progressNum);
        }
        target.position = waypoint.position;
    }

    Transform Waypoint(int index)
    {
        if (circuit == null) return null;
        int i = 0;
        foreach (Transform child in circuit)
            if (i++ == index) return child;
        return null;
    }
}
