/*
 * Abstract SignBase event holding collision lists and a bottom collider; its three task hooks are
 * empty virtuals, so subclasses supply every state change and score.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class EventBase3Lua : SignBase
{
    public List<CollisionEvent> inCE;
    public List<CollisionEvent> outCE;
    internal CollisionEvent inCollision;
    public HashSet<CollisionEvent> collidedObjs;

    public Renderer bottomRender;

    public BottomCollision taskCube;

    protected EventBase3Lua()
    {
        collidedObjs = new HashSet<CollisionEvent>();
    }

    public virtual void TaskStartRun()
    {
    }

    public virtual void TaskSucess(string sucessMsg)
    {
    }

    public virtual void TaskFiled(string filedMsg)
    {
    }
}
