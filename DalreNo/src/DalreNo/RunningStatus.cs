namespace DalreNo
{
    /// <summary>
    /// A task's status in WLJJTaskControler's table, with the numbers TaskList.SetStatus shows
    /// (XCZXTaskControler uses the same numbers): 0 forbidden, 1 allowed, 2 running,
    /// 3 done, 4 failed or unused.
    /// </summary>
    public enum RunningStatus
    {
        ToBeClosed = 0,
        ToBeStarted = 1,
        ToBeStoped = 2,
        ToBePaused = 3,
        NotFinished = 4
    }
}
