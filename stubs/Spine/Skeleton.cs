// Stand-in for the Spine runtime (Spine): skeleton data, skins, bones and slots without geometry; named parts appear when first asked for.
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    public class Attachment
    {
        public Attachment(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    public class SkeletonData
    {
        public string Name { get; set; } = "";
        public List<Animation> Animations { get; } = new List<Animation>();
        public List<Skin> Skins { get; } = new List<Skin>();
        public Skin DefaultSkin { get; set; }

        public SkeletonData() { DefaultSkin = new Skin("default"); Skins.Add(DefaultSkin); }

        public Animation FindAnimation(string animationName)
        {
            if (string.IsNullOrEmpty(animationName)) return null;
            var animation = Animations.Find(a => a.Name == animationName);
            // A missing name is added with Animation.DefaultDuration, so any non-empty name is
            // found, while Spine returns null for an unknown animation.
            if (animation == null) Animations.Add(animation = new Animation(animationName, Animation.DefaultDuration));
            return animation;
        }

        public Skin FindSkin(string skinName)
        {
            if (string.IsNullOrEmpty(skinName)) return null;
            var skin = Skins.Find(s => s.Name == skinName);
            // Likewise, an unknown skin is created here instead of giving null, so SetSkin(string)
            // throws only for an empty name.
            if (skin == null) Skins.Add(skin = new Skin(skinName));
            return skin;
        }
    }

    public class Bone
    {
        public Bone(string name, Skeleton skeleton) { Name = name; Skeleton = skeleton; }
        public string Name { get; }
        public Skeleton Skeleton { get; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public void SetToSetupPose() { X = Y = Rotation = 0f; ScaleX = ScaleY = 1f; }
        public override string ToString() => Name;
    }

    public class Slot
    {
        public Slot(string name, Bone bone) { Name = name; Bone = bone; }
        public string Name { get; }
        public Bone Bone { get; }
        public Attachment Attachment { get; set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;
        public void SetToSetupPose() { R = G = B = A = 1f; Attachment = null; }
        public override string ToString() => Name;
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data ?? new SkeletonData();
            RootBone = new Bone("root", this);
            Bones.Add(RootBone);
        }

        public SkeletonData Data { get; }
        public Skin Skin { get; set; }
        public List<Bone> Bones { get; } = new List<Bone>();
        public List<Slot> Slots { get; } = new List<Slot>();
        public Bone RootBone { get; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public bool FlipX { get => ScaleX < 0; set { if (value != FlipX) ScaleX = -ScaleX; } }
        public bool FlipY { get => ScaleY < 0; set { if (value != FlipY) ScaleY = -ScaleY; } }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;
        public float Time { get; set; }

        public void SetSkin(string skinName)
        {
            var skin = Data.FindSkin(skinName);
            if (skin == null && skinName != null) throw new System.ArgumentException("Skin not found: " + skinName, nameof(skinName));
            SetSkin(skin);
        }
        /// <summary>
        /// Only stores the skin, whereas Spine also updates slot attachments from the new skin.
        /// </summary>
        public void SetSkin(Skin newSkin) => Skin = newSkin;

        public void SetToSetupPose() { SetBonesToSetupPose(); SetSlotsToSetupPose(); }
        public void SetBonesToSetupPose() { foreach (var bone in Bones) bone.SetToSetupPose(); }
        public void SetSlotsToSetupPose() { foreach (var slot in Slots) slot.SetToSetupPose(); }
        public void Update(float delta) => Time += delta;
    }
}
