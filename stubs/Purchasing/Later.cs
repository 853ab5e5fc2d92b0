// Stand-in helper shared by the SDK stand-ins: runs a callback on a later frame of the engine loop (the SDKs answer asynchronously) and clears their static state on EngineLoop.Reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SdkStandIns
{
    internal static class Later
    {
        static readonly List<(int frames, Action action)> pending = new List<(int, Action)>();
        static bool hooked;
        static Action reset;

        public static void Run(Action action, int frames = 1)
        {
            Hook();
            pending.Add((frames, action));
        }

        public static void OnReset(Action action)
        {
            Hook();
            reset += action;
        }

        static void Hook()
        {
            if (hooked) return;
            hooked = true;
            EngineLoop.OnUpdate += Tick;
            EngineLoop.OnReset += () => { pending.Clear(); reset?.Invoke(); };
        }

        static void Tick()
        {
            var due = new List<Action>();
            for (int i = 0; i < pending.Count; i++)
            {
                var (frames, action) = pending[i];
                if (frames <= 1) { due.Add(action); pending.RemoveAt(i--); }
                else pending[i] = (frames - 1, action);
            }
            foreach (var a in due) a();
        }
    }
}
