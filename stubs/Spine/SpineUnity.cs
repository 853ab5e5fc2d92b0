// Stand-in for spine-unity (Spine.Unity): skeleton components that play named animations on the engine stand-in's simulated clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public interface ISkeletonComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }

    public interface IAnimationStateComponent
    {
        Spine.AnimationState AnimationState { get; }
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        public float scale = 0.01f;
        public float defaultMix;
        public Shader shader;
        [NonSerialized] SkeletonData skeletonData;
        [NonSerialized] AnimationStateData stateData;

        /// <summary>
        /// Built empty and named after the asset, while spine-unity reads the skeleton data from
        /// the asset's exported file.
        /// </summary>
        public SkeletonData GetSkeletonData(bool quiet) => skeletonData ??= new SkeletonData { Name = name };
        public AnimationStateData GetAnimationStateData() => stateData ??= new AnimationStateData(GetSkeletonData(true)) { DefaultMix = defaultMix };
        public void ChangeShader(Shader newShader) => shader = newShader;
    }

    public class SkeletonRenderer : MonoBehaviour, ISkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool initialFlipX, initialFlipY;
        [NonSerialized] public bool valid;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] int initializedFor;

        protected bool IsCurrent => valid && initializedFor == GetInstanceID();
        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }

        public virtual void Awake() => Initialize(false);

        public virtual void ClearState() => skeleton?.SetToSetupPose();

        public virtual void Initialize(bool overwrite)
        {
            if (IsCurrent && !overwrite) return;
            // With no asset this still builds a skeleton on empty data and sets valid, unlike
            // spine-unity, which leaves the component invalid.
            skeleton = SpineSetup.NewSkeleton(skeletonDataAsset, initialSkinName, initialFlipX, initialFlipY);
            valid = true;
            initializedFor = GetInstanceID();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer, IAnimationStateComponent
    {
        public float timeScale = 1f;
        public bool loop;
        [SerializeField] protected string _animationName;
        [NonSerialized] public Spine.AnimationState state;

        public Spine.AnimationState AnimationState { get { Initialize(false); return state; } }

        public override void ClearState()
        {
            base.ClearState();
            state?.ClearTracks();
        }

        public override void Initialize(bool overwrite)
        {
            if (IsCurrent && !overwrite) return;
            base.Initialize(true);
            state = new Spine.AnimationState(skeletonDataAsset != null ? skeletonDataAsset.GetAnimationStateData() : new AnimationStateData(skeleton.Data));
            // Ticks come from SpineClock on the engine loop, while spine-unity advances these
            // components from Unity's own Update call.
            SpineClock.Add(this);
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        public void Update(float deltaTime)
        {
            if (!IsCurrent) return;
            deltaTime *= timeScale;
            skeleton.Update(deltaTime);
            state.Update(deltaTime);
            state.Apply(skeleton);
        }
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic, ISkeletonComponent, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool initialFlipX, initialFlipY;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool freeze;
        public bool unscaledTime;
        [NonSerialized] Skeleton skeleton;
        [NonSerialized] Spine.AnimationState state;
        [NonSerialized] int initializedFor;

        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;
        public bool IsValid => skeleton != null && initializedFor == GetInstanceID();
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } set => skeleton = value; }
        public Spine.AnimationState AnimationState { get { Initialize(false); return state; } }

        protected override void Awake()
        {
            base.Awake();
            Initialize(false);
        }

        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite) return;
            initializedFor = GetInstanceID();
            skeleton = SpineSetup.NewSkeleton(skeletonDataAsset, initialSkinName, initialFlipX, initialFlipY);
            state = new Spine.AnimationState(skeletonDataAsset != null ? skeletonDataAsset.GetAnimationStateData() : new AnimationStateData(skeleton.Data));
            SpineClock.Add(this);
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }

        public void Update(float deltaTime)
        {
            if (!IsValid || freeze) return;
            deltaTime *= timeScale;
            skeleton.Update(deltaTime);
            state.Update(deltaTime);
            state.Apply(skeleton);
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color) { skeleton.R = color.r; skeleton.G = color.g; skeleton.B = color.b; skeleton.A = color.a; }
    }

    static class SpineSetup
    {
        public static Skeleton NewSkeleton(SkeletonDataAsset asset, string skinName, bool flipX, bool flipY)
        {
            var skeleton = new Skeleton(asset != null ? asset.GetSkeletonData(false) : new SkeletonData()) { FlipX = flipX, FlipY = flipY };
            if (!string.IsNullOrEmpty(skinName) && skinName != "default") skeleton.SetSkin(skinName);
            return skeleton;
        }
    }

    static class SpineClock
    {
        static readonly List<Component> live = new List<Component>();
        static readonly HashSet<Component> known = new HashSet<Component>(ReferenceEqualityComparer.Instance);

        static SpineClock()
        {
            EngineLoop.OnUpdate += Tick;
            EngineLoop.OnReset += () => { live.Clear(); known.Clear(); };
        }

        public static void Add(Component component) { if (known.Add(component)) live.Add(component); }

        static void Tick()
        {
            foreach (var component in live.ToArray())
            {
                if (component == null) { live.Remove(component); known.Remove(component); continue; }
                if (component is SkeletonAnimation animation && animation.isActiveAndEnabled) animation.Update(Time.deltaTime);
                else if (component is SkeletonGraphic graphic && graphic.isActiveAndEnabled) graphic.Update(graphic.unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }
    }
}
