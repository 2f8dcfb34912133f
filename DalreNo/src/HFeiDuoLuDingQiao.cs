using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Event in which every piece under tieSuoParent must be knocked down before wall is hidden and a
/// later contact completes the task. Start records the local pose of the parent and of each child,
/// along with each child's Rigidbody. TaskStartRun makes those bodies dynamic. ResetEvent makes
/// them kinematic again, restores the poses, shows wall and clears fallDown. Collide2 drives the
/// flow: a contact from the startObj zone starts the run, then contacts from the pieces are counted
/// until all have fallen.
/// </summary>
public class HFeiDuoLuDingQiao : EventBase2 {
    public int defaultScore = 100;

    [SerializeField]
    private GameObject tieSuoParent = null;
    private Vector3 tPositions;
    private Vector3 tEuls;
    private Vector3[] positions;
    private Vector3[] euls;
    private HashSet<Transform> fallDown = new HashSet<Transform>();
    private List<Transform> tieSuos = new List<Transform>();
    [SerializeField]
    private GameObject wall = null;
    [SerializeField]
    private GameObject startObj = null;
    private Rigidbody[] tieSuoRBodys;

    void Start() {
        MyStart(defaultScore);
        // Poses are stored by child index, and ResetEvent restores them by the same index, so the
        // child order must not change between Start and reset.
        int childCount = tieSuoParent.transform.childCount;
        tPositions = tieSuoParent.transform.localPosition;
        tEuls = tieSuoParent.transform.localEulerAngles;
        positions = new Vector3[childCount];
        euls = new Vector3[childCount];
        tieSuoRBodys = new Rigidbody[childCount];
        tPositions = tieSuoParent.transform.localPosition;
        tEuls = tieSuoParent.transform.localEulerAngles;
        for (int i = 0; i < tieSuoParent.transform.childCount; i++) {
            Transform child = tieSuoParent.transform.GetChild(i);
            positions[i] = child.localPosition;
            euls[i] = child.localEulerAngles;
            tieSuoRBodys[i] = child.GetComponent<Rigidbody>();
            tieSuos.Add(child);
        }
    }

    public override void ResetEvent() {
        base.ResetEvent();
        foreach (Rigidbody rigidbody in tieSuoRBodys) {
            // Making the bodies kinematic first stops physics from moving the pieces while their
            // saved poses are written back.
            rigidbody.isKinematic = true;
        }
        tieSuoParent.transform.localPosition = tPositions;
        tieSuoParent.transform.localEulerAngles = tEuls;
        {
            for (int i = 0; i < tieSuoParent.transform.childCount; i++) {
                Transform child = tieSuoParent.transform.GetChild(i);
                child.localPosition = positions[i];
                child.localEulerAngles = euls[i];
            }
            fallDown.Clear();
        }
        wall.SetActive(true);
    }

    public override void TaskStartRun() {
        base.TaskStartRun();
        foreach (Rigidbody rigidbody in tieSuoRBodys) {
            rigidbody.isKinematic = false;
        }
    }

    public override void Collide2(Collider other, CollisionEvent collisionEvent) {
        if (start) {
            if (eState.Equals(EvenState.NotStarted)) {
                // Only the zone on startObj begins the run, and contacts from any other zone are
                // ignored while NotStarted.
                if (startObj.Equals(collisionEvent.gameObject)) {
                    TaskStartRun();
                }

            } else if (eState.Equals(EvenState.Ongoing)) {
                if (fallDown.Count < tieSuos.Count) {
                    // A contact counts only when other's parent is one of the recorded children.
                    // Because fallDown is a set, repeated hits from one collider count once.
                    // Example: with 4 children, the fourth distinct collider hides wall.
                    if (tieSuos.Contains(other.transform.parent)) {
                        fallDown.Add(other.transform);
                        if (fallDown.Count == tieSuos.Count) {
                            wall.SetActive(false);
                        }
                    }
                } else {
                    // Once everything has fallen, the next contact from any zone other than
                    // startObj's completes the task.
                    if (!startObj.Equals(collisionEvent.gameObject)) {
                        TaskSucess(T("Mission completed1") + score);
                    }
                }
            }
        }
    }
}
