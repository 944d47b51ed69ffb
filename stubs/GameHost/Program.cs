// Stand-in for the game (not the game's code): it does the hook's part, constructing every
// Script in the IslandTempleHeist assembly and raising Tick each frame, and takes the player's
// actions from standard input, one a line. Run it from the folder that holds scripts/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;

namespace GameHost
{
    public static class Program
    {
        /// <summary>Where the player starts: about 170 m from the temple.</summary>
        private static readonly Vector3 Start = new Vector3(3400f, 2500f, 5f);
        private const string Usage = "actions: goto X Y Z | press context|rdown|space | wait MS | wanted N | die | status | quit";
        private static List<string> shown;
        private static int errorsShown;

        public static int Main()
        {
            Game.Reset(Start);
            foreach (var type in typeof(IslandTempleHeist.IslandTempleHeist).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract))
            {
                Activator.CreateInstance(type);
            }
            Console.WriteLine("script loaded; " + Usage);
            shown = Screen();
            Frame();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split('#')[0].Trim().ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words[0] == "quit")
                {
                    break;
                }
                if (!Act(words))
                {
                    Console.WriteLine(Usage);
                }
            }
            return 0;
        }

        private static bool Act(string[] w)
        {
            float x = 0, y = 0, z = 0;
            int n = 0;
            switch (w[0])
            {
                case "goto" when w.Length == 4 && Float(w[1], out x) && Float(w[2], out y) && Float(w[3], out z):
                    Game.Player.Character.Position = new Vector3(x, y, z);
                    Frame();
                    return true;
                case "press" when w.Length == 2 && (w[1] == "context" || w[1] == "rdown"):
                    Game.Press(w[1] == "context" ? GTA.Control.Context : GTA.Control.ScriptRDown);
                    Frame();
                    return true;
                case "press" when w.Length == 2 && w[1] == "space":
                    Game.Press(Keys.Space);
                    Frame();
                    return true;
                case "wait" when w.Length == 2 && int.TryParse(w[1], out n) && n >= 0:
                    // Time passes in whole 33 ms frames, so a wait ends on the first frame at or
                    // past its end. In the game, frame time varies with the frame rate.
                    for (int end = Game.GameTime + n; Game.GameTime < end;)
                    {
                        Frame();
                    }
                    return true;
                case "wanted" when w.Length == 2 && int.TryParse(w[1], out n) && n >= 0 && n <= 5:
                    Game.Player.WantedLevel = n;
                    Frame();
                    return true;
                case "die" when w.Length == 1:
                    Game.Player.Character.Kill();
                    Frame();
                    return true;
                case "status" when w.Length == 1:
                    Console.WriteLine("position " + Game.Player.Character.Position + (Game.Player.Character.IsDead ? " (dead)" : "") + ", time " + Game.GameTime + " ms");
                    foreach (var s in Screen())
                    {
                        Console.WriteLine(s);
                    }
                    foreach (var b in World.AllBlips)
                    {
                        Console.WriteLine("blip " + b.Name + ", sprite " + (int)b.Sprite + " at " + b.Position);
                    }
                    var stacks = World.Props.Where(p => p.Model.Name.Contains("_stack_")).ToList();
                    Console.WriteLine(stacks.Count + " loot stacks" + string.Concat(stacks.Select(p => "\n  " + p.Model.Name + " at " + p.Position)));
                    Console.WriteLine(World.Peds.Count() + " guards, " + World.Props.Count() + " props");
                    return true;
            }
            return false;
        }

        private static bool Float(string s, out float f) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);

        /// <summary>Runs one frame and prints what changed on screen, and any script error.</summary>
        private static void Frame()
        {
            Game.RunFrame();
            var now = Screen();
            foreach (var s in now.Where(s => !shown.Contains(s)))
            {
                Console.WriteLine(s);
            }
            shown = now;
            for (; errorsShown < Game.Errors.Count; errorsShown++)
            {
                Console.WriteLine("script stopped: " + Game.Errors[errorsShown]);
            }
        }

        private static List<string> Screen()
        {
            var screen = new List<string>
            {
                "subtitle: " + UI.Subtitle,
                "help: " + UI.Help,
                "prompt: " + UI.Prompt,
                "drawn: " + string.Join(" | ", UI.Texts),
                "money: $" + Game.Player.Money,
                "wanted: " + Game.Player.WantedLevel,
            };
            return screen;
        }
    }
}
