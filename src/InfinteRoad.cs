/*
 * Makes a road look endless with two pieces that leapfrog ahead of the target. Each time the
 * target moves into a new interval one step long along z, the pieces swap. The new back piece is
 * then placed one step ahead of the front piece.
 */
using UnityEngine;

public class InfinteRoad : MonoBehaviour {
    public Transform target;

    public Transform part1;
    public Transform part2;

    float step;

    float startedFrom;
    int prevInd = -1;

    void Start() {
        reset();
    }

    void Update() {
        // The 0.6*step offset moves the interval edges. With step 10 and a start at z 0, z 5 gives
        // floor(-0.1) = -1, while z 6 gives 0 and causes a swap.
        int ind = Mathf.FloorToInt((target.position.z-startedFrom-0.6f*step)/step);
        if (ind != prevInd) {
            // A swap happens whenever the index changes, in either direction.
            swap();
        }        
        prevInd = ind;
    }

    void swap() {
        Transform tmp = part1;
        part1 = part2;
        part2 = tmp;
        part2.position = new Vector3(part1.position.x, part1.position.y, part1.position.z + step);
    }

    public void reset() {
        // Right after reset the target is at startedFrom, so the index is floor(-0.6) = -1. That
        // matches prevInd, and no swap happens at once.
        prevInd = -1;
        part1.position = new Vector3(target.position.x, part1.position.y, target.position.z);
        // The step length is taken from part1's local z scale.
        step = part1.localScale.z;
        startedFrom = target.position.z;
        part2.position = new Vector3(part1.position.x, part1.position.y, part1.position.z + step);
    }
}
