namespace DalreNo
{
    /// <summary>
    /// The code WLJJTaskControler hands a task's SetTaskActive for each status, the codes
    /// XCZXTaskControler hands its stations: 1 running, 2 done, 3 may start, 0 forbidden.
    /// </summary>
    public enum ButtonAction
    {
        Start = 3,
        Restart = 1,
        Pause = 2,
        Close = 0
    }
}
