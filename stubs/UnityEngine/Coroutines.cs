// Stand-in for Unity's coroutine scheduler: steps each MonoBehaviour coroutine and resumes it when what it yielded is over.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static int phase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (Object.IsNull(owner) ? "null" : owner.name) + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && match(co)) Finish(co);
        }

        internal static void StopFor(GameObject go)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner.gameObject == (object)go) Finish(co);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) co.done = true;
            running.Clear();
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        // Runs the coroutines whose wait is over: the update phase (after Update) or the end-of-frame phase.
        // Each phase steps a coroutine at most once, so one that yields WaitForEndOfFrame at the end of a frame waits for the next.
        internal static void RunPhase(bool endOfFrame)
        {
            phase++;
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.steppedInPhase == phase || co.endOfFrame != endOfFrame || !co.owner.gameObject.liveAndActive) continue;
                if (!endOfFrame && co.waitFrame >= Time.frameCount) continue;
                if (!WaitIsOver(co)) continue;
                Step(co);
            }
        }

        // A coroutine that yielded another one goes on as soon as that one ends.
        static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine co in running.ToArray())
                if (!co.done && co.waitingOn == finished && co.owner.gameObject.liveAndActive) Step(co);
        }

        static bool WaitIsOver(Coroutine co)
        {
            object w = co.waitingOn;
            if (w is WaitForSeconds) return Time.time >= co.resumeTime;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            // Anything else, including null and WaitForFixedUpdate, resumes in the next update
            // phase; Unity resumes WaitForFixedUpdate after the physics step instead.
            return true;
        }

        static void Step(Coroutine co)
        {
            co.steppedInPhase = phase;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        ResumeWaiters(co);
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                co.waitFrame = Time.frameCount;
                co.endOfFrame = y is WaitForEndOfFrame;
                if (y is WaitForSeconds ws) co.resumeTime = Time.time + ws.seconds;
                return;
            }
        }
    }
}
