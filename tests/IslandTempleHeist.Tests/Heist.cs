using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IslandTempleHeist.Tests
{
    /// <summary>
    /// Runs the real script in a fresh stand-in world, from a working folder holding its own
    /// scripts/IslandTempleHeist.ini, and drives it frame by frame as the stand-in game does.
    /// </summary>
    public class Heist
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "IslandTempleHeist.Tests");
        public static readonly Vector3 Start = new Vector3(3400f, 2500f, 5f);
        public static readonly Vector3 Centre = new Vector3(3551.10f, 2587.19f, 8.44f);
        public static readonly Vector3 Lever = new Vector3(3548.05f, 2585.81f, 9.73f);
        public static readonly Vector3 Approach = new Vector3(3500f, 2560f, 9f);
        public static readonly Vector3 Outside = new Vector3(3520f, 2570f, 9f);
        public static readonly Vector3[] Spots =
        {
            new Vector3(3551.48f, 2585.27f, 9.39f), new Vector3(3549.61f, 2585.35f, 9.39f),
            new Vector3(3548.31f, 2587.44f, 9.39f), new Vector3(3550.19f, 2588.98f, 9.39f),
            new Vector3(3552.10f, 2589.07f, 9.39f), new Vector3(3553.10f, 2586.62f, 9.39f),
        };
        public const string Loot = "Loot the ~g~valuables~w~ or escape the island.";

        /// <summary>
        /// The settings text goes under [Settings] as written, so separate keys with \n.
        /// </summary>
        public Heist(string settings = "Blip Icon=76\nLoot=cash")
        {
            Directory.CreateDirectory(Path.Combine(Folder, "scripts", "IslandTempleHeist"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dooropen.wav"), Path.Combine(Folder, "scripts", "IslandTempleHeist", "dooropen.wav"), true);
            Settings(settings);
            // Set before the script is built, since IniFile paths resolve against the working
            // directory.
            Environment.CurrentDirectory = Folder;
            Game.Reset(Start);
            new IslandTempleHeist();
            // This frame gives the script its first Tick before any test step.
            Game.RunFrame();
        }

        public void Settings(string settings)
        {
            File.WriteAllText(Path.Combine(Folder, "scripts", "IslandTempleHeist.ini"), "[Settings]\n" + settings + "\n");
        }

        public void Wait(int ms)
        {
            // Runs whole 33 ms frames until the target is passed or met, so it may overshoot: from
            // 0, Wait(100) runs four frames and stops at 132.
            for (int end = Game.GameTime + ms; Game.GameTime < end;)
            {
                Game.RunFrame();
            }
        }

        public void Goto(Vector3 position)
        {
            Game.Player.Character.Position = position;
            Game.RunFrame();
        }

        public void Press(GTA.Control control)
        {
            // A press lasts for the next frame only, so running that frame at once makes the
            // script see it in exactly one Tick.
            Game.Press(control);
            Game.RunFrame();
        }

        public void Press(Keys key)
        {
            Game.Press(key);
            Game.RunFrame();
        }

        /// <summary>Starts the heist, pulls the lever and waits until the vault is up.</summary>
        public void OpenVault()
        {
            Goto(Outside);
            Goto(Lever);
            Press(GTA.Control.Context);
            Wait(6000);
        }

        /// <summary>Grabs the stack at a spot without tapping, to the end of the exit scene.</summary>
        public void Grab(int spot)
        {
            Goto(Spots[spot]);
            Press(GTA.Control.Context);
            Wait(9000);
        }

        /// <summary>Leaves with the loot and loses the cops.</summary>
        public void Escape()
        {
            Goto(Start);
            // Clearing the wanted level directly stands in for losing the cops.
            Game.Player.WantedLevel = 0;
            Game.RunFrame();
        }

        public static Prop[] Stacks => World.Props.Where(p => p.Model.Name.Contains("_stack_")).ToArray();
        public static Prop VaultDoor => World.Props.First(p => p.Model == "ch_prop_ch_vault_d_door_01a");
        /// <summary>
        /// The last text drawn in the latest frame, or null if none was drawn.
        /// </summary>
        public static string Take => UI.Texts.LastOrDefault();
    }
}
