// Stand-in for Unity's player loop and coroutines (Coroutine, WaitForSeconds, WaitForEndOfFrame): a host or a test
// runs one frame of simulated time with PlayerLoop.RunFrame(dt). This call is the stand-in's own, not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal float m_resumeAt;
        internal int m_resumeFrame;
        internal Coroutine m_waitFor;
    }

    public static class PlayerLoop
    {
        internal static float s_time;
        private static int s_frame;
        internal static readonly List<Component> s_starting = new List<Component>();
        private static readonly List<Coroutine> s_routines = new List<Coroutine>();
        private static List<Action> s_queued = new List<Action>();

        // What the device and the SDKs answer reaches the game on the next frame, as UnitySendMessage does.
        internal static void Post(Action callback)
        {
            s_queued.Add(callback);
        }

        public static void RunFrame(float dt)
        {
            s_time += dt;
            s_frame++;

            List<Action> queued = s_queued;
            s_queued = new List<Action>();
            queued.ForEach(a => a());

            List<Component> starting = s_starting.ToList();
            s_starting.Clear();
            starting.Where(c => c != null).ToList().ForEach(c => Object.SendMessageTo(c, "Start"));

            foreach (Coroutine routine in s_routines.ToList())
            {
                if (routine.m_owner == null)
                    routine.m_done = true;
                else if (!routine.m_done && s_time >= routine.m_resumeAt && s_frame >= routine.m_resumeFrame
                    && (routine.m_waitFor == null || routine.m_waitFor.m_done))
                    Step(routine);
            }
            s_routines.RemoveAll(r => r.m_done);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { m_owner = owner, m_routine = routine };
            s_routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        // Runs the routine up to its next yield; a routine that it waits for and that has ended lets it go on at once.
        private static void Step(Coroutine coroutine)
        {
            object wait;
            do
            {
                try
                {
                    coroutine.m_done = !coroutine.m_routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.Log("Exception: " + e);
                    coroutine.m_done = true;
                }
                if (coroutine.m_done)
                    return;
                wait = coroutine.m_routine.Current;
            } while (wait is Coroutine ended && ended.m_done);

            coroutine.m_waitFor = wait as Coroutine;
            coroutine.m_resumeAt = wait is WaitForSeconds seconds ? s_time + seconds.m_seconds : 0;
            coroutine.m_resumeFrame = s_frame + 1;
        }

        internal static void Reset()
        {
            GameObject.s_all.ToList().ForEach(Object.DestroyImmediate);
            s_starting.Clear();
            s_routines.Clear();
            s_queued.Clear();
            s_time = 0;
            s_frame = 0;
        }
    }
}
