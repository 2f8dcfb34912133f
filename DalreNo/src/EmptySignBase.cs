/*
 * An EventBase2Lua subclass whose Start and Update are empty, adding no behaviour of its own.
 */
using UnityEngine;

public class EmptySignBase : EventBase2Lua
{

    private void Start()
    {

    }


    private void Update()
    {

    }
}
