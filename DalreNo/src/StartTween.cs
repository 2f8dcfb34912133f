/*
 * Plays a looping sequence over g1 until a CarHJ instance exists. Every half second it hides the
 * previous item and shows the next, wrapping at the end. Once the instance appears, it hides pObj
 * and all of g1 and clears run, so the loop stops for good.
 */
using UnityEngine;

public class StartTween : MonoBehaviour
{
    [SerializeField]
    GameObject[] g1;
    [SerializeField]
    bool run = true;
    [SerializeField]
    GameObject pObj;
    int index = 0;
    float time;
    // Use this for initialization
    void Start()
    {
        foreach (var item in g1)
        {
            if (item)
            {
                item.SetActive(false);
            }
        }
        if (CarHJ.GetInstance())
        {
            pObj.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (run)
        {
            if (CarHJ.GetInstance() != null)
            {
                pObj.SetActive(false);
                foreach (var item in g1)
                {
                    if (item)
                    {
                        item.SetActive(false);
                    }
                }
                run = false;
                return;
            }
            // A null or empty g1 stops here before any indexing.
            if (g1 == null || g1.Length == 0) return;
            time += Time.deltaTime;
            if (time > 0.5f)
            {
                // With three items, the first step hides g1[2] and shows g1[0], then index moves
                // to 1.
                if (index == 0)
                {
                    g1[g1.Length - 1].gameObject.SetActive(false);
                }
                else
                {
                    g1[index - 1].gameObject.SetActive(false);
                }
                g1[index++].SetActive(true);
                time = 0;
                if (index >= g1.Length)
                {
                    index = 0;
                }
            }

        }
    }
}
