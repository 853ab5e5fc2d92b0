// Stand-in for the Spine runtime (Spine): animations are named, run for a fixed simulated time and fire their track callbacks.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public static float DefaultDuration = 1f;
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        public float Duration { get; set; }
        public override string ToString() => Name;
    }

    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
    }

    public class Event
    {
        public Event(float time, EventData data) { Time = time; Data = data; Int = data.Int; Float = data.Float; String = data.String; }
        public EventData Data { get; }
        public float Time { get; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
        public override string ToString() => Data.Name;
    }

    public class AnimationStateData
    {
        readonly Dictionary<(string, string), float> mixes = new Dictionary<(string, string), float>();
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }
        public SkeletonData SkeletonData { get; }
        public float DefaultMix { get; set; }
        /// <summary>
        /// Nothing here stores per-pair mixes, so this gives DefaultMix for every pair. Null
        /// animations also give DefaultMix, where Spine throws ArgumentNullException.
        /// </summary>
        public float GetMix(Animation from, Animation to) => from != null && to != null && mixes.TryGetValue((from.Name, to.Name), out var d) ? d : DefaultMix;
    }

    public class TrackEntry
    {
        public event AnimationState.TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        /// <summary>
        /// Nothing here raises this event or the state's Event, unlike Spine, which fires them for
        /// events keyed in the animation.
        /// </summary>
        public event AnimationState.TrackEntryEventDelegate Event;

        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public TrackEntry Next { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float AnimationStart { get; set; }
        public float AnimationEnd { get; set; }
        public float AnimationLast { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float MixDuration { get; set; }
        public float AnimationTime
        {
            get
            {
                float length = AnimationEnd - AnimationStart;
                if (Loop && length > 0) return AnimationStart + TrackTime % length;
                return Math.Min(TrackTime + AnimationStart, AnimationEnd);
            }
        }

        internal void Raise(int kind)
        {
            var handler = kind switch { 0 => Start, 1 => Interrupt, 2 => End, 3 => Dispose, _ => Complete };
            handler?.Invoke(this);
        }
        public override string ToString() => Animation == null ? "<none>" : Animation.Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event TrackEntryEventDelegate Event;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// Null data gets empty data here, where Spine throws ArgumentNullException.
        /// </summary>
        public AnimationState(AnimationStateData data) { Data = data ?? new AnimationStateData(new SkeletonData()); }
        public AnimationStateData Data { get; }
        public float TimeScale { get; set; } = 1f;

        const int StartKind = 0, InterruptKind = 1, EndKind = 2, DisposeKind = 3, CompleteKind = 4;

        void Fire(TrackEntry entry, int kind)
        {
            entry.Raise(kind);
            var handler = kind switch { StartKind => Start, InterruptKind => Interrupt, EndKind => End, DisposeKind => Dispose, _ => Complete };
            handler?.Invoke(entry);
        }

        Animation Find(string animationName)
        {
            var animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return animation;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
        }

        void DisposeQueued(TrackEntry entry)
        {
            var next = entry.Next;
            entry.Next = null;
            for (; next != null; next = next.Next) Fire(next, DisposeKind);
        }

        void Finish(TrackEntry entry, bool interrupted)
        {
            if (interrupted) Fire(entry, InterruptKind);
            Fire(entry, EndKind);
            Fire(entry, DisposeKind);
        }

        TrackEntry NewEntry(int trackIndex, Animation animation, bool loop) => new TrackEntry
        {
            TrackIndex = trackIndex, Animation = animation, Loop = loop, AnimationEnd = animation.Duration, AnimationLast = -1f,
            MixDuration = GetCurrent(trackIndex) == null ? 0f : Data.GetMix(GetCurrent(trackIndex).Animation, animation),
        };

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => SetAnimation(trackIndex, Find(animationName), loop);

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            var current = GetCurrent(trackIndex);
            var entry = NewEntry(trackIndex, animation, loop);
            if (current != null)
            {
                DisposeQueued(current);
                SetCurrent(trackIndex, null);
                // The replaced entry is interrupted, ended and disposed at once, while Spine keeps
                // it mixing out over MixDuration and ends it only after that.
                Finish(current, true);
            }
            SetCurrent(trackIndex, entry);
            Fire(entry, StartKind);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => AddAnimation(trackIndex, Find(animationName), loop, delay);

        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                var first = SetAnimation(trackIndex, animation, loop);
                first.Delay = delay;
                return first;
            }
            while (last.Next != null) last = last.Next;
            var entry = NewEntry(trackIndex, animation, loop);
            if (delay <= 0)
            {
                float length = last.AnimationEnd - last.AnimationStart;
                if (length > 0)
                {
                    delay += last.Loop ? length * (1 + (int)(last.TrackTime / length)) : Math.Max(length, last.TrackTime);
                    delay -= Data.GetMix(last.Animation, animation);
                }
                else delay += last.TrackTime;
            }
            entry.Delay = Math.Max(0f, delay);
            last.Next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            var current = GetCurrent(trackIndex);
            if (current == null) return;
            DisposeQueued(current);
            SetCurrent(trackIndex, null);
            Finish(current, false);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
            tracks.Clear();
        }

        public bool Apply(Skeleton skeleton)
        {
            bool applied = false;
            // No timelines exist, so this poses nothing and only records AnimationLast, unlike
            // Spine, which applies each track's timelines to the skeleton.
            foreach (var entry in tracks) if (entry != null && entry.Delay <= 0) { entry.AnimationLast = entry.AnimationTime; applied = true; }
            return applied;
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null) continue;
                float step = delta * entry.TimeScale;
                if (entry.Delay > 0)
                {
                    entry.Delay -= step;
                    if (entry.Delay > 0) continue;
                    step = -entry.Delay;
                    entry.Delay = 0;
                }
                Advance(i, entry, step);
            }
        }

        void Advance(int trackIndex, TrackEntry entry, float step)
        {
            float before = entry.TrackTime;
            entry.TrackTime += step;
            float length = entry.AnimationEnd - entry.AnimationStart;
            int completions;
            if (length <= 0) completions = before <= 0 && entry.TrackTime > 0 ? 1 : 0;
            else if (entry.Loop) completions = (int)(entry.TrackTime / length) - (int)(before / length);
            else completions = before < length && entry.TrackTime >= length ? 1 : 0;
            for (int k = 0; k < completions; k++)
            {
                Fire(entry, CompleteKind);
                if (GetCurrent(trackIndex) != entry) return;
            }
            var next = entry.Next;
            if (next == null || entry.TrackTime < next.Delay) return;
            float over = (entry.TrackTime - next.Delay) * next.TimeScale;
            entry.Next = null;
            next.Delay = 0;
            SetCurrent(trackIndex, null);
            Finish(entry, true);
            if (GetCurrent(trackIndex) != null) { DisposeQueued(next); Fire(next, DisposeKind); return; }
            SetCurrent(trackIndex, next);
            Fire(next, StartKind);
            if (GetCurrent(trackIndex) == next && over > 0) Advance(trackIndex, next, over);
        }
    }
}
