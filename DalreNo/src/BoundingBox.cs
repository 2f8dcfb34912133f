/*
 * Tests whether two bricks' boxes overlap as seen by a camera. Each BoundingBox keeps eight local
 * corners and turns them into world positions with its brick's rotation and position.
 * IntersectOnScreen then projects both corner sets to screen pixels. A cheap axis-aligned
 * rectangle test rejects clear misses first. Otherwise each set is reduced to a convex hull by a
 * Graham-style scan, and the hulls are compared by projecting them onto the edge normals of both.
 * The arrays and lists on each instance are reused buffers, so what these methods return is shared
 * and is overwritten by the next call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoundingBox
{
    /// <summary>包围盒顶点</summary>
    public Vector3[] vertexs;
    /// <summary>包围盒的父级零件</summary>
    Brick brick;
    /// <summary>赶在的BoundingBox顶点</summary>
    Vector3[] realtimeVertexs;
    /// <summary>包围盒顶点基于屏幕空间</summary>
    Vector2[] worldToScreenPoint;
    /// <summary>各个顶点基于第一个的角度</summary>
    List<Point> sortPoints;
    /// <summary>凸包顶点</summary>
    List<Vector2> convexHull;
    /// <summary>上次获取实时顶点的时间(秒)</summary>
    float lastGetTime;


    /// <summary>
    /// Buffers are sized for eight corners, matching the index range used by the projection loops.
    /// </summary>
    public BoundingBox(Brick parent)
    {
        brick = parent;
        realtimeVertexs = new Vector3[8];
        worldToScreenPoint = new Vector2[8];
        sortPoints = new List<Point>();
        convexHull = new List<Vector2>();
    }

    /// <summary>
    /// The buffers are allocated only when realtimeVertexs is null; an instance that already has
    /// them keeps their cached corners and hull, which are recomputed once the new pose fails the
    /// cache tests.
    /// </summary>
    public void SetBrick(Brick brick)
    {
        this.brick = brick;
        if (realtimeVertexs == null)
        {
            realtimeVertexs = new Vector3[8];
            worldToScreenPoint = new Vector2[8];
            sortPoints = new List<Point>();
            convexHull = new List<Vector2>();
        }
    }

    /// <summary>
    /// 获取实时顶点坐标
    /// </summary>
    /// <returns></returns>
    public Vector3[] GetRealtimeVertexs()
    {
        // vertexs must hold eight corners: index 6 is read here and the result buffer has eight
        // slots.
        Quaternion rotation = brick.transform.rotation;

        Vector3 position = brick.transform.position;
        Vector3 p1 = rotation * vertexs[0] + position;
        Vector3 p2 = rotation * vertexs[6] + position;

        // Cache test: only corners 0 and 6 are compared, and if both land where they did last time
        // the whole buffer is returned unchanged.
        if (p1.Equals(realtimeVertexs[0]) && p2.Equals(realtimeVertexs[6]))
        {
            return realtimeVertexs;
        }

        realtimeVertexs[0] = p1;
        // Corner 6 was already transformed above, so the loop reuses p2 instead of computing it
        // again.
        for (int i = 1; i<vertexs.Length; i++)
        {
            if (i == 6)
            {
                realtimeVertexs[i] = p2;
                continue;
            }
            realtimeVertexs[i] = rotation * vertexs[i] + position;
        }
        // The returned array is the cached buffer itself, so callers that write into it change
        // this box's cache.
        return realtimeVertexs;
        
    }

    /// <summary>
    /// 计算零件包围盒世界坐标在屏幕空间中的坐标
    /// </summary>
    /// <param name="posi"></param>
    /// <param name="cam"></param>
    /// <returns></returns>
    public Vector2[] GetWorldToScreenPoint(Vector3[] posi, Camera cam)
    {
        // Same two-corner cache test as GetRealtimeVertexs, against the last screen positions; the
        // Vector2 conversion drops the depth that WorldToScreenPoint returns.
        Vector2 p1 = cam.WorldToScreenPoint(posi[0]);
        Vector2 p2 = cam.WorldToScreenPoint(posi[6]);

        if (p1.Equals(worldToScreenPoint[0]) && p2.Equals(worldToScreenPoint[6])) {
            return worldToScreenPoint;
        }

        worldToScreenPoint[0] = p1;
        // posi needs at least eight entries, and only the first eight are projected.
        for (int i = 1; i < 8; i++) {
            if (i == 6){
                worldToScreenPoint[i] = p2;
                continue;
            }
            worldToScreenPoint[i] = cam.WorldToScreenPoint(posi[i]);
        }
        return worldToScreenPoint;
    }

    /// <summary>
    /// 计算被测值到包围盒最远点的距离
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="vs"></param>
    /// <returns></returns>
    public float GetMaxDis(Vector2 pos, Vector3[] vs)
    {
        // Distance is taken in 2D because each Vector3 converts to Vector2 and loses z; e.g. pos
        // (0,0) with (3,4,9) and (1,0,0) gives 5. An empty array gives 0.
        float maxDis = 0;
        foreach(Vector3 v3 in vs)
        {
            float newDis = Vector2.Distance(pos, v3);
            if (newDis > maxDis) {
                maxDis = newDis;
            }
        }
        return maxDis;
    }

    /// <summary>
    /// 投影轴重叠包围盒判定（屏幕空间）
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool IntersectOnScreen(BoundingBox other, Camera cam)
    {
        // Both arrays are the boxes' own caches, and the loops below overwrite them with screen
        // coordinates (z becomes 0), so afterwards each box's realtime buffer holds screen
        // positions.
        Vector3[] v1s = GetRealtimeVertexs();
        Vector3[] v2s = other.GetRealtimeVertexs();
        for (int i = 0; i < v1s.Length; i++) {
            Vector2 v2 = cam.WorldToScreenPoint(v1s[i]);
            v1s[i] = v2;
        }
        for (int i = 0; i < v2s.Length; i++) {
            Vector2 v2 = cam.WorldToScreenPoint(v2s[i]);
            v2s[i] = v2;
        }

        // Bounding-rectangle rejection runs before the costlier hull work.
        if (!Fast(v1s, v2s)){
            return false;
        }

        // Each hull is built into and cached by its own box, so left and right are separate lists.
        List<Vector2> left = CalculateConvexHull(v1s);
        List<Vector2> right = other.CalculateConvexHull(v2s);
        // The result is true only when neither hull finds a separating gap on its own edge normals.
        return SeparatingAxis(left, right) && SeparatingAxis(right, left);
    }

    /// <summary>
    /// 快速判断两个包围盒的投影是否可能交叉
    /// </summary>
    /// <param name="v1s"></param>
    /// <param name="v2s"></param>
    /// <returns></returns>
    bool Fast(Vector3[] v1s, Vector3[] v2s)
    {
        // Both arrays need at least one element: index 0 seeds the mins and maxes of both boxes,
        // and later indexes are read only while they exist in that array.
        float v1MinX = 0, v1MinY = 0, v2MinX = 0, v2MinY = 0, v1MaxX = 0, v1MaxY = 0, v2MaxX = 0, v2MaxY = 0;
        for (int i = 0; i < Mathf.Max(v1s.Length, v2s.Length); i++)
        {
            if (i == 0)
            {
                v1MinX = v1s[i].x;
                v1MaxX = v1s[i].x;
                v1MinY = v1s[i].y;
                v1MaxY = v1s[i].y;
                v2MinX = v2s[i].x;
                v2MaxX = v2s[i].x;
                v2MinY = v2s[i].y;
                v2MaxY = v2s[i].y;
                continue;
            }

            if (i < v1s.Length)
            {
                if (v1MinX > v1s[i].x) { v1MinX = v1s[i].x;}
                if (v1MinY > v1s[i].y) { v1MinY = v1s[i].y;}
                if (v1MaxX < v1s[i].x) { v1MaxX = v1s[i].x;}
                if (v1MaxY < v1s[i].y) { v1MaxY = v1s[i].y;}
            }

            if (i < v2s.Length)
            {
                if (v2MinX > v2s[i].x) { v2MinX = v2s[i].x;}
                if (v2MinY > v2s[i].y) { v2MinY = v2s[i].y;}
                if (v2MaxX < v2s[i].x) { v2MaxX = v2s[i].x;}
                if (v2MaxY < v2s[i].y) { v2MaxY = v2s[i].y;}
            }
        }
        // Because of >= and <=, rectangles that only touch count as separate; e.g. box 1 with x in
        // [0,10] and box 2 with x in [10,20] gives v1MaxX <= v2MinX and returns false.
        if (v1MinX >= v2MaxX || v1MaxX <= v2MinX || v1MinY >= v2MaxY || v1MaxY <= v2MinY) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 判断包围盒之间是否相重叠
    /// </summary>
    /// <param name="points"></param>
    /// <param name="sides"></param>
    /// <returns></returns>
    bool SeparatingAxis(List<Vector2> points, List<Vector2> sides)
    {
        //求出点1和点2在二维空间中投影向量的范围
        Vector2[] p = new Vector2[2];
        //求出关键点1和关键点2在二维空间中投影向量的范围
        Vector2[] s = new Vector2[2];

        // sides supplies the axes, one per edge i to i+1, with the last edge closing back to
        // sides[0]; true means no edge of sides separates the two point sets.
        for (int i = 0; i < sides.Count; i++)
        {
            Vector2 verticalVector = Vector2.zero;
            if (i == sides.Count - 1) {
                verticalVector = sides[0] - sides[i];
            }
            else{
                verticalVector = sides[i + 1] - sides[i];
            }
            // Rotating (x, y) to (-y, x) gives the edge normal; e.g. edge (3,1) becomes (-1,3).
            // The normal is left unnormalized because GetPoint handles the scale.
            verticalVector.Set(-verticalVector.y, verticalVector.x);

            // Projections are vectors along the axis, ordered by x with y breaking ties; on a
            // vertical axis every projection has x = 0, so the y tie-break alone picks the min and
            // max.
            for (int n = 0; n < points.Count; n++)
            {
                if (n == 0)
                {
                    p[0] = p[1] = GetPoint(verticalVector, points[n]);
                    continue;
                }
                Vector2 np = GetPoint(verticalVector, points[n]);
                if (np.x < p[0].x) { 
                    p[0] = np;
                } else if(np.x == p[0].x && np.y < p[0].y) { 
                    p[0] = np;
                }
                if (np.x > p[1].x) { 
                    p[1] = np;
                } else if(np.x == p[1].x && np.y > p[1].y) {
                    p[1] = np;
                }
            }

            //各自求出投影范围
            for (int n = 0; n < sides.Count; n++)
            {
                if (n == 0)
                {
                    s[0] = s[1] = GetPoint(verticalVector, sides[n]);
                    continue;
                }
                Vector2 ns = GetPoint(verticalVector, sides[n]);
                if (ns.x < s[0].x) { 
                    s[0] = ns;
                } else if(ns.x == s[0].x && ns.y < s[0].y) { 
                    s[0] = ns;
                }
                if (ns.x > s[1].x) { 
                    s[1] = ns;
                } else if(ns.x == s[1].x && ns.y > s[1].y) {
                    s[1] = ns;
                }
            }

            //如果不相交则返回false
            if (p[0].x > s[1].x || p[1].x < s[0].x)
            {
                return false;
            }

            //换轴的相交情况处理
            if (p[0].x == s[1].x && p[0].y > s[1].y)
            {
                return false;
            }
            if (p[1].x == s[0].x && p[1].y < s[0].y) 
            {
                return false;
            }
        }
        return true;

    }

    /// <summary>
    /// 计算投影
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    Vector2 GetPoint(Vector2 vector, Vector2 point)
    {
        // Projects point onto the line through the origin along vector. A vertical axis, or a zero
        // vector, gives (0, point.y) and a horizontal one gives (point.x, 0). Example: vector
        // (1,1) and point (2,0) give dot 2 / 1.414 = 1.414, times (0.707, 0.707), which is (1,1).
        if(vector.x == 0)
        {
            return Vector2.up * point.y;
        }

        if (vector.y == 0)
        {
            return Vector2.right * point.x;
        }

        return Vector2.Dot(vector, point) / vector.magnitude * vector.normalized;
    }
    
    /// <summary>
    /// 计算屏幕空间中的凸包
    /// </summary>
    /// <returns></returns>
    public List<Vector2> CalculateConvexHull(Vector3[] vertex)
    {
        // The pivot is the vertex with the lowest y; on ties the earliest wins because the
        // comparison is strict.
        Vector3 p = vertex[0];
        foreach(Vector3 p1 in vertex)
        {
            if (p.y > p1.y) {
                p = p1;
            }
        }
        // The cached hull is reused whenever its first point is the new lowest point, even if the
        // other points moved.
        if (convexHull != null && convexHull.Count > 0) {
            Vector2 screenBottom = convexHull[0];
            if (p.x == screenBottom.x && p.y == screenBottom.y) {
                return convexHull;
            }
        }
        
        convexHull.Clear();
        sortPoints.Clear();

        // Vertices equal to the pivot are skipped. At least one vertex must differ from it, or
        // sortPoints[0] below throws.
        for (int i = 0; i < vertex.Length; i++)
        {
            if(vertex[i].Equals(p))
            {
                continue;
            }
            // Vector2.Angle is unsigned (0 to 180), which is enough here because no vertex lies
            // below the pivot.
            float angle = Vector2.Angle(vertex[i] - p, Vector2.right);
            sortPoints.Add(new Point(vertex[i], angle));
        }
        sortPoints.Sort((x, y) => { return x.angle.CompareTo(y.angle); });
        convexHull.Add(p);
        convexHull.Add(sortPoints[0].v);
        // i advances only when AddPoint accepts the point; on a clockwise turn the last hull point
        // is popped and the same point is tried again.
        for (int i = 1; i < sortPoints.Count;)
        {
            if (AddPoint(convexHull, sortPoints[i].v))
            {
                i++;
            }
        }
        return convexHull;
    }

    /// <summary>
    /// Cross product of the last hull edge and the edge to newPoint. Example: with hull (0,0),(2,0)
    /// and new point (2,2), pre is (2,0), cur is (0,2) and the cross is 4, so the point is
    /// appended. A new point (3,-1) gives -2 and pops (2,0).
    /// </summary>
    bool AddPoint(List<Vector2> tu, Vector2 newPoint)
    {
        // Once pops leave only the pivot, the point is added without a turn test.
        if (tu.Count == 1)
        {
            tu.Add(newPoint);
            return true;
        }
        Vector2 preVector = tu[tu.Count - 1] - tu[tu.Count - 2];
        Vector2 curVector = newPoint - tu[tu.Count - 1];
        float corssValue = preVector.x * curVector.y - preVector.y * curVector.x;
        if (corssValue < 0)
        {
            tu.RemoveAt(tu.Count - 1);
            return false;
        }
        if (corssValue > 0)
        {
            tu.Add(newPoint);
            return true;
        }
        else {
            // For a collinear point the new point replaces the last one, so the hull keeps only
            // the far end of a straight run.
            tu[tu.Count - 1] = newPoint;
            return true;
        }
    }

    /// <summary>
    /// Pairs a screen vertex with its angle from the pivot; the angle is used only as the sort key
    /// for the hull scan.
    /// </summary>
    public class Point
    {
        public Vector2 v;
        public float angle;
        public Point(Vector2 v, float angle) {
            this.v = v;
            this.angle = angle;
        }
    }
}
