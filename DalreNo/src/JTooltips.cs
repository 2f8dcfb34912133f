/*
 * Gives each widget in the serialized list a hover handler that shows a tooltip chosen by the
 * hovered object's name. Most names go to UITooltip, with a leading newline and indent on the
 * text. Names ending in U, plus UnfoldAll and FoldAll, go to UGUIToolTip, which is also hidden by
 * name when the hover ends. The Start and Debug cases look up PythonControl each time they are
 * hovered, so their text follows whether a run or a debug session is active.
 */
using UnityEngine;


public class JTooltips : Translatable
{

	/// <summary>
	/// Assigned in the Inspector; a widget's GameObject name must match one of the cases in
	/// OnToolTips, or hovering it shows nothing.
	/// </summary>
	[SerializeField] UIWidget[] widgets = null;

    // Use this for initialization
    void Start()
    {
        foreach (UIWidget w in widgets)
        {
            // Plain assignment replaces any onTooltip handler already set on that listener rather
            // than adding to it.
            UIEventListener.Get(w.gameObject).onTooltip = OnToolTips;
        }
		
	}

    /// <summary>
    /// state is true when the hover starts and false when it ends; the text shown is the key passed
    /// through T.
    /// </summary>
    private void OnToolTips(GameObject go, bool state)
    {
		if (state)
		{
			switch (go.name) {
				case "Start":
					PythonControl pc = FindObjectOfType<PythonControl>();
					if (pc)
					{
						// Shows Stop only while running outside debug mode; during a debug
						// session, or when no PythonControl exists, the Start text is shown.
						if (pc.running && !pc.debug)
						{
							UITooltip.Show(string.Format("\n   {0}", T("Stop simulation")));
						}
						else
							UITooltip.Show(string.Format("\n   {0}", T("Start simulation")));
					}
					else
						UITooltip.Show(string.Format("\n   {0}", T("Start simulation")));
					break;
				case "Maps":
					UITooltip.Show(string.Format("\n   {0}", T("Select map")));
					break;
				case "Delete":
					UITooltip.Show(string.Format("\n   {0}", T("Delete brick")));
					break;
				case "Save":
					UITooltip.Show(string.Format("\n   {0}", T("Save robot")));
					break;
				case "Load":
					UITooltip.Show(string.Format("\n   {0}", T("Load robot")));
					break;
				case "Freeze":
					UITooltip.Show(string.Format("\n   {0}", T("freeze")));
					break;
				case "UnFreeze":
					UITooltip.Show(string.Format("\n   {0}", T("unfreeze")));
					break;
				case "Simulation":
					UITooltip.Show(string.Format("\n   {0}", T("Simulation")));
					break;
				case "Time":
					UITooltip.Show(string.Format("\n   {0}", T("Simulation time")));
					break;
				case "Score":
					UITooltip.Show(string.Format("\n   {0}", T("Task score")));
					break;
				case "SensorData":
					UITooltip.Show(string.Format("\n   {0}", T("Data panel")));
					break;
				case "Debug":
					PythonControl pc1 = FindObjectOfType<PythonControl>();
					if (pc1)
					{
						// Only the debug flag matters here, so a non-debug run still shows Start
						// debug.
						if (pc1.debug)
						{
							UITooltip.Show(string.Format("\n   {0}", T("Stop debug")));
						}
						else
							UITooltip.Show(string.Format("\n   {0}", T("Start debug")));
					}
					else
						UITooltip.Show(string.Format("\n   {0}", T("Start debug")));
					break;
				case "Open":
					UITooltip.Show(string.Format("\n   {0}", T("Load robot")));
					break;
				case "Program":
					UITooltip.Show(string.Format("\n   {0}", T("Program")));
					break;
				case "Back":
					UITooltip.Show(string.Format("\n   {0}", T("Back ")));
					break;
				case "Back2":
					UITooltip.Show(string.Format("\n   {0}", T("Back ")));
					break;
				case "Build":
					UITooltip.Show(string.Format("\n   {0}", T("Build Robot")));
					break;
				case "SelectCar":
					UITooltip.Show(string.Format("\n   {0}", T("Select Robot")));
					break;
				case "SearchCancel":
					UITooltip.Show(string.Format("\n   {0}", T("Cancel search")));
					break;
				case "LoadProgram":
					UITooltip.Show(string.Format("\n   {0}", T("Load program from file")));
					break;
				case "SaveProgram":
					UITooltip.Show(string.Format("\n   {0}", T("Save program")));
					break;
				case "MapBuild":
					UITooltip.Show(string.Format("\n   {0}", T("DesignButton")));
					break;
				// From here on, the text goes to UGUIToolTip as is, without the newline and indent
				// prefix used above.
				case "BackU":
					UGUIToolTip.ShowTips(T("Back "));
					break;
				case "BuildU":
					UGUIToolTip.ShowTips(T("Build Robot"));
					break;
				case "ProgramU":
					UGUIToolTip.ShowTips(T($"Program"));
					break;
				case "SimulationU":
					UGUIToolTip.ShowTips(T($"Simulation"));
					break;
				case "SaveU":
					UGUIToolTip.ShowTips(T("Save program"));
					break;
				case "OpenU":
					UGUIToolTip.ShowTips(T("Load program"));
					break;
				case "UnfoldAll":
					UGUIToolTip.ShowTips(T("Expand all"));
					break;
				case "FoldAll":
					UGUIToolTip.ShowTips(T("Collapse all"));
					break;
				case "MapBuildU":
					UGUIToolTip.ShowTips(T("DesignButton"));
					break;

			}
		}
		else
		{
			// Only the UGUIToolTip names are hidden here; the UITooltip cases above get no hide
			// call in this method.
			switch (go.name)
			{
				case "BackU":
					UGUIToolTip.HideTips();
					break;
				case "BuildU":
					UGUIToolTip.HideTips();
					break;
				case "ProgramU":
					UGUIToolTip.HideTips();
					break;
				case "SimulationU":
					UGUIToolTip.HideTips();
					break;
				case "SaveU":
					UGUIToolTip.HideTips();
					break;
				case "OpenU":
				case "UnfoldAll":
				case "FoldAll":
				case "MapBuildU":
					UGUIToolTip.HideTips();
					break;
			}
		}
	}
}
