using System.Collections.Generic;

/// <summary>
/// The port popup of the brick panel: NGUI's popup list that also knows which of its ports are
/// already taken. Taken ports stay in the list, shown marked; picking one moves the port to the
/// selected brick (AngleControl.AddUsedPort frees it from the other brick).
/// </summary>
public class ZMUIPopupList : UIPopupList
{
    /// <summary>
    /// The items shown marked as in use; empty when none is.
    /// </summary>
    public List<string> usedPorts = new List<string>();

    public void SetUsedPorts(List<string> ports)
    {
        usedPorts = ports == null ? new List<string>() : new List<string>(ports);
    }
}
