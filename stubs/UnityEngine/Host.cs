// Stand-in for the Unity player loop (host part, not an engine API): runs frames, sends Start, Update and
// OnApplicationFocus, resumes coroutines and presses keys, as the engine would for a loaded scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        private class Routine : Coroutine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float ResumeAt;
            public int ResumeFrame;
        }

        private static int _frame;

        private static readonly List<Routine> Routines = new List<Routine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body };
            if (Step(routine)) Routines.Add(routine);
            return routine;
        }

        internal static void Stop(Coroutine routine) => Routines.Remove((Routine)routine);

        // Runs the coroutine to its next yield; false once it is over.
        private static bool Step(Routine routine)
        {
            try
            {
                if (!routine.Body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            routine.ResumeAt = Time.time + ((routine.Body.Current as YieldInstruction)?.seconds ?? 0f);
            routine.ResumeFrame = _frame + 1;
            return true;
        }

        public static void Frame(float deltaTime = 1f / 30f)
        {
            _frame++;
            Time.time += deltaTime;
            var behaviours = Behaviours();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b)) behaviour.Send("Update");
            foreach (var routine in Routines.Where(r => r.ResumeFrame <= _frame && r.ResumeAt <= Time.time).ToList())
                if (!routine.Owner || !Step(routine)) Routines.Remove(routine);
            Input.down.Clear();
        }

        public static void Run(float seconds)
        {
            for (var end = Time.time + seconds; Time.time < end;) Frame();
        }

        public static void PressKey(KeyCode key) => Input.down.Add(key);

        public static void Focus(bool hasFocus)
        {
            foreach (var behaviour in Behaviours()) behaviour.Send("OnApplicationFocus", hasFocus);
        }

        // Unloads everything: a new, empty scene with the clock at zero.
        public static void Reset()
        {
            GameObject.All.ToList().ForEach(go => go.Destroy());
            Routines.Clear();
            Input.down.Clear();
            Time.time = 0f;
            Application.logMessageReceived = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            AndroidJavaObject.Created.Clear();
        }

        private static List<MonoBehaviour> Behaviours() =>
            GameObject.All.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
    }
}
