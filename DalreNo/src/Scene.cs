/*
 * Lets the user hover, select, drag, snap, rotate, copy, paste and delete bricks with mouse and
 * keyboard. Update runs in one of two modes. When nothing is carried, it handles hover
 * highlighting, click and rubber-band selection, and the start of a drag. While currentPicked is
 * set, it moves the selection across the ground plane, searches nearby bricks for matching pin or
 * axle feature points, and snaps to the best match or else to a grid. The lists selected, sDisV3
 * and oriEul are kept index-aligned. After a Lua CheckOverlap run, overlapCount reading true makes
 * the code refuse or undo a drop or rotation.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using DalreNo;
using System;
using UnityEngine.UI;

public class Scene : MonoBehaviour {
    /// <summary>
    /// Grid pitch in world units. It sets the grid snap, the ground size in cells, and the screen
    /// radius used for snapping.
    /// </summary>
    public static float unit = 0.254f;

    public Camera cam;
    [SerializeField]
    private AngleControl angleControl;
    /// <summary>
    /// The brick being carried and the anchor for the others. When it is non-null, Update switches
    /// to drag mode. At drag start it is the selected brick with the lowest bounding-box vertex.
    /// </summary>
    private Brick currentPicked;

    /// <summary>
    /// The brick that was outlined green as the snap target last frame, so its outline can be
    /// hidden when the target changes.
    /// </summary>
    private Brick lastMatched;
    /// <summary>
    /// The unselected brick that was outlined red under the cursor last frame.
    /// </summary>
    private Brick lastPoint;
    /// <summary>
    /// Rotation the anchor is reset to at the start of each drag frame, so snap rotations do not
    /// add up from frame to frame.
    /// </summary>
    private Quaternion currentOrginRotate;

    /// <summary>
    /// World-space offset from the anchor's position to the grabbed point. During a drag it is
    /// subtracted from the cursor's ground hit, so the grabbed point stays under the cursor.
    /// </summary>
    private Vector3 localPickedPoint = Vector3.zero; // the vector3 of mouse pointing the mouse

    //used for painting the ground
    public Transform ground;
    /// <summary>
    /// Per-renderer material instance whose texture tiling follows the ground size.
    /// </summary>
    Material groundMaterial;

    public static string series;
    public static string rcu;

    /// <summary>
    /// Every brick placed in the scene. It is also exposed through AllBricks.
    /// </summary>
    private List<Brick> allBricks = new List<Brick>();

    /// <summary>
    /// Brick that was under the cursor on a left press. It is cleared once a drag starts or the
    /// button is released, so the release branch can tell a click from a drag.
    /// </summary>
    private Brick clickedBrick;
    /// <summary>
    /// Screen position of the left press, used for the 5-pixel drag threshold.
    /// </summary>
    private float mouseDownX;
    private float mouseDownY;
    /// <summary>
    /// Screen position of the right press. A right release selects only if the cursor is on exactly
    /// the same pixel.
    /// </summary>
    private Vector2 rightClick = Vector2.zero;

    // Selected Something
    public List<Brick> selected = new List<Brick>();
    /// <summary>
    /// Hidden clones made by Shift+C. Shift+V instantiates new bricks from them.
    /// </summary>
    private List<Brick> copyList = new List<Brick>();

    /// <summary>
    /// For each selected brick that overlaps something on screen, the unselected bricks it
    /// overlaps. overlapLists holds the matching index into selected, entry for entry.
    /// </summary>
    private List<List<Brick>> targetLists = new List<List<Brick>>();
    private List<int> overlapLists = new List<int>();

    // GLDraw GL.LINES;
    private bool glDraw;
    /// <summary>
    /// Rubber-band corners in screen pixels, with the origin at the bottom left.
    /// </summary>
    private Vector2 glDrawStartV2;
    private Vector2 glDrawEndV2;
    /// <summary>
    /// Material set before the GL line drawing in OnGUI.
    /// </summary>
    private Material mat;

    private List<Vector2> linesToDraw = new List<Vector2>();
    private List<Vector2> lines2 = new List<Vector2>();

    /// <summary>
    /// Bit mask limiting the hover raycast to the "brick" layer.
    /// </summary>
    private LayerMask mask;
    private Brick currentCoordinate;

    // the counter of the overlap checking
    public bool overlapCount = false;
    /// <summary>
    /// Snap candidates, rebuilt every drag frame.
    /// </summary>
    private List<Possibility> possibleSet = new List<Possibility>();

    // 2018.4.9 防止越位
    private List<Vector3> sDisV3 = new List<Vector3>();
    private List<Vector3> oriEul = new List<Vector3>();

    private bool log = false;

    /// <summary>
    /// One snap candidate: where the brick should move, which point to rotate about, on which axis
    /// and by how many degrees. It also stores the score used to choose among candidates, where the
    /// smaller value wins.
    /// </summary>
    class Possibility {
        public Brick matchedBrick;
        /// <summary>
        /// Pixel distance between feature points for pin candidates, or distance from the target
        /// point to the camera for axle candidates.
        /// </summary>
        public float distance;
        /// <summary>
        /// World position for selfBrick that places its feature point on the target.
        /// </summary>
        public Vector3 position;
        public Vector3 angle;
        public Brick selfBrick;
        /// <summary>
        /// Pivot for the final alignment rotation: the contact point in world space.
        /// </summary>
        public Vector3 point;
        public Vector3 axis;
        public float angle2;

        public Quaternion rotation;

        public bool isAxis = false;
        public FeaturePoint bpFp;
        public FeaturePoint cpFp;

        /// <summary>
        /// Leaves isAxis false and both feature points null.
        /// </summary>
        public Possibility(
            Brick matchedBrick,
            float distance,
            Vector3 position,
            Vector3 angle,
            Brick selfBrick,
            Vector3 point,
            Vector3 axis,
            float angle2) {
            this.matchedBrick = matchedBrick;
            this.distance = distance;
            this.position = position;
            this.angle = angle;
            this.selfBrick = selfBrick;
            this.point = point;
            this.axis = axis;
            this.angle2 = angle2;
        }

        public Possibility(
            Brick matchedBrick,
            float distance,
            Vector3 position,
            Vector3 angle,
            Brick selfBrick,
            Vector3 point,
            Vector3 axis,
            float angle2,
            bool isAxis,
            FeaturePoint fp,
            FeaturePoint cpFp) {
            this.matchedBrick = matchedBrick;
            this.distance = distance;
            this.position = position;
            this.angle = angle;
            this.selfBrick = selfBrick;
            this.point = point;
            this.axis = axis;
            this.angle2 = angle2;
            this.isAxis = isAxis;
            this.bpFp = fp;
            this.cpFp = cpFp;
        }
    }

    /// <summary>
    /// Caches the ground's material instance, builds the material for the GL rectangle, and turns
    /// the "brick" layer into a raycast mask.
    /// </summary>
    void Start () {
        groundMaterial = ground.GetComponent<MeshRenderer>().material;
        mat = new Material(Shader.Find("UI/Default"));
        mask = 1 << LayerMask.NameToLayer("brick");;
    }

    void Update () {
        // While the pointer is over UI, any rubber band is cancelled and no scene input is handled
        // this frame.
        if (OrbitCamera.pointUI) {
            glDraw = false;
            return;
        }

        Vector3 mousePos = Input.mousePosition;
        var ray = cam.ScreenPointToRay(mousePos);

        if (currentPicked == null) {
            // 将鼠标下的切块灰暗或高亮
            Brick realtimeColliderBrick = null;
            // Hover is ignored while a rubber band is being drawn.
            if (Physics.Raycast(ray, out var hitinfo, float.PositiveInfinity, mask.value) && !glDraw) {
                Brick colliderBrick = hitinfo.transform.GetComponentInParent<Brick>();
                // if the brick is not null and can be modified
                if (colliderBrick != null && colliderBrick.canChange) {
                    realtimeColliderBrick = colliderBrick;
                    // World offset of the hit from the brick's origin. It is used if this hover
                    // turns into a drag.
                    localPickedPoint = hitinfo.point - colliderBrick.transform.position;

                    // Clears the previous red outline, unless that brick is still the hovered one
                    // or is selected. Selected bricks keep their cyan outline.
                    if (lastPoint != null && !lastPoint.Equals(realtimeColliderBrick) && !selected.Contains(lastPoint)) {
                        lastPoint.transform.HideBounds();
                    }

                    if (!selected.Contains(colliderBrick)) {
                        colliderBrick.transform.ShowBounds(colliderBrick.boundingBox.GetRealtimeVertexs(), Color.red, this);
                        lastPoint = realtimeColliderBrick;
                    }
                } else {
                    if (lastPoint != null && !selected.Contains(lastPoint)) {
                        lastPoint.transform.HideBounds();
                    }
                    lastPoint = null;
                }
            } else {
                if (lastPoint != null) {
                    if (!selected.Contains(lastPoint)) {
                        lastPoint.transform.HideBounds();
                        lastPoint = null;
                    }
                    lastPoint = null;
                }
            }

            // A left press on a brick arms a click or drag. A press on empty space starts a rubber
            // band and clears the selection.
            if (Input.GetMouseButtonDown(0)) {
                // Draging
                if (realtimeColliderBrick != null) {
                    clickedBrick = realtimeColliderBrick;
                    mouseDownX = mousePos.x;
                    mouseDownY = mousePos.y;
                }

                // GLDrawing
                else {
                    glDraw = true;
                    glDrawStartV2 = mousePos;
                    ClearSelected();
                }

                angleControl.HideCoordinate();
            } else if (Input.GetMouseButtonDown(1)) {
                rightClick = mousePos;
            }

            // glDrawing
            if (glDraw) {
                glDrawEndV2 = mousePos;
                foreach (Brick brick in AllBricks) {
                    if (brick.canChange) {
                        if (IsInBox(brick.transform)) {
                            AddSelected(brick);
                        } else {
                            RemoveSelected(brick);
                        }
                    }
                }
            }

            // Draging
            if (clickedBrick != null){
                // The drag starts only once the cursor has moved more than 5 pixels. For example,
                // a move of (3,4) is exactly 5, so the press still counts as a click.
                if (Mathf.Sqrt(Mathf.Pow(Input.mousePosition.x - mouseDownX, 2) + Mathf.Pow(Input.mousePosition.y - mouseDownY, 2)) > 5) {
                    // With Shift, the clicked brick joins the selection. Without it, dragging an
                    // unselected brick replaces the selection, while dragging an already selected
                    // brick carries the whole selection.
                    if (Input.GetKey(KeyCode.LeftShift)) {
                        AddSelected(clickedBrick);
                    }

                    else if (!selected.Contains(clickedBrick)) {
                        ClearSelected();
                        AddSelected(clickedBrick);
                    }

                    // 拖动前，先将被拖动的brick归零坐标系
                    Brick currentBrick = null;
                    // Starting ceiling for the lowest-vertex search that chooses the anchor brick.
                    float lowestHeight = 990;
                    foreach(Brick brick in selected) {
                        foreach (Vector3 vector in brick.boundingBox.GetRealtimeVertexs()) {
                            if (vector.y < lowestHeight) {
                                currentBrick = brick;
                                lowestHeight = vector.y;
                            }
                        }
                    }

                    currentPicked = currentBrick;
                    currentOrginRotate = currentPicked.transform.rotation;
                    // Turns the grab offset from "hit minus clicked brick" into "hit minus
                    // anchor": adding (clicked minus anchor) does this.
                    localPickedPoint = (localPickedPoint + clickedBrick.transform.position - currentPicked.transform.position);

                    // Moves the ground to the lowest unselected brick so the carried group rests
                    // on it.
                    SetGroundPosition();
                    // Records each selected brick's offset from the anchor and its angles, in
                    // selection order. The drag frames rebuild the group's layout from these.
                    sDisV3.Clear();
                    oriEul.Clear();
                    foreach (Brick brick in selected) {
                        sDisV3.Add(brick.transform.position - currentPicked.transform.position);
                        oriEul.Add(brick.transform.eulerAngles);
                    }

                    // Clearing clickedBrick here keeps the coming mouse-up from being treated as a
                    // click.
                    clickedBrick = null;
                }
            }

            // A release without a drag is a click. Shift toggles the brick, and a plain click
            // makes it the only selection. A release with no clicked brick ends the rubber band.
            if (Input.GetMouseButtonUp(0)) {
                if (clickedBrick != null) {
                    if (Input.GetKey(KeyCode.LeftShift)) {
                        if (!selected.Contains(clickedBrick)) {
                            AddSelected(clickedBrick);
                        } else {
                            RemoveSelected(clickedBrick);
                        }
                    } else {
                        ClearSelected();
                        AddSelected(clickedBrick);
                    }

                    clickedBrick = null;
                } else {
                    glDraw = false;
                }
            } else if (Input.GetMouseButtonUp(1)) {
                // Any movement between right press and release cancels the right-click selection.
                if (mousePos.x != rightClick.x || mousePos.y != rightClick.y) {
                    return;
                }

                if (realtimeColliderBrick != null) {
                    if (!selected.Contains(realtimeColliderBrick)) {
                        ClearSelected();
                    }

                    AddSelected(realtimeColliderBrick);
                    angleControl.ShowCoordinate(realtimeColliderBrick);
                }
            }
        } else {
            // update the plane level
            var originHeight = ray.origin.y - ground.position.y;
            var directionHeight = ray.direction.normalized.y;
            var rayDistance = originHeight / directionHeight;
            var hitPosition = ray.origin - ray.direction.normalized * rayDistance;

            // Resizes the ground around all bricks. The cursor hit passed in does not enter the
            // size.
            SetGroundSize(hitPosition);

            // move the obj
            Vector3 targetV3 = hitPosition - localPickedPoint;
            currentPicked.transform.position = targetV3;

            // move obj up
            var movePushObjorigin = ToGround(currentPicked);

            var cameraToGroundPos = (cam.ScreenToWorldPoint(mousePos) - hitPosition).normalized;
            // Applies the lift along the ray toward the camera, not straight up, so the brick
            // stays under the cursor. Dividing by the ray's y makes the vertical part equal the
            // lift. For example, a lift of 0.5 with y=0.25 gives a vector of length 2 whose y is
            // 0.5.
            var movePushObj = (movePushObjorigin / cameraToGroundPos.y) * cameraToGroundPos;
            targetV3 = targetV3 + movePushObj;

            currentPicked.transform.position = targetV3;

            // Rebuilds the rest of the group from the anchor using the stored offsets and angles.
            // This undoes last frame's snap rotation before matching runs again.
            int index1 = 0;
            foreach (Brick brick in selected) {
                brick.transform.position = currentPicked.transform.position + sDisV3[index1];
                brick.transform.eulerAngles = oriEul[index1++];
            }

            targetLists.Clear();
            overlapLists.Clear();
            // Counts every selected brick, frozen ones included, so the stored index always points
            // into selected.
            int seledBrickIndex = -1;
            foreach (Brick selectedBrick in selected) {
                seledBrickIndex++;
                if (selectedBrick.isFreeze) {
                    continue;
                }
                List<Brick> processingList = null;
                foreach (Brick brick in AllBricks) {
                    if (selected.Contains(brick) || brick.isFreeze) {
                        continue;
                    }

                    // Only bricks whose bounding boxes overlap on screen are tried as snap
                    // targets.
                    if (brick.boundingBox.IntersectOnScreen(selectedBrick.boundingBox, cam)) {
                        if (processingList == null) {
                            processingList = new List<Brick>();
                        }
                        processingList.Add(brick);
                    }
                }

                if (processingList != null && processingList.Count > 0) {
                    targetLists.Add(processingList);
                    overlapLists.Add(seledBrickIndex);
                }
            }

            // try to rotate obj              
            currentPicked.transform.rotation = currentOrginRotate;

            // Snap radius for pins: the pixel length of one unit pointing up on screen, measured
            // at the world origin.
            var oriPosition = (Vector2)cam.WorldToScreenPoint(Vector3.zero);
            var upPosition = (Vector2)cam.WorldToScreenPoint(cam.transform.rotation * Vector3.up * unit);
            var distance3 = Vector2.Distance(oriPosition, upPosition);
            possibleSet.Clear();
            for (int i = 0; i < targetLists.Count; i++) {
                var targetBrickList = targetLists[i];
                if (targetBrickList.Count > 0) {
                    // Pin-type points are tested by the pixel distance between feature points.
                    // Axle-type points are tested by screen segments so that they can slide along
                    // their length.
                    foreach (var bpFp in selected[overlapLists[i]].featurePoints) {
                        if (bpFp.feature == FeaturePoint.Feature.Pin || bpFp.feature == FeaturePoint.Feature.PinHolder) {
                            foreach (Brick cpBrick in targetBrickList) {
                                foreach (FeaturePoint cpFp in cpBrick.featurePoints) {
                                    if (bpFp.Matching(cpFp)) {
                                        var bpDir = bpFp.GetRealtimeDirection();
                                        var cpDir = cpFp.GetRealtimeDirection();
                                        // make sure the Angle of bpAxis and cpAxis is not more than 45 degree
                                        if (Vector3.Angle(bpDir, cpDir) < 45) {
                                            var bpRealtimePosition = bpFp.GetRealtimePosition();
                                            var cpRealtimePosition = cpFp.GetRealtimePosition();
                                            var bpRealtimePositionV2 = (Vector2)cam.WorldToScreenPoint(bpRealtimePosition);
                                            var cpRealtimePositionV2 = (Vector2)cam.WorldToScreenPoint(cpRealtimePosition);

                                            if (Vector2.Distance(cpRealtimePositionV2, bpRealtimePositionV2) < distance3) {
                                                var distance = Vector2.Distance(cpRealtimePositionV2, bpRealtimePositionV2);
                                                // Target point minus the rotated local feature
                                                // offset gives the brick position that puts the two
                                                // feature points together. The current, not yet
                                                // snapped, rotation is used.
                                                var translate = cpRealtimePosition - selected[overlapLists[i]].transform.rotation * bpFp.position;
                                                // Rotating about the cross product by the angle
                                                // between the two directions turns bpDir onto cpDir.
                                                // When the directions are parallel, the angle is 0.
                                                var axis = Vector3.Cross(bpDir, cpDir).normalized;
                                                var angle2 = Vector3.Angle(bpDir, cpDir);
                                                var afterPosition = Quaternion.FromToRotation(bpDir, cpDir);
                                                var angle = afterPosition.eulerAngles;
                                                possibleSet.Add(new Possibility(cpBrick, distance, translate, angle, selected[overlapLists[i]], cpRealtimePosition, axis, angle2, false, cpFp, bpFp));
                                            }
                                        }
                                    }
                                }
                            }
                        } else if (bpFp.feature == FeaturePoint.Feature.Axle || bpFp.feature == FeaturePoint.Feature.AxleHolder) {
                            foreach (Brick cpBrick in targetBrickList) {
                                foreach (FeaturePoint cpFp in cpBrick.featurePoints) {
                                    if (bpFp.Matching(cpFp)) {
                                        var bpDir = bpFp.GetRealtimeDirection();
                                        var cpDir = cpFp.GetRealtimeDirection();
                                        // Axles accept near-parallel or near-opposite directions,
                                        // so either end can go in.
                                        if (Vector3.Angle(bpDir, cpDir) < 45 || Vector3.Angle(bpDir, cpDir) > 135) {
                                            var bpRealtimePosition = bpFp.GetRealtimePosition();
                                            var cpRealtimePosition = cpFp.GetRealtimePosition();
                                            var bpRealtimePositionV2 = (Vector2)cam.WorldToScreenPoint(bpRealtimePosition);
                                            var cpRealtimePositionV2 = (Vector2)cam.WorldToScreenPoint(cpRealtimePosition);
                                            var isIntersect = false;
                                            // Ends of each axle or holder on screen, half its
                                            // length on each side of its centre.
                                            var a3 = (Vector2)cam.WorldToScreenPoint(bpRealtimePosition + bpDir * bpFp.length / 2f);
                                            var b3 = (Vector2)cam.WorldToScreenPoint(bpRealtimePosition - bpDir * bpFp.length / 2f);
                                            var c4 = (Vector2)cam.WorldToScreenPoint(cpRealtimePosition + cpDir * cpFp.length / 2f);
                                            var d4 = (Vector2)cam.WorldToScreenPoint(cpRealtimePosition - cpDir * cpFp.length / 2f);
                                            // The radius is the pixel length of one unit at the
                                            // target point.
                                            var p = (Vector2)cam.WorldToScreenPoint(cam.transform.rotation * Vector3.up * unit + cpRealtimePosition);
                                            distance3 = Vector2.Distance(cpRealtimePositionV2, p);
                                            // For an Axle, the moving segment must pass within the
                                            // radius of the target's centre. For an AxleHolder,
                                            // the target's segment must pass within the radius of
                                            // the moving centre.
                                            if (bpFp.feature == FeaturePoint.Feature.Axle) {
                                                isIntersect = isSegmentCircleIntersect(a3, b3, cpRealtimePositionV2, distance3);
                                            } else if (bpFp.feature == FeaturePoint.Feature.AxleHolder) {
                                                isIntersect = isSegmentCircleIntersect(c4, d4, bpRealtimePositionV2, distance3);
                                            }

                                            if (isIntersect) {
                                                // The average screen length of the two segments is
                                                // the limit on how far the moving point may sit
                                                // along the target.
                                                var distance = (Vector2.Distance(a3, b3) + Vector2.Distance(c4, d4)) / 2;
                                                // Projects the moving centre onto the target
                                                // segment's line. distance2 is how far that foot
                                                // lies from the target's centre.
                                                var cpProjectionPoint = (Vector2)Vector3.Project(bpRealtimePositionV2 - d4, c4 - d4);
                                                cpProjectionPoint = cpProjectionPoint + d4;
                                                var distance2 = Vector2.Distance(cpProjectionPoint, cpRealtimePositionV2);

                                                if (distance2 < distance) {
                                                    var point = cpRealtimePosition;
                                                    // Slides the contact along cpDir in proportion to
                                                    // the screen offset, toward whichever end the foot
                                                    // lies on. For example, distance2 = distance/2 with
                                                    // lengths 2 and 2 gives 0.5·(4)/2 = 1 unit.
                                                    if (Vector2.Angle(cpProjectionPoint - cpRealtimePositionV2, c4 - cpRealtimePositionV2) < 90) {
                                                        point = point + cpDir * distance2 / distance * (cpFp.length + bpFp.length) / 2;
                                                    } else {
                                                        point = point - cpDir * distance2 / distance * (cpFp.length + bpFp.length) / 2;
                                                    }

                                                    // calculate the distance between the fp and the camera
                                                    var distance1 = Vector3.Distance(cpRealtimePosition, cam.transform.position);

                                                    // the rotate axis and angle
                                                    point = point - selected[overlapLists[i]].transform.rotation * bpFp.position;
                                                    var axis = Vector3.Cross(bpDir, cpDir).normalized;
                                                    var angle2 = Vector3.Angle(bpDir, cpDir);
                                                    // Folds the 0–180 angle into a small signed turn.
                                                    // For example, 170 becomes -10, which lines the axle
                                                    // up with the opposite direction instead of flipping
                                                    // it over. Together with the 45/135 filter, the
                                                    // result stays within (-45, 45).
                                                    angle2 = angle2 < 90 ? angle2 : angle2 - 180;

                                                    /// ////// 2017-12-25 更正角度，此处修正了接头不是90度*n的匹配问题
                                                    var afterPosition = Quaternion.FromToRotation(bpDir, cpDir);
                                                    var angle = afterPosition.eulerAngles;
                                                    possibleSet.Add(new Possibility(cpBrick, distance1, point, angle, selected[overlapLists[i]], point + selected[overlapLists[i]].transform.rotation * bpFp.position, axis, angle2, true, cpFp, bpFp));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Visual Helper
            Brick matchedBrick = null;
            // The candidate with the smallest score wins, and its brick is outlined green.
            if (possibleSet.Count > 0) {
                // find out the minimum distance
                float maxDist = float.MaxValue;
                int index = 0;
                for (int i = 0; i < possibleSet.Count; i++) {
                    if (possibleSet[i].distance < maxDist) {
                        maxDist = possibleSet[i].distance;
                        index = i;
                        matchedBrick = possibleSet[i].matchedBrick;
                    }
                }

                // Places the snapping brick, derives the anchor from that brick's stored offset,
                // lays out the rest of the group, and then rotates every selected brick about the
                // contact point. The rotations were reset earlier in this frame, so the turn is
                // applied once, not added up.
                possibleSet[index].selfBrick.transform.position = possibleSet[index].position;
                if (possibleSet[index].isAxis) {
                    int selIndex = selected.IndexOf(possibleSet[index].selfBrick);
                    currentPicked.transform.position = possibleSet[index].selfBrick.transform.position - sDisV3[selIndex];

                    for (int i = 0; i < selected.Count; i++) {
                        selected[i].transform.position = currentPicked.transform.position + sDisV3[i];
                    }

                    for (int i = 0; i < selected.Count; i++) {
                        // RotateAround changes both the position and the rotation of each brick,
                        // so the group keeps its shape while it turns.
                        selected[i].transform.RotateAround(possibleSet[index].point, possibleSet[index].axis, possibleSet[index].angle2);
                    }
                } else {
                    possibleSet[index].selfBrick.transform.position = possibleSet[index].position;
                    int selIndex = selected.IndexOf(possibleSet[index].selfBrick);
                    currentPicked.transform.position = possibleSet[index].selfBrick.transform.position - sDisV3[selIndex];
                    for (int i = 0; i < selected.Count; i++) {
                        if (i == selIndex) {
                            continue;
                        }

                        selected[i].transform.position = currentPicked.transform.position + sDisV3[i];
                    }

                    for (int i = 0; i < selected.Count; i++) {
                        selected[i].transform.RotateAround(possibleSet[index].point, possibleSet[index].axis, possibleSet[index].angle2);
                    }
                }

            } else {
                // move obj to make things easy to saturate in integer
                targetV3.x = targetV3.x >= 0 ? (int)(targetV3.x / unit) * unit + unit / 2 : (int)(targetV3.x / unit) * unit - unit / 2;
                targetV3.z = targetV3.z >= 0 ? (int)(targetV3.z / unit) * unit + unit / 2 : (int)(targetV3.z / unit) * unit - unit / 2;

                currentPicked.transform.position = targetV3;
                currentPicked.transform.rotation = currentOrginRotate;

                var index = 0;
                foreach (Brick brick in selected) {
                    brick.transform.position = currentPicked.transform.position + sDisV3[index];
                    brick.transform.eulerAngles = oriEul[index++];
                }
            }

            // Hides the old green outline when the target changes or when nothing matches now.
            if (lastMatched != null && matchedBrick != lastMatched) {
                lastMatched.transform.HideBounds();
            }

            if (matchedBrick != null) {
                matchedBrick.transform.ShowBounds(matchedBrick.boundingBox.GetRealtimeVertexs(), Color.green, this);
            }

            lastMatched = matchedBrick;

            // A left press while carrying is a drop attempt. The group is released only when the
            // Lua overlap check leaves overlapCount false. Otherwise it stays carried.
            if (Input.GetMouseButtonDown(0)) {
                overlapCount = false;
                LuaManager.instance.DoString(@"
                require('Scripts/Lua/RobotBuild/FixBuild')
                CheckOverlap()");
                if (!overlapCount) {
                    // hide the bounds
                    currentPicked.transform.HideBounds();
                    foreach (Brick brick in selected) {
                        brick.transform.HideBounds();
                    }

                    selected.Clear();
                    // down=true puts the ground at the lowest vertex of all bricks, the
                    // just-dropped ones included.
                    SetGroundPosition(true);

                    // 还有当前选中的积木
                    if (lastMatched != null) {
                        lastMatched.transform.HideBounds();
                    }

                    currentPicked = null;
                    lastMatched = null;
                }
            }
        }

        // Keyboard rotate, reset and delete act only when something is selected. Copy and paste
        // are checked every frame.
        if (selected.Count > 0) {
            OnKeyPressed();
        }

        CopyPast();
    }

    void Log(string str) {
        if (log) {
            Debug.Log(str);
        }
    }

    /// <summary>
    /// Never adds a duplicate. It redraws the cyan outline every time, which replaces a red hover
    /// outline.
    /// </summary>
    void AddSelected(Brick b) {
        if (!selected.Contains(b)) {
            selected.Add(b);
        }

        b.transform.ShowBounds(b.boundingBox.GetRealtimeVertexs(), Color.cyan, this);
    }

    /// <summary>
    /// Hides the outline even when the brick was not selected.
    /// </summary>
    void RemoveSelected(Brick b) {
        if (selected.Contains(b)) {
            selected.Remove(b);
        }

        b.transform.HideBounds();
    }

    void ClearSelected() {
        // Entries may already be destroyed, and those are skipped.
        foreach (var b in selected) {
            if (b != null) {
                b.transform.HideBounds();
            }
        }
        selected.Clear();
    }

    /// <summary>
    /// Empties every list and destroys each Brick found in the scene. Destroy takes effect at the
    /// end of the frame, so the transform calls after it still reach the object.
    /// </summary>
    public void ClearData() {
        #region clear all Bricks
        selected.Clear();
        copyList.Clear();
        targetLists.Clear();
        allBricks.Clear();
        possibleSet.Clear();
        oriEul.Clear();
        sDisV3.Clear();
        angleControl.Clear();
        foreach (Brick brick in FindObjectsOfType<Brick>()) {
            Destroy(brick.gameObject);
            Coordinate.Hide(brick.transform);
            brick.transform.HideBounds();
        }
        #endregion
    }

    /// <summary>
    /// Starts carrying a newly created brick as the only selected brick and the anchor. It gets a
    /// zero offset, a zero grab offset and an identity rotation to restore, and it is registered in
    /// AllBricks.
    /// </summary>
    public void SetCurrentPicked(Brick brick) {
        ClearSelected();
        sDisV3.Clear();
        oriEul.Clear();
        sDisV3.Add(Vector3.zero);
        AllBricks.Add(brick);
        AddSelected(brick);
        currentPicked = brick;
        localPickedPoint = Vector3.zero;
        currentOrginRotate = Quaternion.Euler(0, 0, 0);
        oriEul.Add(brick.transform.eulerAngles);
    }

    public Brick GetCurrentPicked() {
        return currentPicked;
    }

    //自动放平积木
    public float ToGround(Brick  brick) {
        float min = float.PositiveInfinity;
        foreach (Vector3 vertex in brick.boundingBox.GetRealtimeVertexs()) {
            min = vertex.y < min ? vertex.y : min;
        }
        return ground.position.y - min;
    }

    /// <summary>
    /// Rotates position about center. With center zero it rotates a stored offset vector.
    /// </summary>
    public static Vector3 RotateRound(Vector3 position, Vector3 center, Vector3 axis, float angle) {
        Vector3 point = Quaternion.AngleAxis(angle, axis) * (position - center);
        return center + point;
    }

    // a helper for axis
    bool isSegmentCircleIntersect(Vector2 a1, Vector2 a2, Vector2 o, float r) {
        var d1 = Vector2.Distance(a1, o);
        var d2 = Vector2.Distance(a2, o);

        if (d1 <= r || d2 <= r) {
            return true;
        }

        if ((a1.x < o.x && a2.x > o.x) || (a1.x > o.x && a2.x < o.x) || (a1.y < o.y && a2.y > o.y) || (a1.y > o.y && a2.y < o.y)) {
            var project = (Vector2)Vector3.Project(o - a1, a2 - a1);
            project += a1;
            var distance = Vector2.Distance(project, o);
            if (distance <= r) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Cell count truncated toward zero, plus a 2-cell margin away from zero. For example, 1.0 →
    /// 3+2=5 and -1.0 → -3-2=-5.
    /// </summary>
    float HandleSize(float x) {
        return (int)(x / unit) + (x >= 0 ? 2 : -2);
    }

    /// <summary>
    /// Sizes the ground from the brick positions. The extents start at 0, so the origin is always
    /// covered. They are taken in cells with a margin, kept at least ±20, and rounded outward to
    /// even counts. For example, bricks within ±1 give -20..20, a scale of 40 cells and a centre at
    /// 0.
    /// </summary>
    void SetGroundSize(Vector3 v) {
        int flagX = v.x >= 0 ? 1 : -1;
        int flagZ = v.z >= 0 ? 1 : -1;
        int xx = (int)(v.x / unit);
        int zz = (int)(v.z / unit);

        float xmax = 0;
        float xmin = 0;
        float zmin = 0;
        float zmax = 0;
        foreach (Brick brick in allBricks) {
            var brickx = brick.transform.position.x;
            var brickz = brick.transform.position.z;
            if (xmin > brickx) {
                xmin = brickx;
            }
            if (xmax < brickx) {
                xmax = brickx;
            }
            if (zmin > brickz) {
                zmin = brickz;
            }
            if (zmax < brickz) {
                zmax = brickz;
            }
        }

        var calcxmin = HandleSize(xmin);
        var groundminx = calcxmin < -20 ? calcxmin : -20;
        groundminx = groundminx % 2 == 0 ? groundminx : groundminx - 1;

        var calcxmax = HandleSize(xmax);
        var groundmaxx = calcxmax > 20 ? calcxmax : 20;
        groundmaxx = groundmaxx % 2 == 0 ? groundmaxx : groundmaxx + 1;

        var scalex = (groundmaxx - groundminx);
        var positionx = (groundmaxx + groundminx) / 2 * unit;

        var calczmin = HandleSize(zmin);
        var groundminz = calczmin < -20 ? calczmin : -20;
        groundminz = groundminz % 2 == 0 ? groundminz : groundminz - 1;

        var calczmax = HandleSize(zmax);
        var groundmaxz = calczmax > 20 ? calczmax : 20;
        groundmaxz = groundmaxz % 2 == 0 ? groundmaxz : groundmaxz + 1;

        var scalez = groundmaxz - groundminz;
        var positionz = (groundminz + groundmaxz) / 2 * unit;

        // The y scale stays near zero so the ground is a flat slab. The texture repeats once every
        // two cells.
        ground.transform.localScale = new Vector3(scalex, 0, scalez) * unit + Vector3.up * 0.001f;
        ground.transform.position = new Vector3(positionx, ground.transform.position.y, positionz);
        groundMaterial.SetTextureScale("_MainTex", new Vector2(scalex / 2, scalez / 2));
    }

    /// <summary>
    /// Puts the ground at 0 when there is a single brick or when every brick is selected, which
    /// includes the empty scene. Otherwise it goes to the lowest vertex of the unselected bricks,
    /// or of all bricks when down is true.
    /// </summary>
    public void SetGroundPosition(bool down = false) {
        var ymin = 9999f;
        if (allBricks.Count == 1) {
            ymin = 0;
        }
        // 已经全部被选中 这是搭建过程中经常性发生的情况
        else if (selected.Count == allBricks.Count) {
            ymin = 0;
        }
        else {
            foreach (Brick brick in AllBricks) {
                if (down || !selected.Contains(brick)) {
                    foreach (Vector3 vertex in brick.boundingBox.GetRealtimeVertexs()) {
                        ymin = vertex.y < ymin ? vertex.y : ymin;
                    }
                }
            }
        }

        ground.position = new Vector3(ground.position.x, ymin, ground.position.z);
    }

    /// <summary>
    /// Shift+C replaces the hidden clone cache with copies of the selection. Shift+V, allowed only
    /// when nothing is carried, builds new bricks from the cache and starts carrying them.
    /// </summary>
    void CopyPast() {
        // copy and past multi brick
        if (Input.GetKey(KeyCode.LeftShift)) {
            if (Input.GetKeyDown(KeyCode.C)) {
                if (selected.Count == 0) {
                    return;
                }

                // remove all cache :-)
                foreach (Brick b in copyList) {
                    Destroy(b.gameObject);
                }
                copyList.Clear();
                foreach (Brick brick in selected) {
                    var g = Instantiate(brick.gameObject);
                    var b = g.GetComponent<Brick>();
                    // Points the clone's bounding box at the clone itself.
                    b.boundingBox.SetBrick(b);

                    copyList.Add(b);

                    // 将原来的模型隐藏
                    g.SetActive(false);
                }

            } else if (Input.GetKeyDown(KeyCode.V)) {
                if (copyList.Count == 0) {
                    return;
                }

                // 如果当前有正在选中要搭建的
                if (currentPicked != null) {
                    return;
                }

                ClearSelected();
                // add all to selected and instantiate new ones
                foreach (Brick b in copyList) {
                    // The template is switched on before Instantiate so the copy starts active,
                    // then it is hidden again.
                    b.gameObject.SetActive(true);
                    var newBrick = Instantiate(b.gameObject).GetComponent<Brick>();
                    newBrick.boundingBox.SetBrick(newBrick);

                    foreach(FeaturePoint fp in newBrick.featurePoints) {
                        fp.SetBrick(newBrick);
                    }

                    AddSelected(newBrick);
                    AllBricks.Add(newBrick);
                    // Each pasted brick gets an unused port, which is then marked as used.
                    newBrick.port = angleControl.GetNotUsedPort(newBrick);
                    angleControl.AddUsedPort(newBrick);
                    // After the loop, the last pasted brick is the anchor.
                    currentPicked = newBrick;
                    b.gameObject.SetActive(false);
                }

                currentOrginRotate = currentPicked.transform.rotation;

                // the point in the center of the toll to rotat
                var point = Vector3.zero;
                foreach (Brick brick in selected) {
                    point += brick.transform.position;
                }
                point = point / selected.Count;
                // The grab point becomes the centroid of the pasted group.
                localPickedPoint = point - currentPicked.transform.position;//初始化 放置被选中积木的正中垂直方向上到相机最近的那一个点
                sDisV3.Clear();
                oriEul.Clear();
                foreach (Brick brick in selected) {
                    sDisV3.Add(brick.transform.position - currentPicked.transform.position);
                    oriEul.Add(brick.transform.eulerAngles);
                }
            }
        }
    }

    /// <summary>
    /// Handles keyboard input for the selection. When idle, a key turns the selection 90° about its
    /// centroid and undoes the turn if the Lua check reports an overlap. While carrying, a key
    /// turns the group about the grab point and updates the stored offsets and angles, so the next
    /// drag frame keeps the turn.
    /// </summary>
    void OnKeyPressed() {
        Vector3 point = Vector3.zero;
        var axis = GetWSAxis();
        if (currentPicked == null) {
            var rotateAxis = Vector3.zero;
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) {
                // rotate the selected 90 degree around the axis
                rotateAxis = Vector3.down;
            } else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) {
                rotateAxis = Vector3.up;
            } else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) {
                rotateAxis = axis;
            } else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) {
                rotateAxis = -axis;
            } else if (Input.GetKeyDown(KeyCode.R)) {
                // reset
                for (int i = 0; i < selected.Count; i++) {
                    selected[i].transform.eulerAngles = Vector3.zero;
                    // oriEul can be shorter than selected when nothing is carried, so it is
                    // guarded.
                    if (i < oriEul.Count) {
                        oriEul[i] = Vector3.zero;
                    }
                }
            } else if (Input.GetKeyDown(KeyCode.Delete)) {
                foreach (Brick brick in selected) {
                    angleControl.RemoveUsedPort(brick);
                    AllBricks.Remove(brick);
                    Destroy(brick.gameObject);
                }

                if (selected.Count > 0) {
                    angleControl.HideCoordinate();
                }
                selected.Clear();
                SetGroundPosition();
            }

            // A zero axis means no rotation key was pressed this frame.
            if (!Vector3.zero.Equals(rotateAxis)) {
                foreach (Brick brick in selected) {
                    point += brick.transform.position;
                }
                // Pivot is the centroid of the selected positions.
                point = point / selected.Count;

                foreach (Brick brick in selected) { // or child brick can't be move around axis
                    brick.transform.RotateAround(point, rotateAxis, 90);
                }

                overlapCount = false;
                LuaManager.instance.DoString(@"
                require('Scripts/Lua/RobotBuild/FixBuild')
                CheckOverlap()");

                if (overlapCount) {
                    foreach (Brick brick in selected) {  // or child brick can't be move around axis
                        brick.transform.RotateAround(point, rotateAxis, -90);
                    }
                }
                SetGroundPosition(true);
            }
        } else {
            // the rotate point
            point = currentPicked.transform.position + localPickedPoint;

            var rotateAxis = Vector3.zero;
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) {
                // rotate the selected 90 degree around the axis
                rotateAxis = Vector3.down;
            } else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) {
                rotateAxis = Vector3.up;
            } else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) {
                rotateAxis = axis;
            } else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) {
                rotateAxis = -axis;
            } else if (Input.GetKeyDown(KeyCode.R)) {
                // reset
                for (int i = 0; i < oriEul.Count; i++) {
                    selected[i].transform.eulerAngles = Vector3.zero;
                    oriEul[i] = Vector3.zero;
                }
                currentOrginRotate = currentPicked.transform.rotation;
                localPickedPoint = Vector3.zero;
            } else if (Input.GetKeyDown(KeyCode.Delete)) {
                foreach (Brick brick in selected) {
                    angleControl.RemoveUsedPort(brick);
                    AllBricks.Remove(brick);
                    Destroy(brick.gameObject);
                }

                selected.Clear();
                currentPicked = null;
                SetGroundPosition();
            }

            if (!Vector3.zero.Equals(rotateAxis)) {
                var index = 0;
                foreach (Brick brick in selected) { // or child brick can't be move around axis
                    brick.transform.RotateAround(point, rotateAxis, 90);
                    // Offsets are rotated the same way so that the per-frame layout rebuild
                    // reproduces the turn.
                    sDisV3[index] = RotateRound(sDisV3[index], Vector3.zero, rotateAxis, 90);
                    oriEul[index++] = brick.transform.eulerAngles;
                }

                // For these single-axis vectors, Euler(axis·90) is a 90° turn about that axis, or
                // -90° for the negated vector.
                localPickedPoint = Quaternion.Euler(rotateAxis * 90) * localPickedPoint;
                // The new anchor rotation becomes the one restored each frame.
                currentOrginRotate = currentPicked.transform.rotation;
                SetGroundPosition();
            }
        }
    }

    /// <summary>
    /// Deletes the selection and frees its ports. Unlike the Delete key, it leaves the ground where
    /// it is.
    /// </summary>
    public void Delete() {
        foreach (Brick brick in selected) {
            angleControl.RemoveUsedPort(brick);
            AllBricks.Remove(brick);
            Destroy(brick.gameObject);
        }

        if (selected.Count > 0) {
            angleControl.HideCoordinate();
        }
        selected.Clear();
    }

    /// <summary>
    /// Turns every selected brick except centor about point and axis.
    /// </summary>
    public void DragAngle(Vector3 point, Vector3 axis, float angle, Brick centor) {
        foreach (Brick brick in selected) {
            if (!brick.Equals(centor)) {
                brick.transform.RotateAround(point, axis, angle);
            }
        }
    }

    /// <summary>
    /// Runs the Lua overlap check. On an overlap, each selected brick found in dragData gets back
    /// its local position ([0]) and local euler angles ([1]). It returns true when it rolled back.
    /// </summary>
    public bool DragAngleEnd(Dictionary<Brick, Vector3[]> dragData) {
        overlapCount = false;
        LuaManager.instance.DoString(@"
                require('Scripts/Lua/RobotBuild/FixBuild')
                CheckOverlap()");
        if (overlapCount) {
            foreach (Brick brick in selected) {
                if (dragData.ContainsKey(brick)) {
                    brick.transform.localPosition = dragData[brick][0];
                    brick.transform.localEulerAngles = dragData[brick][1];
                }
            }
        }
        return overlapCount;
    }

    /// <summary>
    /// Returns the world horizontal axis at right angles to the view's main horizontal direction,
    /// and W and S turn about it. For example, forward (0.2,-0.5,0.9) has |x|&lt;|z| with z&gt;0,
    /// which gives left. A view straight down, with x=z=0, gives right.
    /// </summary>
    Vector3 GetWSAxis() {
        var forward = cam.transform.forward;
        if (Mathf.Abs(forward.x) >= Mathf.Abs(forward.z) && forward.x > 0) {
            return Vector3.forward;
        } else if (Mathf.Abs(forward.x) >= Mathf.Abs(forward.z) && forward.x < 0) {
            return Vector3.back;
        } else if (Mathf.Abs(forward.x) <= Mathf.Abs(forward.z) && forward.z > 0) {
            return Vector3.left;
        } else {
            return Vector3.right;
        }
    }

    void OnGUI() {
        if (glDraw) {
            // GL.LoadOrtho takes coordinates from 0 to 1, so the pixel corners are divided by the
            // screen size.
            Vector2 startP = new Vector2(glDrawStartV2.x / Screen.width, glDrawStartV2.y / Screen.height);
            Vector2 endP = new Vector2(glDrawEndV2.x / Screen.width, startP.y);
            Vector2 endP2 = new Vector2(endP.x, glDrawEndV2.y / Screen.height);
            Vector2 startP2 = new Vector2(startP.x, endP2.y);

            GL.PushMatrix();
            mat.SetPass(0);
            GL.LoadOrtho();

            GL.Begin(GL.LINES);
            GL.Color(Color.green);
            GL.Vertex(startP);
            GL.Vertex(endP);

            GL.Vertex(endP);
            GL.Vertex(endP2);

            GL.Vertex(endP2);
            GL.Vertex(startP2);

            GL.Vertex(startP2);
            GL.Vertex(startP);
            GL.End();

            GL.PopMatrix();

        }
    }

    /// <summary>
    /// True when the brick's pivot on screen lies strictly inside the rubber band, whichever way it
    /// was dragged.
    /// </summary>
    bool IsInBox(Transform transform) {
        var screen = (Vector2)cam.WorldToScreenPoint(transform.position);
        return (screen.x > glDrawStartV2.x && screen.x < glDrawEndV2.x || screen.x > glDrawEndV2.x && screen.x < glDrawStartV2.x)
            && (screen.y < glDrawStartV2.y && screen.y > glDrawEndV2.y || screen.y < glDrawEndV2.y && screen.y > glDrawStartV2.y);
    }

    public List<Brick> AllBricks { get => allBricks; set => allBricks = value; }
}
