/*
 * Per-brick link record: its Brick and that brick's BuildTrigger cubes.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinkInfo : MonoBehaviour {
    public Brick brick;
    public HashSet<BuildTrigger> buildTriggers = new HashSet<BuildTrigger>();
}
