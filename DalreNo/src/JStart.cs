/*
 * Start point that sets itself as the parent of its child CollisionEvents and shows its score. The
 * robot's first departure after start marks it Done, shows a two-second message and adds a
 * positive score to the car. Reset reactivates it.
 */
using UnityEngine;

public class JStart : StartingPoint
{
    public int defaultScore = 40;
    public BottomCollision taskCube;
    private void Start()
    {
        score = defaultScore;
        CollisionEvent[] collisionEvents = GetComponentsInChildren<CollisionEvent>();
        foreach (var item in collisionEvents)
        {
            item.SetParent(this);
        }
        TextMesh textMesh = GetComponentInChildren<TextMesh>();
        if (textMesh)
        {
            textMesh.anchor =TextAnchor.MiddleCenter;
            // The plus sign is added only for positive scores: 40 gives "+40", 0 gives "0", and -5
            // gives "-5". The text is green for zero or more.
            textMesh.text = string.Concat(score > 0 ? "+" : "", score.ToString());
            textMesh.color = score >= 0 ? Color.green : Color.red;
            textMesh.tabSize = 4;
            textMesh.fontSize = 50;
            textMesh.characterSize = 0.1f;
        }
    }
    public override void RoboLeave()
    {
        if (start && eState.Equals(EvenState.NotStarted))
        {
            // Marking Done means only the first departure counts.
            eState = EvenState.Done;
            MsgBox.ShowMsg(T("Rescue success") + score, 2.0f);
            // Zero or negative scores are not added to the car.
            if (score > 0)
            {
                CarHJ.GetInstance().score += score;
            }
        }
    }

    public override void ResetEvent()
    {
        gameObject.SetActive(true);
        eState = EvenState.NotStarted;
        if (taskCube)
        {
            taskCube.ResetBottom();
        }
    }
}
