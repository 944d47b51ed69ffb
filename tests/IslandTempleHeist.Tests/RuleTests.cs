/*
 * Tests of the heist's rules and error paths, each building a Heist from settings text and driving
 * it with helper moves such as OpenVault, Goto, Press, Grab and Escape. After each step the checks
 * read shared views: Heist.Stacks, World props and blips, UI prompt and subtitle text, and the
 * player's money.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using Xunit;

namespace IslandTempleHeist.Tests
{
    /// <summary>The rules and error paths the jobs rest on.</summary>
    public class RuleTests
    {
        [Theory]
        [InlineData("cash", "Cash", 278, "~g~cash", 5 * 5257)]
        [InlineData("weed", "Weed", 469, "~g~weed", 5 * 7557)]
        [InlineData("coke", "Coke", 514, "~m~coke", 5 * 9557)]
        [InlineData("gold", "Gold", 618, "~y~gold", 5 * 14257)]
        public void EachLootType_HasItsOwnStackBlipAndPay(string loot, string name, int sprite, string label, int pay)
        {
            var h = new Heist("Blip Icon=76\nLoot=" + loot);
            h.OpenVault();
            Assert.All(Heist.Stacks, s => Assert.Equal(new Model("h4_prop_h4_" + loot + "_stack_01a"), s.Model));
            // Six blips carry the loot's name and sprite, one for each of the six stacks counted
            // elsewhere.
            Assert.Equal(6, World.AllBlips.Count(b => b.Name == name && (int)b.Sprite == sprite));
            h.Goto(Heist.Spots[5]);
            Assert.Equal("Press ~INPUT_CONTEXT~ to start grabbing the " + label + ".", UI.Prompt);
            h.Grab(5);
            h.Escape();
            Assert.Equal(pay, Game.Player.Money);
        }

        [Fact]
        public void RandomLoot_IsOneOfTheFourTypes()
        {
            new Heist("Blip Icon=76\nLoot=Random").OpenVault();
            var model = Heist.Stacks.Select(s => s.Model.Name).Distinct().Single();
            // The "Island Temple" blip is excluded so only loot blips remain, and Single fails
            // unless they all share one sprite.
            var sprite = World.AllBlips.Where(b => b.Name != "Island Temple").Select(b => (int)b.Sprite).Distinct().Single();
            Assert.Contains(model + " " + sprite, new[]
            {
                "h4_prop_h4_cash_stack_01a 278", "h4_prop_h4_weed_stack_01a 469", "h4_prop_h4_coke_stack_01a 514", "h4_prop_h4_gold_stack_01a 618",
            });
        }

        [Fact]
        public void MissingBlipIcon_StopsTheSetup()
        {
            new Heist("Loot=cash");
            // A settings text with no Blip Icon key yields exactly one FormatException and spawns
            // no props or blips.
            Assert.IsType<FormatException>(Assert.Single(Game.Errors));
            Assert.Empty(World.Props);
            Assert.Empty(World.AllBlips);
        }

        [Fact]
        public void Context_AwayFromTheLeverOrAStack_DoesNothing()
        {
            var h = new Heist();
            h.Goto(Heist.Outside);
            h.Goto(Heist.Centre);
            // Pressing Context before the vault opens keeps the objective text and spawns no
            // stacks.
            h.Press(GTA.Control.Context);
            h.Wait(3000);
            Assert.Equal("Find a way to reveal the ~y~hidden vault.", UI.Subtitle);
            Assert.Empty(Heist.Stacks);
            h.OpenVault();
            h.Goto(Heist.Centre);
            // After opening, pressing at the centre, away from any stack, shows no prompt and
            // leaves all six stacks.
            h.Press(GTA.Control.Context);
            h.Wait(3000);
            Assert.Null(UI.Prompt);
            Assert.Equal(6, Heist.Stacks.Length);
            Assert.Equal(Heist.Loot, UI.Subtitle);
        }

        [Fact]
        public void Taps_WithScriptRDownOrSpace_SpeedUpTheGrab()
        {
            var h = new Heist();
            h.OpenVault();
            Func<int, Action, int> grabTime = (spot, tap) =>
            {
                h.Goto(Heist.Spots[spot]);
                h.Press(GTA.Control.Context);
                int start = Game.GameTime;
                // The loop ends when a stack disappears or after 20000 ms of game time, so a grab
                // that never finishes returns about 20000 instead of hanging.
                for (int stacks = Heist.Stacks.Length; Heist.Stacks.Length == stacks && Game.GameTime < start + 20000;)
                {
                    tap();
                    Game.RunFrame();
                }
                return Game.GameTime - start;
            };
            // Each timing uses a different spot, so every grab starts at a stack that is still
            // there.
            int untapped = grabTime(0, () => { });
            Assert.True(grabTime(1, () => Game.Press(GTA.Control.ScriptRDown)) < untapped);
            Assert.True(grabTime(2, () => Game.Press(Keys.Space)) < untapped);
        }

        [Fact]
        public void Escaping_BackInside99Metres_ReturnsToLooting()
        {
            var h = new Heist();
            h.OpenVault();
            h.Goto(Heist.Start);
            Game.RunFrame();
            Assert.Equal("Lose the cops.", UI.Subtitle);
            // Coming back toward the temple after the escape started returns the subtitle to the
            // looting text and pays nothing.
            h.Goto(Heist.Approach);
            Game.RunFrame();
            Assert.Equal(Heist.Loot, UI.Subtitle);
            Assert.Equal(0, Game.Player.Money);
        }

        [Fact]
        public void IniFile_ReadsEmptyForAMissingFileSectionOrKey()
        {
            var path = Path.Combine(Path.GetTempPath(), "IslandTempleHeist.Tests.ini");
            // A lowercase section, a capitalised key lookup and a padded value show that Read
            // ignores case and trims spaces.
            File.WriteAllText(path, "[settings]\n  loot =  Gold \n");
            var ini = new IniFile(path);
            Assert.Equal("Gold", ini.Read("Loot", "Settings"));
            Assert.Equal("", ini.Read("Blip Icon", "Settings"));
            Assert.Equal("", ini.Read("Loot", "Other"));
            Assert.Equal("", new IniFile(path + ".missing").Read("Loot", "Settings"));
        }
    }
}
