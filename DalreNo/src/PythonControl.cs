/*
 * Runs a learner's Python program, taken from the Lua global Program.python, in an embedded Python
 * engine and reports the outcome through Lua panels. Start prepares one engine and one scope that
 * every run reuses. OnStartClicked toggles between RunPy, which starts the car and runs the
 * rewritten program on a worker thread, and StopPy, which aborts the threads in RCU.threads, shows
 * the score and resets the car. Errors arrive through the catch in Run or through Handler watching
 * the log, and both pass UI work to Loom.QueueOnMainThread.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using UnityEngine.SceneManagement;
using System.Text;
using DalreNo;
using XLua;

public class PythonControl : Translatable
{
    private System.Threading.Thread thread = null;
    private Microsoft.Scripting.Hosting.ScriptSource source = null;
    private Microsoft.Scripting.Hosting.ScriptScope scope = null;
    private Microsoft.Scripting.Hosting.ScriptEngine engine = null;
    private string sc = null;

    public bool running = false;
    public bool debug = false;

    /// <summary>
    /// This holds the last Log-level message seen by Handler, and it is shown as the detail text of
    /// the recursion error.
    /// </summary>
    string recursionLog = null;
    int index = 0;

    void Start ()
    {
        // Handler is subscribed to the threaded log event, so it also sees messages logged from
        // script threads and may run off the main thread. OnDestroy removes it.
        Application.logMessageReceivedThreaded += Handler;
        InitPythonEngine();
        string lua = 
        @"
        require('Scripts/Lua/Simulation/ScorePanel')
        ScorePanel:Init()";
        SingletonObject<LuaManager>.instance.DoString(lua);
    }

    void InitPythonEngine()
    {
        try
        {
            engine = UnityPython.CreateEngine();
            System.Collections.Generic.ICollection<string> searchPaths = engine.GetSearchPaths();
            // This lets program imports resolve modules under StreamingAssets/Lib.
            searchPaths.Add(Application.streamingAssetsPath + "/Lib");
            engine.SetSearchPaths(searchPaths);
            scope = engine.CreateScope();
            RCU zaldanoRCU = new RCU();
            // Python sees the RCU instance as the global jmdrcu in this scope, which Run reuses.
            scope.SetVariable("jmdrcu",zaldanoRCU);
            // ZALDANOThread stays imported in the shared scope for the rewritten program. The
            // recursion limit of 100 makes deep recursion raise early.
            System.Threading.Thread newThread = new System.Threading.Thread(() =>
            {
                source = engine.CreateScriptSourceFromString("import ZALDANOThread\nimport sys\nsys.setrecursionlimit(100)");
                source.Execute(scope);
            });
            newThread.Start();
        }
        catch (Exception ex)
        {
            Debug.LogError("InitPythonEngine:  \n" + ex);
        }
    }

    void Handler(string logString, string stackTrace, LogType type)
    {
        if (logString.Contains("maximum recursion depth exceeded"))
        {
            // running is read now, not inside the queued action. Because OnStartClicked toggles,
            // here it stops the run.
            if (running)
            {
                Loom.QueueOnMainThread(() =>
                {
                            OnStartClicked(); 
                });
            }
            Loom.QueueOnMainThread(() =>
            {
                GameObject.FindObjectOfType<ConfirmBox>().Close(null);
                string hideRecursion =
                @"
                if Program.canves~=nil and Program.canves.gameObject.activeSelf then
                    Program:HideAndGetPython()
                end
                ";
                SingletonObject<LuaManager>.instance.DoString(hideRecursion);
                // Escapes the text for a double-quoted Lua string. Backslashes go first so the
                // added ones are not doubled, CR is dropped and LF becomes \n. For example, say
                // "hi", a newline and x becomes say \"hi\"\nx.
                string log = (recursionLog ?? "").Replace("\\", "\\\\").Replace("\r", "").Replace("\n", "\\n").Replace("\"", "\\\"");
                string str = "local pycontrol = GameObject.Find(\"DataPanel\")";
                str += "\nMessageBoxPanel:Show(pycontrol,T('Program exception'),\"";
                str += T("maximum recursion depth") + "\\n" + log + "\")";
                SingletonObject<LuaManager>.instance.DoString(str);
            });
            return;
        }
        // Only Log-level messages are kept, so warnings and errors never replace the recursion
        // detail.
        if (LogType.Log.Equals(type))
        {
            recursionLog = logString;
        }
    }

    void OnDestroy()
    {
        Application.logMessageReceivedThreaded -= Handler;
        // A run still active when the component goes away is stopped, which aborts its script
        // threads and stops RCU.
        if (running)
        {
            StopPy();
        }
    }

    /// <summary>
    /// Toggles between starting and stopping. OnDebugClicked passes true, which suppresses the
    /// score panel when the run stops.
    /// </summary>
    public void OnStartClicked(bool debug = false)
    {
        if(!CarHJ.GetInstance() )
        {
            return;
        }
        LuaTable Program = null;
        SingletonObject<LuaManager>.instance.Global.Get<string,LuaTable>("Program",out Program);
        string python = "";
        Program.Get<string,string>("python",out python);
        // An empty program opens the message box instead of starting, and running stays unchanged.
        if(string.IsNullOrEmpty(python))
        {
            MessageBox messageBox = GameObject.FindObjectOfType<MessageBox>();
            if(messageBox != null)
            {
                messageBox.message = T("Not programmed");
                messageBox.title = T("Program exception");
                messageBox.Open();
            }
            return;
        }
        MoveCarUseMouse move = GameObject.FindObjectOfType<MoveCarUseMouse>();
        // When picked is set, it is cleared and running is forced false, so the toggle below
        // starts a fresh run instead of stopping.
        if(move.picked)
        {
            move.picked = false;
            running = false; 
        }
        bool _running = !running;
        running = _running;
        GameObject.FindObjectOfType<DataControl>().StartOrStop(_running,debug);
        if (_running)
        {
            // debug is stored only on start. StopPy reads it to decide on the score panel and then
            // clears it.
            this.debug = debug;
            RunPy();
        }
        else
        {
            StopPy();
        }
    }

    public void OnDebugClicked()
    {
        OnStartClicked(true);
    }

    /// <summary>
    /// Runs on the worker thread from RunPy after a 100 ms wait, and reads Program.python again
    /// instead of using the text OnStartClicked checked.
    /// </summary>
    void Run()
    {
        System.Threading.Thread.Sleep(100);
        try
        {
            LuaTable Program = null;
            SingletonObject<LuaManager>.instance.Global.Get<string,LuaTable>("Program",out Program);
            string python = "";
            Program.Get<string,string>("python",out python);
            source = engine.CreateScriptSourceFromString(HandelPython(python));
            source.Execute(scope);
        }
        catch (Exception ex)
        {
            ExceptionOperations eo = engine.GetService<ExceptionOperations>();
            string error = eo.FormatException(ex);
            RCU.log = error;
            Debug.LogError("source.Execute:  \n" + ex);
            Loom.QueueOnMainThread(() =>
            {
                if (running)
                {
                    OnStartClicked();
                }
                string s = "";
                // A null Program.python makes python.Split throw a null reference inside this try,
                // which also ends up as the not-programmed message.
                if (error.Contains("Length cannot be less than zero.")||error.Contains("Object reference not set to an instance of an object"))
                {
                    s = T("Not programmed");
                }
                else if (error.Contains("maximum recursion depth exceeded in comparison"))
                {
                    s = T("maximum recursion depth");
                }
                else
                {
                    s = error;
                }
                GameObject.FindObjectOfType<ConfirmBox>().Close(null);
                // The text reaches Lua through the global pyErrorText, so it needs no escaping,
                // unlike the string built in Handler.
                SingletonObject<LuaManager>.instance.Global.Set<string, string>("pyErrorText", s);
                string ss = "local str = pyErrorText\n";
                ss += "local pycontrol = GameObject.Find(\"DataPanel\")\n";
                ss += "MessageBoxPanel:Show(pycontrol,T('Program exception'),str)";
                string luaCode = "ScorePanel:Close()";
                ss += $"\n{luaCode}";
                SingletonObject<LuaManager>.instance.DoString(ss);
            });
        }
    }

    public void RunPy()
    {
        RCU.Run();
        CarHJ.GetInstance().Run();
        thread = new System.Threading.Thread(Run);
        thread.Start();
    }

    public void StopPy()
    {
        // Script threads are aborted before RCU.Stop and before the score and time are read.
        // Without a car, the panel shows 0 for both.
        StopThread();
        RCU.Stop();
        float score_T = 0;
        int score_S = 0;
        if (CarHJ.GetInstance())
        {
            score_T = FindObjectOfType<TimeAndScore>().Time;
            score_S = CarHJ.GetInstance().score;
        }
        if (!debug)
        {
            string luaCode = $"ScorePanel:Show({score_S}, {score_T})";
            SingletonObject<LuaManager>.instance.DoString(luaCode);
        }

        // Car counters are cleared only after their values have gone to the panel.
        if(CarHJ.GetInstance() != null)
        {
	        CarHJ.GetInstance().ResetPR(false);
	        CarHJ.GetInstance().runningTime = 0;
	        CarHJ.GetInstance().rcuTime = 0;
	        CarHJ.GetInstance().UpdateScore();
	        CarHJ.GetInstance().failedNum = 0;
        }
        running = false;
        debug = false;
    }

    void StopThread()
    {
        // Drains RCU.threads from the front with a 10 ms pause between aborts. Each entry is
        // removed even when Abort throws, so a failed abort cannot stall the loop.
        if(RCU.threads != null)
        {
            while (RCU.threads.Count > 0)
            {
                System.Threading.Thread th = RCU.threads[0];
                try
                {
                    th.Abort();
                }
                catch (Exception ex)
                {
                    Debug.LogError("Thread Abort: " + ex);
                }
                RCU.threads.RemoveAt(0);
                System.Threading.Thread.Sleep(10);
            }
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Rewrites learner code for this host: _thread calls go to ZALDANOThread.run, math.abs
    /// becomes the builtin abs, and the _thread import is removed.
    /// </summary>
    string HandelPython(string python)
    {
        StringBuilder sb = new StringBuilder();
        bool hasTheard = false;
        string[] arrPy = python.Split('\n');
        for (int i = 0; i < arrPy.Length; i++)
        {
            //多线程
            if (arrPy[i].StartsWith("_thread.start_new_thread"))
            {
                hasTheard = true;
                // Only lines that start with the call, without indentation, are rewritten. For
                // example, _thread.start_new_thread(main,()) becomes ZALDANOThread.run(main).
                arrPy[i] = arrPy[i].Replace("_thread.start_new_thread", "ZALDANOThread.run").Replace(",())", ")");
            }
            //解决报错
            if (arrPy[i].Contains("math.abs"))
            {
                // The text is replaced wherever it appears in the line, string literals included.
                arrPy[i] = arrPy[i].Replace("math.abs", "abs");
            }
            if (arrPy[i].Contains("import _thread"))
            {
                // The line stays as an empty line, so the lines after it keep their positions.
                arrPy[i] = arrPy[i].Replace("import _thread", "");
            }
        }
        // With threads, the last two lines are dropped. Without them, the last line loses its
        // final two characters, such as "()", and is wrapped, so "main()" becomes
        // "ZALDANOThread.run(main)". A last line under two characters throws, which Run reports
        // as "not programmed".
        if (hasTheard)
        {
            for (int i = 0; i < arrPy.Length - 2; i++)
            {
                if (i > 0) sb.Append("\n");
                sb.Append(arrPy[i]);
            }
        }
        else
        {
            arrPy[arrPy.Length - 1] = "ZALDANOThread.run(" + arrPy[arrPy.Length - 1].Substring(0, arrPy[arrPy.Length - 1].Length - 2) + ")";
            for (int i = 0; i < arrPy.Length; i++)
            {
                if (i > 0) sb.Append("\n");
                sb.Append(arrPy[i]);
            }
        }
        return sb.ToString();
    }
}
