/*
 * Gathers every MeshRenderer under the listed objects once in Start. Then, on each physics step,
 * it moves an alpha pointer up toward AlphaMax and back down toward AlphaMin, writing pointer /
 * 255 as the alpha of all gathered materials so they pulse together.
 */
using System.Collections.Generic;
using UnityEngine;
public class ZHJNwallflash : MonoBehaviour
{
    public List<GameObject> gos;
    List<MeshRenderer> Meshlist = new List<MeshRenderer>();
    MeshRenderer[] Meshs;
    [Range(0, 500)]
    public float flashSpeed = 200f;
    [Range(0, 255)]
    public float AlphaMin = 100f;
    [Range(0, 255)]
    public float AlphaMax = 255f;

    [SerializeField]
    private float pointer;
    private bool direction = true;
    private float changeLength;
    private void Start()
    {
        for (int i = 0; i < gos.Count; i++)
        {
            foreach (var item in gos[i].GetComponentsInChildren<MeshRenderer>())
            {
                Meshlist.Add(item);
            }
        }
        Meshs = Meshlist.ToArray();
    }
    private void FixedUpdate()
    {
        if (Meshs.Length != 0)
        {
            // In FixedUpdate, deltaTime is the fixed step, so at 200 with a 0.02 s step the
            // pointer moves 4 per call and a sweep from 100 to 255 takes about 39 calls.
            changeLength = Time.deltaTime * flashSpeed;
            if (direction)
            {
                if (pointer < AlphaMax)
                {
                    pointer += changeLength;   
                }
                else
                {    
                    direction = false;
                }
            }
            else
            {
                if (pointer > AlphaMin)
                {
                    pointer -= changeLength;
                }
                else
                {
                   direction = true;
                }
            }
            // The RGB comes from the first renderer, so every renderer is given that renderer's
            // colour with the new alpha.
            var color = Meshs[0].material.color;
            color.a = pointer / 255;
            for (int i = 0; i < Meshs.Length; i++)
            {
                Meshs[i].material.color = color;
            }
        }    
    }
}
