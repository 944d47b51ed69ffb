using System.Linq;
using GTA;
using GTA.Math;
using GTA.Native;
using Xunit;

namespace IslandTempleHeist.Tests
{
    /// <summary>One test for each job the script does, driven as the stand-in game does.</summary>
    public class JobTests
    {
        [Fact]
        public void Load_BuildsTheTempleSpawnsArmedGuardsAndPlacesTheBlip()
        {
            // The 489 given for Blip Icon comes back below as the sprite of the only blip.
            new Heist("Blip Icon=489\nLoot=cash");
            // This is the lowered door height. The lever test expects at least 10.5467 once the
            // door is raised, a rise of 3.31, and the death test expects 7.2367 again.
            Assert.Equal(7.2367f, Heist.VaultDoor.Position.Z, 3);
            Assert.Contains(World.Props, p => p.Model == "h4_prop_h4_lever_box_01a" && p.Position.DistanceTo(Heist.Lever) < 0.01f);
            Assert.Equal(6, World.Props.Count(p => p.Model == "ch_prop_ch_lobay_pillar"));
            Assert.Equal(5, World.Peds.Count());
            // Each of the five guards must hold a pistol or a carbine rifle as its current weapon.
            Assert.All(World.Peds, g => Assert.Contains(g.Weapons.Current, new[] { WeaponHash.Pistol, WeaponHash.CarbineRifle }));
            var blip = Assert.Single(World.AllBlips);
            Assert.Equal("Island Temple", blip.Name);
            Assert.Equal(489, (int)blip.Sprite);
        }

        [Fact]
        public void Approach_ShowsTheHelpOnceUntilThePlayerLeaves()
        {
            var h = new Heist();
            h.Goto(Heist.Approach);
            Assert.StartsWith("You're approaching the island.", UI.Help);
            // 15100 ms later the help is gone, and going to Start and back makes it show again.
            h.Wait(15100);
            Assert.Null(UI.Help);
            h.Goto(Heist.Start);
            h.Goto(Heist.Approach);
            Assert.StartsWith("You're approaching the island.", UI.Help);
        }

        [Fact]
        public void Start_InsideFiftyMetresRaisesTheAlarmAndShowsTheTake()
        {
            var h = new Heist();
            h.Goto(Heist.Outside);
            Assert.Equal("HEI4_FIN_SAFE_ROOM", Function.LastCall(Hash.TRIGGER_MUSIC_EVENT)[0]);
            Assert.Equal(3, Game.Player.WantedLevel);
            // Peds record only task names, so this checks that each guard was given a fight task.
            Assert.All(World.Peds, g => Assert.Contains("FightAgainst", g.RecordedTasks));
            Game.RunFrame();
            Assert.Equal("Enter the ~y~island temple.", UI.Subtitle);
            // The take starts at $0 in white, ~w~, beside its TAKE label.
            Assert.Equal(new[] { "TAKE", "~w~$0" }, UI.Texts);
        }

        [Fact]
        public void Enter_ShowsTheVaultTaskAndTheLeverPrompt()
        {
            var h = new Heist();
            h.Goto(Heist.Outside);
            h.Goto(Heist.Centre);
            Game.RunFrame();
            Assert.Equal("Find a way to reveal the ~y~hidden vault.", UI.Subtitle);
            // The prompt is cleared every frame, so null means none was drawn this frame at the
            // centre. At the lever one appears.
            Assert.Null(UI.Prompt);
            h.Goto(Heist.Lever);
            Assert.Equal("Press ~INPUT_CONTEXT~ to use the lever.", UI.Prompt);
        }

        [Fact]
        public void Lever_RaisesTheVaultWithSixStacks()
        {
            var h = new Heist();
            h.Goto(Heist.Outside);
            h.Goto(Heist.Lever);
            h.Press(Control.Context);
            // The lever box's clip is the one last given to PLAY_SYNCHRONIZED_ENTITY_ANIM.
            Assert.Equal("enter_lever", World.Props.First(p => p.Model == "h4_prop_h4_lever_box_01a").Clip);
            // At 2100 ms the six stacks exist but sit below 9 m. By 6100 ms the door is up, the
            // player is not invincible, the stacks are above 9.5 m and each has a Cash blip with
            // sprite 278.
            h.Wait(2100);
            Assert.Equal(6, Heist.Stacks.Length);
            Assert.All(Heist.Stacks, s => Assert.True(s.Position.Z < 9f));
            h.Wait(4000);
            Assert.True(Heist.VaultDoor.Position.Z >= 10.5467f);
            Assert.False(Game.Player.Character.IsInvincible);
            Assert.All(Heist.Stacks, s => Assert.True(s.Position.Z > 9.5f));
            Assert.Equal(6, World.AllBlips.Count(b => b.Name == "Cash" && (int)b.Sprite == 278));
            Assert.Equal(Heist.Loot, UI.Subtitle);
        }

        [Fact]
        public void Grab_TakesOneStackAndLeavesTheOthersGrabbable()
        {
            var h = new Heist();
            h.OpenVault();
            h.Goto(Heist.Spots[0]);
            Assert.Equal("Press ~INPUT_CONTEXT~ to start grabbing the ~g~cash.", UI.Prompt);
            h.Press(Control.Context);
            // 2200 ms after the press the prompt turns to tapping. 7000 ms later one stack and its
            // blip are gone.
            h.Wait(2200);
            Assert.Equal("Repeatedly tap ~INPUT_SCRIPT_RDOWN~ to quickly grab the ~g~cash.", UI.Prompt);
            h.Wait(7000);
            Assert.Equal(5, Heist.Stacks.Length);
            Assert.DoesNotContain(World.AllBlips, b => b.Position.DistanceTo(new Vector3(3551.82f, 2588.44f, 6.39f)) < 0.1f);
            Assert.Equal(5, World.AllBlips.Count(b => b.Name == "Cash"));
            // The arguments are ped, component, drawable, texture and palette. They compare as
            // boxed ints because the stub turns a byte argument into an int.
            Assert.Equal(new object[] { Game.Player.Character, 9, 1, 0, 2 }, Function.LastCall(Hash.SET_PED_COMPONENT_VARIATION));
            h.Goto(Heist.Spots[1]);
            Assert.Equal("Press ~INPUT_CONTEXT~ to start grabbing the ~g~cash.", UI.Prompt);
        }

        [Fact]
        public void TakeCounter_ShowsEachRiseGreenFor500ms()
        {
            var h = new Heist();
            h.OpenVault();
            h.Goto(Heist.Spots[0]);
            h.Press(Control.Context);
            // Frames run, at most 300 of them (9900 ms), until the take first shows a thousands
            // comma. The ?? covers a null take.
            for (int i = 0; i < 300 && !(Heist.Take ?? "").Contains(","); i++)
            {
                Game.RunFrame();
            }
            // Each digit group carries its own colour code, green right after the take rises.
            Assert.Equal(new[] { "TAKE", "~g~$5~g~,257" }, UI.Texts);
            // 600 ms is past the 500 ms green spell, so both groups are white again.
            h.Wait(600);
            Assert.Equal("~w~$5~w~,257", Heist.Take);
        }

        [Fact]
        public void Escape_PaysTheTakeOnceTheCopsAreLost()
        {
            var h = new Heist();
            h.OpenVault();
            h.Grab(0);
            // Nothing is paid while the player is wanted. At wanted level 0 the next frame pays 5
            // × 5257 = 26285.
            h.Goto(Heist.Start);
            Game.RunFrame();
            Assert.Equal("Lose the cops.", UI.Subtitle);
            Assert.Equal(0, Game.Player.Money);
            Game.Player.WantedLevel = 0;
            Game.RunFrame();
            Assert.Equal(5 * 5257, Game.Player.Money);
            Assert.Equal("~g~Heist passed.", UI.Subtitle);
            // After the pay no stacks are left, a single blip remains and the five guards stay.
            Assert.Empty(Heist.Stacks);
            Assert.Single(World.AllBlips);
            Assert.Equal(5, World.Peds.Count());
        }

        [Fact]
        public void Abandon_PastThreeHundredMetresResetsWithoutPay()
        {
            var h = new Heist();
            h.Goto(Heist.Outside);
            h.Goto(Heist.Lever);
            // This point is about 409 m from the first guard post listed in the death test (dx
            // 346, dy 219).
            h.Goto(new Vector3(3900f, 2800f, 5f));
            Game.RunFrame();
            Assert.Equal("~r~You got too far away.", UI.Subtitle);
            Assert.Equal(0, Game.Player.Money);
            h.Goto(Heist.Outside);
            Game.RunFrame();
            Assert.Equal("Enter the ~y~island temple.", UI.Subtitle);
        }

        [Fact]
        public void Death_RemovesTheLootThenLowersTheVaultAndRespawnsTheGuards()
        {
            // These are the guards' posts. After the death each guard must be within 0.01 m of
            // one.
            var posts = new[]
            {
                new Vector3(3553.85f, 2581.42f, 9.3f), new Vector3(3547.6f, 2581.85f, 9.3f), new Vector3(3546.39f, 2586.95f, 9.3f),
                new Vector3(3511.01f, 2562.19f, 9.3f), new Vector3(3515.6f, 2572.59f, 9.3f),
            };
            var h = new Heist();
            h.OpenVault();
            Game.Player.Character.Kill();
            // IsDead clears only when the clock reaches the respawn time, 5000 ms after Kill, and
            // RunFrame itself adds only 33 ms. The rest comes from Wait calls made during this
            // frame's ticks.
            Game.RunFrame();
            Assert.False(Game.Player.Character.IsDead);
            Assert.Empty(Heist.Stacks);
            Assert.Single(World.AllBlips);
            Assert.Equal(7.2367f, Heist.VaultDoor.Position.Z, 3);
            Assert.Equal(5, World.Peds.Count());
            Assert.All(World.Peds, g => Assert.Contains(posts, p => p.DistanceTo(g.Position) < 0.01f));
            Assert.Equal("HEI4_FIN_STOP_MUSIC", Function.LastCall(Hash.TRIGGER_MUSIC_EVENT)[0]);
        }

        [Fact]
        public void Settings_AreReadAgainOnEachUse()
        {
            var h = new Heist("Blip Icon=76\nLoot=cash");
            // The settings change after construction, and the stacks built afterwards use the gold
            // model.
            h.Settings("Blip Icon=76\nLoot=gold");
            h.OpenVault();
            Assert.All(Heist.Stacks, s => Assert.Equal(new Model("h4_prop_h4_gold_stack_01a"), s.Model));
        }
    }
}
