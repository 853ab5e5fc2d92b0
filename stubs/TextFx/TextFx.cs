// Stand-in for TextFx: a TextMeshPro text whose letter animation runs for a fixed time on the simulated clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TextFx
{
    public class TextFxAnimationManager
    {
        public static float AnimationDuration = 1f;
        static readonly List<TextFxAnimationManager> running = new List<TextFxAnimationManager>();
        float remaining;
        Action onFinish;

        static TextFxAnimationManager()
        {
            EngineLoop.OnUpdate += Tick;
            EngineLoop.OnReset += running.Clear;
        }

        public bool Playing { get; private set; }
        public int CurrentAnimationIndex { get; private set; }

        public void PlayAnimation(float delayBeforeStart = 0f, int animationIndex = 0, Action animationCompleteCallback = null)
        {
            CurrentAnimationIndex = animationIndex;
            // The animation index is only stored, and every animation lasts the delay plus
            // AnimationDuration, while TextFx plays the chosen animation with its own timings.
            remaining = Math.Max(0f, delayBeforeStart) + AnimationDuration;
            onFinish = animationCompleteCallback;
            Playing = true;
            if (!running.Contains(this)) running.Add(this);
        }

        public void ResetAnimation()
        {
            Playing = false;
            onFinish = null;
            running.Remove(this);
        }

        static void Tick()
        {
            foreach (var manager in running.ToArray())
            {
                manager.remaining -= Time.deltaTime;
                if (manager.remaining > 0f) continue;
                running.Remove(manager);
                manager.Playing = false;
                var callback = manager.onFinish;
                manager.onFinish = null;
                callback?.Invoke();
            }
        }
    }

    public class TextFxTextMeshProUGUI : TMPro.TextMeshProUGUI
    {
        [NonSerialized] TextFxAnimationManager animationManager;
        [NonSerialized] int managerFor;

        public TextFxAnimationManager AnimationManager
        {
            get
            {
                if (animationManager == null || managerFor != GetInstanceID()) { animationManager = new TextFxAnimationManager(); managerFor = GetInstanceID(); }
                return animationManager;
            }
        }
    }
}
