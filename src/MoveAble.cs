/*
 * Declares add and remove move-handler hooks and a MonoBehaviour whose overridable hooks do
 * nothing by default.
 */
using UnityEngine;

public interface IMoveAble
{
    void AddMoveEventHandler();
    void RemoveMoveEventHandler();
}

public class MoveAble : MonoBehaviour, IMoveAble
{
    public virtual void AddMoveEventHandler() { }
    public virtual void RemoveMoveEventHandler() { }
}
