/*
 * Builds a three-digit display at startup. Each entry of score indexes a prefab in Nums, and digit
 * i goes under child 2 - i, so score[0] lands under the third child. It runs only when score has
 * exactly three entries.
 */
using UnityEngine;

public class ScroeT : MonoBehaviour
{
	public GameObject[] Nums;
	public int[]  score;

	void Start () {
        if (score.Length == 3)
        {
			for (int i = 0; i < 3; i++)
			{
				GameObject newScore = GameObject.Instantiate(Nums[score[i]]);
				newScore.transform.parent = transform.GetChild(2 - i).transform;
				newScore.transform.localPosition = Vector3.zero;
				newScore.SetActive(true);
				newScore.transform.parent.localScale = 5 * Vector3.one;
			}

        }
	}
}
