/*
 * Places each child of a target object in front of the main camera and saves a 150×150 PNG of the
 * screen for each one. Start runs the SaveBMP coroutine. For each child, SetPosition moves it
 * under the camera and SetSize steps it closer until its projected box leaves a 40–560 pixel
 * window. The coroutine then waits for the frame to finish and reads the screen into a texture.
 * The texture goes through PNG bytes into a System.Drawing bitmap, is resized and written to disk,
 * and the child is destroyed before the next one is handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using UnityEngine;

public class BitMapUtils : MonoBehaviour
{
    public bool stop;
    public Vector3 pos, rot, scale;
    /// <summary>
    /// Screen size is read once, when the component is created; every capture reads this same area,
    /// starting at the bottom-left pixel.
    /// </summary>
    private Rect rect = new Rect(0, 0, Screen.width, Screen.height);
    /// <summary>
    /// A single instance is reused by every yield, since it holds no state.
    /// </summary>
    private WaitForEndOfFrame frameEnd = new WaitForEndOfFrame();
    [SerializeField] private Transform target;

    private void Start()
    {
        StartCoroutine(SaveBMP());
    }

    /// <summary>
    /// Captures the whole screen under the target's name with spaces removed; Save60BMP writes PNG
    /// data whatever extension the path carries.
    /// </summary>
    private IEnumerator SaveTarget()
    {
        yield return frameEnd;
        Image image = Texture2D2Image(CaptureScreenshot2(rect));
        string path = "C:\\Users\\lorlevo\\Desktop\\bmp\\" + target.name.Replace(" ","") + ".bmp";
        Save60BMP(image, path);
    }

    private IEnumerator SaveBMP()
    {
        // The children are copied out first because SetPosition reparents each child to the
        // camera, which would change target's child list during a direct foreach.
        List<Transform> targets = new List<Transform>();
        foreach (Transform child in target)
        {
            targets.Add(child);
        }

        for (int i = 0; i < targets.Count; i++)
        {
            Transform t = targets[i];
            Utils.ToCenter(t);
            SetPosition(t);
            // ReadPixels reads what has been rendered, so the capture waits until the frame with
            // the new position and size has finished drawing.
            yield return frameEnd;
            Image image = Texture2D2Image(CaptureScreenshot2(rect));
            string path = "C:\\Users\\lorlevo\\Desktop\\bmp\\" + t.name.Trim() + ".png";
            Save60BMP(image, path);
            // The child is removed once saved, so it does not appear in the next capture.
            Destroy(t.gameObject);
            t = null;
        }
    }

    /// <summary>
    /// Converts the Unity texture to a System.Drawing image by encoding it to PNG bytes and
    /// decoding them again.
    /// </summary>
    private Image Texture2D2Image(Texture2D texture)
    {
        var pngData = texture.EncodeToPNG();
        return GetImage(pngData);
    }

    private void Save60BMP(Image image, string path)
    {
        // The full capture is stretched to exactly 150×150 with no aspect correction; a 1920×1080
        // capture is squeezed 12.8 times horizontally and 7.2 times vertically.
        var newBmsp = KiResizeImage(new Bitmap(image), 150, 150);
        newBmsp.Save(path, ImageFormat.Png);
    }

    public Image GetImage(byte[] byteArrayIn)
    {
        if (byteArrayIn == null)
        {
            return null;
        }
        using (var mStream = new MemoryStream(byteArrayIn))
        {
            // The decoded image is copied into a new Bitmap because an image from Image.FromStream
            // needs its stream kept open; the copy stays valid after the using block disposes the
            // stream.
            var image = new Bitmap(Image.FromStream(mStream));
            mStream.Flush();
            return image;
        }
    }

    /// <summary>
    /// Draws the whole source bitmap into a new newW×newH bitmap with bicubic filtering; any
    /// exception is swallowed and null is returned.
    /// </summary>
    public static Bitmap KiResizeImage(Bitmap bmp, int newW, int newH)
    {
        try
        {
            var b = new Bitmap(newW, newH);
            var g = System.Drawing.Graphics.FromImage(b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(bmp, new Rectangle(0, 0, newW, newH), new Rectangle(0, 0, bmp.Width, bmp.Height),
                System.Drawing.GraphicsUnit.Pixel);
            g.Dispose();
            return b;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Walks the transform tree depth-first and grows bounds to cover every Renderer's world
    /// bounds; objects without a Renderer add nothing but their children are still visited.
    /// </summary>
    private static void GetBounds(Transform target, ref Bounds bounds)
    {
        Renderer curRenderer = target.GetComponent<Renderer>();
        if (curRenderer != null)
        {
            // A zero-size box at the origin counts as empty, so the first renderer replaces it
            // instead of being merged with the origin point.
            if (bounds.center == Vector3.zero && bounds.size == Vector3.zero)
            {
                bounds = curRenderer.bounds;
            }
            else
            {
                bounds.Encapsulate(curRenderer.bounds);
            }
        }

        if (target.childCount > 0)
        {
            foreach (Transform child in target)
            {
                GetBounds(child, ref bounds);
            }
        }
    }

    /// <summary>
    /// Takes the child to world origin, enlarges it tenfold and parents it to the camera, then
    /// shifts it so its rendered centre sits 10 units along the camera's forward axis; exceptions
    /// are only logged.
    /// </summary>
    private void SetPosition(Transform target)
    {
        try
        {
            target.position = Vector3.zero;
            target.localScale = Vector3.one * 10;
            target.parent = Camera.main.transform;
            // The bounds are measured while the pivot is at the origin, so bounds.center is the
            // offset from the pivot to the rendered centre.
            Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
            GetBounds(target, ref bounds);
            Debug.Log(bounds.center);
            Vector3 d = Camera.main.transform.forward * 10 + Camera.main.transform.position;
            target.position = d;
            // With a centre offset of (0,1,0), the pivot lands at d − (0,1,0), which puts the
            // rendered centre exactly on d.
            target.position -= bounds.center;

            SetSize(target);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Projects the eight corners of the world bounds to screen pixels and, while all of them fit
    /// inside 40–560 on both axes, moves the object 0.05 units toward the camera and checks again
    /// recursively.
    /// </summary>
    private void SetSize(Transform target)
    {
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
        GetBounds(target, ref bounds);
        // The starting extremes are set so that the first projected corner replaces each of them.
        float left = 999999;
        float right = -9999999;
        float top = -100000000;
        float bottom = 100000000;
        float extentsX = bounds.extents.x;
        float extentsY = bounds.extents.y;
        float extentsZ = bounds.extents.z;
        // Sign combinations of the half-extents give the eight corners of the box relative to its
        // centre.
        Vector3[] forpointDirection = new Vector3[]
        {
            new Vector3(extentsX, extentsY, extentsZ),
            new Vector3(extentsX, extentsY, -extentsZ),
            new Vector3(extentsX, -extentsY, extentsZ),
            new Vector3(extentsX, -extentsY, -extentsZ),
            new Vector3(-extentsX, extentsY, extentsZ),
            new Vector3(-extentsX, extentsY, -extentsZ),
            new Vector3(-extentsX, -extentsY, extentsZ),
            new Vector3(-extentsX, -extentsY, -extentsZ),
        };
        foreach (Vector3 v3 in forpointDirection)
        {
            Vector3 pf = Camera.main.WorldToScreenPoint(v3 + bounds.center);
            if (pf.x > right)
            {
                right = pf.x;
            }

            if (pf.x < left)
            {
                left = pf.x;
            }

            if (pf.y > top)
            {
                top = pf.y;
            }

            if (pf.y < bottom)
            {
                bottom = pf.y;
            }
        }

        // Zero-size bounds stop the loop at once; otherwise it ends on the first step where a
        // corner passes outside the window.
        if (bounds.size != Vector3.zero && right <= 560 && left >= 40 && top <= 560 && bottom >= 40)
        {
            // Subtracting the camera's forward vector brings the object closer, so it grows on
            // screen.
            target.transform.position -= Camera.main.transform.forward * 0.05f;
            SetSize(target);
        }
    }

    private Texture2D CaptureScreenshot2(Rect rect)
    {
        // RGB24 without mipmaps matches a plain screen grab with no alpha.
        Texture2D tex = new Texture2D((int) rect.width, (int) rect.height, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();
        return tex;
    }
}
