# ZALDANOThread: the module PythonControl imports for the learner's program. run(func) runs func on a
# thread of its own that registers itself with UnityEngine.RCU (RCU.SetThread), so stopping the
# program aborts it. PythonControl.HandelPython turns "_thread.start_new_thread(f, ())" and the last
# line "main()" into ZALDANOThread.run(f).
import _thread
from UnityEngine import RCU


def run(func):
    def body():
        RCU.SetThread()
        func()
    _thread.start_new_thread(body, ())
