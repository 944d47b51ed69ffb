// Stand-in for the game's script API (not the game's code): native calls. The natives the
// world rules need act on the in-memory world; every other one is accepted and does nothing.
// Each call's arguments are kept as the native's last values.
using System;
using System.Collections.Generic;
using System.Linq;
using GTA.Math;

namespace GTA.Native
{
    public enum Hash : ulong
    {
        ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME = 1,
        ATTACH_ENTITY_TO_ENTITY,
        CREATE_SYNCHRONIZED_SCENE,
        DOES_BLIP_EXIST,
        DOES_ENTITY_EXIST,
        DRAW_SPRITE,
        END_TEXT_COMMAND_DISPLAY_HELP,
        GET_RANDOM_INT_IN_RANGE,
        GET_SYNCHRONIZED_SCENE_PHASE,
        GET_TEXTURE_RESOLUTION,
        HAS_STREAMED_TEXTURE_DICT_LOADED,
        PLAY_SOUND_FRONTEND,
        PLAY_SYNCHRONIZED_ENTITY_ANIM,
        REQUEST_ANIM_DICT,
        REQUEST_IPL,
        REQUEST_SCRIPT_AUDIO_BANK,
        REQUEST_STREAMED_TEXTURE_DICT,
        SET_AUDIO_FLAG,
        SET_PED_COMBAT_ATTRIBUTES,
        SET_PED_COMPONENT_VARIATION,
        SET_SYNCHRONIZED_SCENE_RATE,
        TASK_SYNCHRONIZED_SCENE,
        TRIGGER_MUSIC_EVENT,
    }

    public class InputArgument
    {
        internal readonly object Value;

        private InputArgument(object value)
        {
            Value = value;
        }

        public static implicit operator InputArgument(int value) => new InputArgument(value);
        public static implicit operator InputArgument(uint value) => new InputArgument(value);
        public static implicit operator InputArgument(byte value) => new InputArgument((int)value);
        public static implicit operator InputArgument(float value) => new InputArgument(value);
        public static implicit operator InputArgument(bool value) => new InputArgument(value);
        public static implicit operator InputArgument(string value) => new InputArgument(value);
        public static implicit operator InputArgument(Entity value) => new InputArgument(value);
        public static implicit operator InputArgument(Blip value) => new InputArgument(value);
    }

    public static class Function
    {
        /// <summary>
        /// The help native (0x8509B634FBE7DA11) begins a help text that the text component fills.
        /// </summary>
        private const Hash BeginHelp = (Hash)0x8509B634FBE7DA11;
        private static string helpText;
        internal static readonly Dictionary<Hash, object[]> LastValues = new Dictionary<Hash, object[]>();
        internal static readonly HashSet<string> TextureDicts = new HashSet<string>();

        /// <summary>
        /// The values a native was last called with, or null if it was never called.
        /// </summary>
        public static object[] LastCall(Hash hash) => LastValues.TryGetValue(hash, out var values) ? values : null;

        public static void Call(Hash hash, params InputArgument[] arguments)
        {
            Invoke(hash, arguments);
        }

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            object result = Invoke(hash, arguments);
            return result == null ? default(T) : (T)result;
        }

        private static object Invoke(Hash hash, InputArgument[] arguments)
        {
            object[] a = arguments.Select(x => x?.Value).ToArray();
            LastValues[hash] = a;
            switch (hash)
            {
                case Hash.GET_RANDOM_INT_IN_RANGE:
                    return (int)a[1] <= (int)a[0] ? (int)a[0] : World.Random.Next((int)a[0], (int)a[1]);
                case Hash.DOES_ENTITY_EXIST:
                    return a[0] is Entity entity && entity.Exists;
                case Hash.DOES_BLIP_EXIST:
                    return a[0] is Blip blip && blip.Exists;
                case Hash.CREATE_SYNCHRONIZED_SCENE:
                    var scene = new Scene { Origin = new Vector3((float)a[0], (float)a[1], (float)a[2]) };
                    World.Scenes.Add(scene);
                    return World.Scenes.Count;
                case Hash.SET_SYNCHRONIZED_SCENE_RATE:
                    var rated = World.SceneOf((int)a[0]);
                    if (rated != null)
                    {
                        rated.Rate = (float)a[1];
                    }
                    return null;
                case Hash.GET_SYNCHRONIZED_SCENE_PHASE:
                    return World.SceneOf((int)a[0])?.Phase ?? 0f;
                case Hash.TASK_SYNCHRONIZED_SCENE:
                    ((Ped)a[0]).Scene = World.SceneOf((int)a[1]);
                    return null;
                case Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM:
                    ((Entity)a[0]).Clip = (string)a[2];
                    return null;
                case Hash.ATTACH_ENTITY_TO_ENTITY:
                    ((Entity)a[0]).AttachTo((Entity)a[1], (int)a[2], new Vector3((float)a[3], (float)a[4], (float)a[5]), new Vector3((float)a[6], (float)a[7], (float)a[8]));
                    return null;
                case BeginHelp:
                    helpText = "";
                    return null;
                case Hash.ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME:
                    helpText += (string)a[0];
                    return null;
                case Hash.END_TEXT_COMMAND_DISPLAY_HELP:
                    UI.Prompt = helpText;
                    return null;
                case Hash.DRAW_SPRITE:
                    UI.Sprites.Add(a[0] + "/" + a[1]);
                    return null;
                case Hash.REQUEST_STREAMED_TEXTURE_DICT:
                    TextureDicts.Add((string)a[0]);
                    return null;
                // This returns true as soon as the dictionary has been requested. In the game a
                // texture dictionary streams in over later frames, so there the check can stay
                // false for a while after the request.
                case Hash.HAS_STREAMED_TEXTURE_DICT_LOADED:
                    return TextureDicts.Contains((string)a[0]);
            }
            return null;
        }
    }

    /// <summary>
    /// A synchronized scene: the phase grows from 0 to 1 over 2000 ms at rate 1.
    /// </summary>
    internal class Scene
    {
        public Vector3 Origin;
        public float Rate = 1f;
        /// <summary>
        /// The phase moves at a fixed 2000 ms per unit of rate, whichever clip is playing. A game
        /// scene's phase instead follows the length of its animations.
        /// </summary>
        public float Phase;
    }
}
