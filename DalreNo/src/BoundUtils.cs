/*
 * Draws outline effects around Unity objects. Each target Transform gets one BoundEffect child,
 * cached in a static dictionary, which is fed either explicit points or an axis-aligned box built
 * by walking the target's renderers. GetBounds walks the hierarchy and grows one Bounds value.
 * GetCombineBounds applies it to a list of transforms to fill a single shared combined box, shown
 * by its own object at the scene root. Show calls create or reuse an effect and Hide calls switch
 * it off; the box variants also reapply the box one frame later through a coroutine on the
 * caller's MonoBehaviour.
 */
using System.Collections;
using System.Collections.Generic;
using MeshTools;
using UnityEngine;

public static class BoundUtils {
    /// <summary>
    /// Holds at most one effect per target, keyed by Transform reference. DeleteBounds only drops
    /// the entry and leaves the child object in place.
    /// </summary>
    private static Dictionary<Transform, BoundEffect> effects = new Dictionary<Transform, BoundEffect>();

    /// <summary>
    /// Makes a child named boundsGameObject at the target's origin with unit local scale, so it
    /// follows the target, and returns its BoundEffect; every caller here calls Init before
    /// SetEffect.
    /// </summary>
    private static BoundEffect InitBounds(Transform target) {
        return new GameObject {
            transform = {
                parent = target,
                localScale = Vector3.one,
                localPosition = Vector3.zero
            },
            name = "boundsGameObject"
        }.AddComponent<BoundEffect>();
    }

    /// <summary>
    /// Updates only a target that is already cached and ignores unknown targets. It uses
    /// RefreshEffect rather than SetEffect, then re-enables the renderer.
    /// </summary>
    public static void RefreshBound(Transform target, Vector3[] points, Color c) {
        if (effects.ContainsKey(target)) {
            BoundEffect effect = effects[target];
            effect.RefreshEffect(points, c);
            effect.renderer.enabled = true;
        }
    }

    public static void ShowBounds(this Transform target, Vector3[] points, Color c, MonoBehaviour monoBehaviour) {
        if (effects.ContainsKey(target)) {
            BoundEffect effect = effects[target];
            effect.SetEffect(points, c);
            effect.renderer.enabled = true;
        }
        else {
            // With no cache entry, a BoundEffect already somewhere under the target, such as one
            // left after DeleteBounds, is reused and cached instead of adding a second child.
            var temp = target.GetComponentInChildren<BoundEffect>();
            if (temp) {
                var effect = temp;
                effect.Init();
                effect.SetEffect(points, c);
                effect.renderer.enabled = true;
                effects.Add(target, effect);
            }
            else {
                var effect = InitBounds(target);
                effects.Add(target, effect);
                effect.Init();
                effect.SetEffect(points, c);
            }
        }
    }

    /// <summary>
    /// Measures the target's renderers in world space. The monoBehaviour is used only when a new
    /// effect is created, to run the one-frame-delayed reapply.
    /// </summary>
    public static void ShowBounds(Transform target, Color c, MonoBehaviour monoBehaviour) {
        // An all-zero Bounds is the empty marker GetBounds checks for, so the first renderer found
        // replaces it instead of being merged with the origin.
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
        GetBounds(target, ref bounds);

        if (effects.ContainsKey(target)) {
            BoundEffect effect = effects[target];
            effect.SetEffect(bounds, c);
        }
        else {
            BoundEffect effect = InitBounds(target);
            effects.Add(target, effect);
            effect.Init();
            effect.SetEffect(bounds, c);
            monoBehaviour.StartCoroutine(ShowDelay(target, bounds, effect, c));
        }
    }

    public static void DeleteBounds(Transform target) {
        if (effects.ContainsKey(target)) {
            effects.Remove(target);
        }
    }
    
    /// <summary>
    /// Applies the same box again after one frame. The box was captured when the coroutine started,
    /// so any movement of the target in that frame is not reflected.
    /// </summary>
    static IEnumerator ShowDelay(Transform target, Bounds bounds, BoundEffect effect, Color c) {
        yield return null;
        effect.SetEffect(bounds,c);
    }
    
    static IEnumerator ShowDelay(Vector3[] points, BoundEffect effect, Color c) {
        effect.Init();
        effect.SetEffect(points,c);
        yield return null;
    }

    public static void HideBounds(this Transform target) {
        if (effects.ContainsKey(target))
            effects[target].renderer.enabled = false;
    }

    /* combine */
    private static BoundEffect combineEffect;
    private static GameObject combineBoundsGameObject;
    private static Bounds combineBounds;

    /// <summary>
    /// Recomputes the combined box from scratch on every call. On the first call the shared object
    /// is created unparented, Init is not called, and the box is applied only by the coroutine one
    /// frame later; later calls reactivate the object and apply the box at once.
    /// </summary>
    public static void ShowCombineBounds(List<Transform> transforms, Color c, MonoBehaviour monoBehaviour) {
        GetCombineBounds(transforms);
        if (combineBoundsGameObject == null) {
            combineBoundsGameObject = new GameObject();
            combineBoundsGameObject.transform.localScale = Vector3.one;
            combineBoundsGameObject.transform.localPosition = Vector3.zero;
            combineBoundsGameObject.name = "boundsGameObject";
            combineEffect = combineBoundsGameObject.AddComponent<BoundEffect>();

            monoBehaviour.StartCoroutine(ShowDelay(combineBoundsGameObject.transform, combineBounds, combineEffect,c));
        }
        else {
            combineBoundsGameObject.SetActive(true);
            combineEffect.SetEffect(combineBounds, c);
        }
    }

    /// <summary>
    /// Grows the current combined box by one more subtree. It relies on ShowCombineBounds having
    /// run first, because combineEffect is assigned only there.
    /// </summary>
    public static void AddCombineBounds(Transform transforms, Color c) {
        GetBounds(transforms, ref combineBounds);
        combineEffect.SetEffect(combineBounds, c);
    }

    public static void HideCombineBounds() {
        if (combineBoundsGameObject != null)
            combineBoundsGameObject.SetActive(false);
    }

    /// <summary>
    /// Merges the target's own renderer bounds first, then each child subtree depth-first. Example:
    /// boxes spanning (0,0,0)–(2,2,2) and (1,1,1)–(4,3,3) combine to center (2,1.5,1.5) and size
    /// (4,3,3).
    /// </summary>
    public static void GetBounds(Transform target, ref Bounds bounds) {
        Renderer render = target.GetComponent<Renderer>();
        if (render != null) {
            if (bounds.center == Vector3.zero && bounds.size == Vector3.zero) {
                bounds = render.bounds;
            }
            else {
                bounds.Encapsulate(render.bounds);
            }
        }

        if (target.childCount > 0) {
            foreach (Transform transform in target) {
                GetBounds(transform, ref bounds);
            }
        }
    }

    /// <summary>
    /// Applies the same merge rule as GetBounds, but only to the target's own renderer; children
    /// are ignored.
    /// </summary>
    public static void GetBound(Transform target, ref Bounds bounds) {
        Renderer render = target.GetComponent<Renderer>();
        if (render != null) {
            if (bounds.center == Vector3.zero && bounds.size == Vector3.zero) {
                bounds = render.bounds;
            }
            else {
                bounds.Encapsulate(render.bounds);
            }
        }
    }

    private static void GetCombineBounds(List<Transform> transforms) {
        // Resets to the empty marker so the previous combined box does not carry over.
        combineBounds = new Bounds(Vector3.zero, Vector3.zero);
        foreach (Transform transform in transforms) {
            GetBounds(transform, ref combineBounds);
        }
    }
}
