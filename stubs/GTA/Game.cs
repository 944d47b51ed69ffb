// Stand-in for the game's script API (not the game's code): scripts, the clock, the player,
// input, the screen and the world's lists. Beside the members scripts call, it has only what
// the stand-in game and the tests need to drive it: Reset, RunFrame, Press, Ped.Kill and the
// read-only views of the screen and the world.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public class Script
    {
        internal bool Stopped;

        public Script()
        {
            Game.Scripts.Add(this);
        }

        public event EventHandler Tick;

        /// <summary>
        /// Advances the world by the given time without re-entering this script.
        /// </summary>
        public void Wait(int ms)
        {
            Game.Advance(ms);
        }

        internal void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }

    public sealed class Player
    {
        internal Player(Ped character)
        {
            Character = character;
        }

        public Ped Character { get; }
        public int WantedLevel { get; set; }
        public int Money { get; set; }
        public bool CanControlCharacter { get; set; } = true;
    }

    public static class Game
    {
        /// <summary>One frame of game time, in ms.</summary>
        public const int FrameTime = 33;
        internal static readonly List<Script> Scripts = new List<Script>();
        private static HashSet<object> pressed = new HashSet<object>();
        private static HashSet<object> pressedNext = new HashSet<object>();
        private static Vector3 start;

        public static Player Player { get; private set; }
        public static int GameTime { get; private set; }
        /// <summary>The exceptions that stopped a script, oldest first.</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        public static bool IsControlJustPressed(int inputGroup, Control control) => pressed.Contains(control);
        public static bool IsKeyPressed(Keys key) => pressed.Contains(key);

        public static int GenerateHash(string input)
        {
            uint hash = 0;
            foreach (char c in input.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            return unchecked((int)hash);
        }

        public static void FadeScreenOut(int time)
        {
        }

        public static void FadeScreenIn(int time)
        {
        }

        /// <summary>
        /// Starts a fresh world with no scripts, the player standing at the given start.
        /// </summary>
        public static void Reset(Vector3 playerStart)
        {
            Scripts.Clear();
            Errors.Clear();
            pressed.Clear();
            pressedNext.Clear();
            GameTime = 0;
            start = playerStart;
            World.Clear();
            Function.LastValues.Clear();
            Function.TextureDicts.Clear();
            UI.ShowSubtitle(null, 0);
            UI.ShowHelpMessage(null, 0);
            UI.ClearFrame();
            Player = new Player(new Ped(new Model("player_zero"), playerStart));
        }

        /// <summary>A control or key pressed here is pressed for the next frame only.</summary>
        public static void Press(Control control) => pressedNext.Add(control);
        public static void Press(Keys key) => pressedNext.Add(key);

        /// <summary>
        /// Runs one frame: the clock moves on by 33 ms and each running script gets its Tick. An
        /// exception out of a Tick stops that script.
        /// </summary>
        public static void RunFrame()
        {
            pressed = pressedNext;
            pressedNext = new HashSet<object>();
            UI.ClearFrame();
            Advance(FrameTime);
            foreach (var script in Scripts.Where(s => !s.Stopped).ToList())
            {
                try
                {
                    script.RaiseTick();
                }
                catch (Exception e)
                {
                    script.Stopped = true;
                    Errors.Add(e);
                }
            }
            pressed.Clear();
        }

        internal static void Advance(int ms)
        {
            GameTime += ms;
            foreach (var scene in World.Scenes)
            {
                scene.Phase = System.Math.Min(1f, scene.Phase + scene.Rate * ms / 2000f);
            }
            if (Player.Character.RespawnTime <= GameTime)
            {
                Player.Character.RespawnTime = null;
                Player.Character.Position = start;
            }
        }
    }

    public static class UI
    {
        private static string subtitle;
        private static int subtitleEnd;
        private static string help;
        private static int helpEnd;

        /// <summary>The subtitle on screen now, or null.</summary>
        public static string Subtitle => Game.GameTime < subtitleEnd ? subtitle : null;
        /// <summary>The help message on screen now, or null.</summary>
        public static string Help => Game.GameTime < helpEnd ? help : null;
        /// <summary>The one-frame help text shown this frame, or null.</summary>
        public static string Prompt { get; internal set; }
        /// <summary>The texts drawn this frame.</summary>
        public static List<string> Texts { get; } = new List<string>();
        /// <summary>The sprites drawn this frame.</summary>
        public static List<string> Sprites { get; } = new List<string>();

        public static void ShowSubtitle(string message) => ShowSubtitle(message, 2500);

        public static void ShowSubtitle(string message, int duration)
        {
            subtitle = message;
            subtitleEnd = Game.GameTime + duration;
        }

        public static void ShowHelpMessage(string message, int duration)
        {
            help = message;
            helpEnd = Game.GameTime + duration;
        }

        /// <summary>Takes off what was shown for one frame only.</summary>
        internal static void ClearFrame()
        {
            Prompt = null;
            Texts.Clear();
            Sprites.Clear();
        }
    }

    public class UIText
    {
        public UIText(string caption, Point position, float scale, Color color, Font font, bool centered, bool shadow, bool outline)
        {
            Caption = caption;
        }

        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;

        public void Draw()
        {
            if (Enabled)
            {
                UI.Texts.Add(Caption);
            }
        }
    }

    public static class World
    {
        internal static readonly Random Random = new Random();
        internal static readonly List<Entity> Entities = new List<Entity>();
        internal static readonly List<Blip> Blips = new List<Blip>();
        internal static readonly List<Scene> Scenes = new List<Scene>();
        internal static readonly HashSet<int> LoadedModels = new HashSet<int>();
        /// <summary>The relationship set between two groups, by (group, group).</summary>
        public static Dictionary<Tuple<int, int>, Relationship> Relationships { get; } = new Dictionary<Tuple<int, int>, Relationship>();

        public static IEnumerable<Prop> Props => Entities.OfType<Prop>().ToList();
        public static IEnumerable<Ped> Peds => Entities.OfType<Ped>().ToList();
        public static IEnumerable<Blip> AllBlips => Blips.ToList();

        public static Prop CreateProp(Model model, Vector3 position, bool dynamic, bool placeOnGround) => CreateProp(model, position, new Vector3(), dynamic, placeOnGround);

        public static Prop CreateProp(Model model, Vector3 position, Vector3 rotation, bool dynamic, bool placeOnGround)
        {
            var prop = new Prop(model, position) { Rotation = rotation };
            Entities.Add(prop);
            return prop;
        }

        public static Ped CreatePed(Model model, Vector3 position, float heading)
        {
            var ped = new Ped(model, position) { Heading = heading };
            Entities.Add(ped);
            return ped;
        }

        public static Blip CreateBlip(Vector3 position)
        {
            var blip = new Blip(position);
            Blips.Add(blip);
            return blip;
        }

        public static int AddRelationshipGroup(string groupName) => Game.GenerateHash(groupName);

        public static void SetRelationshipBetweenGroups(Relationship relationship, int group1, int group2)
        {
            Relationships[Tuple.Create(group1, group2)] = relationship;
        }

        internal static Scene SceneOf(int id) => id > 0 && id <= Scenes.Count ? Scenes[id - 1] : null;

        internal static void Clear()
        {
            Entities.Clear();
            Blips.Clear();
            Scenes.Clear();
            LoadedModels.Clear();
            Relationships.Clear();
        }
    }
}
