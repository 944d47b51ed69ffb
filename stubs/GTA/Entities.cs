// Stand-in for the game's script API (not the game's code): models, entities, peds and blips of
// the in-memory world. Entities exist until Delete(); what is set on them is held as set.
using System;
using System.Collections.Generic;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public enum BlipColor { White, Green, Yellow }
    public enum BlipSprite { }
    public enum Bone { PH_L_Hand = 1 }
    public enum Control { Context, ScriptRDown }
    public enum Font { ChaletLondon }
    public enum Relationship { Hate }
    public enum WeaponHash : uint { Unarmed, Pistol, CarbineRifle }
    [Flags]
    public enum AnimationFlags { Loop = 1 }

    /// <summary>
    /// A model by name. Its hash is the case-insensitive one-at-a-time hash of the name; any
    /// non-empty name is valid and in the image, and Request loads it.
    /// </summary>
    public struct Model
    {
        public Model(string name)
        {
            Name = name;
            Hash = Game.GenerateHash(name ?? "");
        }

        public string Name { get; }
        public int Hash { get; }
        public bool IsValid => !String.IsNullOrEmpty(Name);
        public bool IsInCdImage => IsValid;
        public bool IsLoaded => World.LoadedModels.Contains(Hash);

        public void Request(int timeout)
        {
            if (IsValid)
            {
                World.LoadedModels.Add(Hash);
            }
        }

        public static implicit operator Model(string name) => new Model(name);
        public static bool operator ==(Model a, Model b) => a.Hash == b.Hash;
        public static bool operator !=(Model a, Model b) => a.Hash != b.Hash;
        public override bool Equals(object obj) => obj is Model m && m.Hash == Hash;
        public override int GetHashCode() => Hash;
    }

    public abstract class Entity
    {
        private Vector3 position;
        private Entity parent;
        private int parentBone;
        private Vector3 offset;

        internal Entity(Model model, Vector3 position)
        {
            Model = model;
            this.position = position;
        }

        public Model Model { get; }
        internal bool Exists { get; private set; } = true;
        /// <summary>The clip last given by PLAY_SYNCHRONIZED_ENTITY_ANIM.</summary>
        public string Clip { get; internal set; }
        public Vector3 Rotation { get; set; }
        public float Heading { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool HasCollision { get; set; } = true;
        public bool FreezePosition { get; set; }
        public int LodDistance { get; set; }
        public bool IsInvincible { get; set; }

        /// <summary>
        /// An attached entity is read live at its parent's (or the parent's bone's) position plus
        /// its offset.
        /// </summary>
        public Vector3 Position
        {
            get { return parent == null ? position : parent.BonePosition(parentBone) + offset; }
            set { position = value; }
        }

        internal virtual Vector3 BonePosition(int bone) => Position;

        public void AttachTo(Entity entity, int boneIndex, Vector3 position, Vector3 rotation)
        {
            parent = entity;
            parentBone = boneIndex;
            offset = position;
            Rotation = rotation;
        }

        public void Detach()
        {
            position = Position;
            parent = null;
        }

        public void Delete()
        {
            Exists = false;
            World.Entities.Remove(this);
        }
    }

    public sealed class Prop : Entity
    {
        internal Prop(Model model, Vector3 position) : base(model, position) { }
    }

    public sealed class Vehicle : Entity
    {
        private Vehicle(Model model, Vector3 position) : base(model, position) { }
    }

    public sealed class Ped : Entity
    {
        internal Ped(Model model, Vector3 position) : base(model, position)
        {
            Task = new Tasks(this);
            Weapons = new WeaponCollection();
        }

        public Tasks Task { get; }
        public WeaponCollection Weapons { get; }
        public int RelationshipGroup { get; set; }
        /// <summary>The tasks given to this ped, in order; no AI runs them.</summary>
        public List<string> RecordedTasks { get; } = new List<string>();
        internal Scene Scene { get; set; }
        internal int? RespawnTime { get; set; }
        public bool IsDead => RespawnTime != null;

        public int GetBoneIndex(Bone bone) => (int)bone;

        public void RandomizeOutfit()
        {
        }

        /// <summary>
        /// Kills this ped; the player stands again 5000 ms of game time later at the start.
        /// </summary>
        public void Kill()
        {
            RespawnTime = Game.GameTime + 5000;
        }

        /// <summary>
        /// While the ped plays a scene, its bones swing from the ped to the scene's origin and
        /// back 4 times over the clip; otherwise a bone is at the ped.
        /// </summary>
        internal override Vector3 BonePosition(int bone)
        {
            if (bone == 0 || Scene == null)
            {
                return Position;
            }
            double swing = System.Math.Sin(4 * System.Math.PI * Scene.Phase);
            return Position + (Scene.Origin - Position) * (float)(swing * swing);
        }
    }

    public sealed class Tasks
    {
        private readonly Ped ped;

        internal Tasks(Ped ped)
        {
            this.ped = ped;
        }

        public void ClearAll()
        {
            ped.Scene = null;
            ped.RecordedTasks.Clear();
        }

        public void FightAgainst(Ped target) => ped.RecordedTasks.Add("FightAgainst");
        public void ShootAt(Ped target) => ped.RecordedTasks.Add("ShootAt");
        public void WanderAround(Vector3 position, float radius) => ped.RecordedTasks.Add("WanderAround");
        public void PlayAnimation(string dictionary, string name, float speed, int duration, AnimationFlags flags) => ped.RecordedTasks.Add("PlayAnimation " + name);
        public void PlayAnimation(string dictionary, string name, float blendIn, int duration, bool loop, float playbackRate) => ped.RecordedTasks.Add("PlayAnimation " + name);
    }

    public sealed class WeaponCollection
    {
        public WeaponHash Current { get; private set; }

        public void Give(WeaponHash weapon, int ammo, bool equipNow, bool isAmmoLoaded)
        {
            if (equipNow)
            {
                Current = weapon;
            }
        }

        public void Select(WeaponHash weapon) => Current = weapon;
    }

    public sealed class Blip
    {
        internal Blip(Vector3 position)
        {
            Position = position;
        }

        public Vector3 Position { get; }
        internal bool Exists { get; private set; } = true;
        public BlipSprite Sprite { get; set; }
        public BlipColor Color { get; set; }
        public string Name { get; set; }
        public bool ShowRoute { get; set; }
        public bool IsShortRange { get; set; }

        public void Remove()
        {
            Exists = false;
            World.Blips.Remove(this);
        }
    }
}
