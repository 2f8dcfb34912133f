/*
 * Finish marker worth 10 points whose first trigger entry after start, while still NotStarted,
 * marks it Done, adds the score to the shared total and calls OnStartClicked(false) on the
 * PythonControl.
 */
using UnityEngine;

public class EndPoint : SignBase {
    void Start() {
        score = 10;
    }

    #region 接口实现
    public override void Init() {
        base.Init();
        eState = EvenState.NotStarted;
    }
    #endregion

    private void OnTriggerEnter(Collider other) {
        // The NotStarted check plus setting Done makes the score count once per run.
        if (start && eState == EvenState.NotStarted) {
			isEventStart_AICam = false;
            eState = EvenState.Done;
            CarHJ.GetInstance().score += this.score;
            FindObjectOfType<PythonControl>().OnStartClicked(false);
        }
    }
}
