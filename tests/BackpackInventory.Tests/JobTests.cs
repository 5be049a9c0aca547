/*
 * Drives the BackpackInventory script through GameSession. Each test gives Play a list of host
 * commands, such as weapon, select, comp, vehicle, hold, press, release, wait, frames, set and
 * state. It then checks the text printed back and the ini the script writes. hold 157 with press
 * 173 picks DOWN in the first menu, because control numbers follow the ini defaults listed in the
 * class summary. States cuts the output into the blocks printed by state, and tests index them in
 * order. A second Play on the same session reads the ini that the first one left behind.
 */
using System.Linq;
using Xunit;

namespace BackpackInventory.Tests
{
    /// <summary>
    /// One test for each job of shared/jobs.md, played through the host with the ini's default
    /// controls: MENU1 157, MENU2 73, UP 172, DOWN 173, SELECT 176, pick-up 51.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Weapon hashes used as text in weapon and select commands; the carry test shows that Kept
        /// stays in hand without a bag while Dropped is turned into a pickup.
        /// </summary>
        const string Kept = "2210333304";
        const string Dropped = "3220176749";

        /// <summary>
        /// The blocks that `state` printed, each up to the next one.
        /// </summary>
        static string[] States(string output)
        {
            // Splitting on a newline followed by "player " and skipping the first piece drops
            // whatever came before the first state. Each block runs up to the next state, so
            // "a\nplayer x\nb\nplayer y" gives ["x\nb", "y"], and anything printed after a state
            // lands in that state's block.
            return output.Split(new[] { "\nplayer " }, System.StringSplitOptions.None).Skip(1).ToArray();
        }

        [Fact]
        public void StartLoadsTheScriptWhichReadsItsIniAndWritesTheWornFlag()
        {
            GameSession game = new GameSession();
            string output = game.Play("wait 1000");
            Assert.Contains("loaded BackpackInventory.BackpackInventory from scripts/BackpackInventory.dll", output);
            // MODEL=8 is the drawable that other tests put in slot 10 with "comp 10 8 0" to give
            // the player the bag.
            Assert.Contains("MICHAELES_BAG_STAT=false", game.Ini);
            Assert.Contains("MODEL=8", game.Ini);
        }

        [Fact]
        public void CarryRulesDropUnheldListedWeaponsWithoutABag()
        {
            GameSession game = new GameSession();
            // With no bag, Dropped is turned into a pickup that keeps all 70 of its rounds, only
            // Kept with its 50 stays, and the move rate is left at 1.
            string without = game.Play("weapon " + Kept + " 50", "weapon " + Dropped + " 70", "select " + Kept, "wait 1000", "state");
            Assert.Contains("pickup " + Dropped + " with 70 ammo", without);
            Assert.Equal("weapons " + Kept + "(50) in hand " + Kept, GameSession.Last(without, "weapons"));
            Assert.EndsWith("move rate 1", GameSession.Last(without, "movement"));

            // This runs on the same session once "comp 10 8 0" has put the bag on, so both weapons
            // are kept, movement slows to 0.7 and the worn flag in the ini turns true.
            string with = game.Play("comp 10 8 0", "weapon " + Kept + " 50", "weapon " + Dropped + " 70", "select " + Kept, "wait 1000", "state");
            Assert.DoesNotContain("pickup", with);
            Assert.EndsWith("move rate 0.7", GameSession.Last(with, "movement"));
            Assert.Contains("MICHAELES_BAG_STAT=true", game.Ini);
        }

        [Fact]
        public void DroppedBagLiesByThePlayerAndIsPickedUpAgain()
        {
            // "comp 10 8 3" sets slot 10 to drawable 8 with texture 3, and state prints clothes as
            // slot:drawable/texture. Dropping clears the slot to 10:0/0 and leaves the bag prop
            // beside the player. Picking the prop up with control 51 brings 10:8/3 back, so the
            // texture survives the drop.
            string output = new GameSession().Play("comp 10 8 3", "wait 1000", "hold 157", "press 173", "release 157", "wait 100", "state", "press 51", "state");
            string[] states = States(output);
            Assert.Contains("prop ng_proc_binbag_01a at (-0.09, 0.07, -0.21), blip White \"Bag\"", states[0]);
            Assert.Contains(" 10:0/0 ", states[0]);
            Assert.Contains("animation -", states[0]);
            Assert.Contains("notice: Bag unset", output);
            Assert.Contains("subtitle: bag.png was not found", output);
            Assert.DoesNotContain("prop ", states[1]);
            Assert.Contains(" 10:8/3 ", states[1]);
            // The "Bag set" notice from the pick-up comes after the first state and before the
            // second, so it is found in states[0].
            Assert.Contains("notice: Bag set", states[0]);
        }

        [Fact]
        public void GetBagPutsANewBagBesideThePlayer()
        {
            // Without a bag, the first menu offers Get bag, and SELECT places a prop. Picking it
            // up gives drawable 8 with texture 0.
            string output = new GameSession().Play("wait 1000", "hold 157", "frames 2", "press 176", "release 157", "frames 2", "state", "press 51", "state");
            string[] states = States(output);
            Assert.Contains("help:  ~INPUT_CELLPHONE_SELECT~ Get bag", output);
            Assert.Contains("prop ng_proc_binbag_01a", states[0]);
            Assert.DoesNotContain("prop ", states[1]);
            Assert.Contains(" 10:8/0 ", states[1]);
        }

        [Fact]
        public void MissionBagIsTakenOffWithoutAProp()
        {
            // Slot 9 drawable 1 with slot 10 drawable 4 is removed by DOWN, which clears both
            // slots and places no prop.
            string output = new GameSession().Play("comp 9 1 0", "comp 10 4 0", "wait 1000", "hold 157", "press 173", "release 157", "state");
            Assert.Contains("notice: Bag unset", output);
            Assert.Contains(" 9:0/0 10:0/0 ", output);
            Assert.DoesNotContain("prop ", output);
        }

        [Fact]
        public void BagLeftInAVehicleIsTakenBackThereAlsoAfterARestart()
        {
            GameSession game = new GameSession();
            // In a vehicle, the first menu offers UP and DOWN. DOWN stores the bag in the car,
            // marks the car wanted and adds a blue blip; UP puts the bag back on and takes the
            // blip away. The last DOWN leaves the bag in the car when the session ends, so the
            // plate is written to the ini.
            string output = game.Play("comp 10 8 0", "vehicle ABC123 car", "wait 1000", "hold 157", "frames 2", "press 173", "state", "press 172", "state", "press 173");
            string[] states = States(output);
            Assert.Contains("help: ~INPUT_CELLPHONE_UP~Put Bag On ~INPUT_CELLPHONE_DOWN~take Bag off", output);
            Assert.Contains("notice: Bag unset", output);
            Assert.Contains(" 10:0/0 ", states[0]);
            Assert.Contains("vehicle ABC123 car wanted at (0.00, 0.00, 0.00), blip Blue \"Michael's Bag\"", states[0]);
            Assert.Contains(" 10:8/0 ", states[1]);
            Assert.DoesNotContain("blip", GameSession.Last(states[1], "vehicle"));
            Assert.Contains("SAVED_VEH_MICHAELES=ABC123", game.Ini);

            // The vehicle is given again with the same plate. The script must find it from the
            // saved ini line, and the blip text it then writes is checked exactly as "Michaels's
            // Bag".
            string restarted = game.Play("vehicle ABC123 car", "wait 1000", "state", "hold 157", "press 172", "state");
            states = States(restarted);
            Assert.Contains("blip Blue \"Michaels's Bag\"", states[0]);
            Assert.Contains("notice: Bag set", restarted);
            Assert.Contains(" 10:8/0 ", states[1]);
        }

        [Fact]
        public void StrapTogglesTheRucksackClipSetAndDownDropsTheWeaponInHand()
        {
            // With the bag on, hold 73 opens the second menu. Its first SELECT sets both rucksack
            // clip sets and its second clears them. Two DOWN presses then drop 453432689 as a
            // pickup with its 30 rounds, while the second press must not make a pickup of
            // 2725352035.
            string output = new GameSession().Play("comp 10 8 0", "wait 1000", "hold 73", "press 176", "state", "press 176", "state",
                "weapon 453432689 30", "select 453432689", "frames 2", "press 173", "press 173", "state");
            string[] states = States(output);
            Assert.Contains("help: ~INPUT_CELLPHONE_SELECT~Strap ~INPUT_CELLPHONE_DOWN~ Drop weapon", output);
            Assert.Contains("movement clip set move_p_m_zero_rucksack, weapon movement clip set move_p_m_zero_rucksack", states[0]);
            Assert.Contains("movement clip set -, weapon movement clip set -", states[1]);
            Assert.Contains("pickup 453432689 with 30 ammo", states[2]);
            Assert.DoesNotContain("pickup 2725352035", states[2]);
        }

        [Theory]
        [InlineData("PLAYER_ZERO", "comp 10 8 0")]
        [InlineData("mp_f_freemode_01", "comp 10 66 0")]
        public void HelmetGoesOnUnarmedAndComesOffAgain(string model, string bag)
        {
            // The player holds Kept with the bag on. UP in the first menu plays the put_on_helmet
            // animation, and the hand holds 2725352035 in the first state. A second UP takes the
            // helmet off, and its notice falls into states[0] because it prints before the next
            // state.
            string output = new GameSession().Play("model " + model, bag, "weapon " + Kept + " 5", "select " + Kept, "wait 1000", "hold 157", "press 172", "release 157",
                "wait 2000", "state", "hold 157", "press 172", "release 157", "wait 2000", "state");
            string[] states = States(output);
            Assert.Contains("help: ~INPUT_CELLPHONE_UP~ Helmet~n~~INPUT_CELLPHONE_DOWN~ Drop bag", output);
            Assert.Contains("animation: veh@common@fp_helmet@/put_on_helmet", output);
            Assert.Contains("notice: Helmet is on", output);
            Assert.Contains("in hand 2725352035", states[0]);
            Assert.Contains("helmet on", states[0]);
            Assert.Contains("notice: Helmet is off", states[0]);
            Assert.Contains("helmet off", states[1]);
        }

        [Theory]
        [InlineData("PLAYER_ZERO", "comp 10 8 0", "frames 1", " 9:2/0 ")]
        [InlineData("PLAYER_ONE", "comp 10 3 0", "vehicle B bike", " 9:1/0 ")]
        [InlineData("PLAYER_TWO", "comp 10 5 0", "vehicle Q quadbike", " 9:1/0 ")]
        [InlineData("mp_f_freemode_01", "comp 10 66 0", "frames 1", " 5:40/0 ")]
        [InlineData("mp_m_freemode_01", "comp 10 66 0", "frames 1", " 5:44/0 ")]
        public void DuffleBagShowsWithTheBagAndAListedWeapon(string model, string bag, string where, string slot)
        {
            string output = new GameSession().Play("model " + model, bag, "weapon " + Kept + " 5", where, "wait 2000", "state");
            // A space is added after the clothes line so that a slot printed last on that line
            // still matches a pattern ending in a space.
            Assert.Contains(slot, GameSession.Last(output, "clothes") + " ");
        }

        [Fact]
        public void DuffleBagIsClearedInACarOrWithoutAListedWeaponAndLeftAloneWhenOff()
        {
            GameSession game = new GameSession();
            // The same session is used four times. A car clears slot 9 even with Kept held, and
            // drawable 3 in slot 9 is cleared when no listed weapon is held.
            Assert.Contains(" 9:0/0 ", game.Play("comp 10 8 0", "weapon " + Kept + " 5", "wait 1000", "vehicle X car", "wait 1000", "state"));
            Assert.Contains(" 9:0/0 ", game.Play("comp 10 8 0", "comp 9 3 0", "wait 1000", "state"));
            // Drawable 5 in slot 9 stays with a listed weapon. With DUFFLEBAG false, drawable 3 in
            // slot 9 is left as it is, even though a listed weapon is held.
            Assert.Contains(" 9:5/0 ", game.Play("comp 10 8 0", "comp 9 5 0", "weapon " + Kept + " 5", "wait 1000", "state"));
            Assert.Contains(" 9:3/0 ", game.With("DUFFLEBAG", "false").Play("comp 10 8 0", "comp 9 3 0", "weapon " + Kept + " 5", "wait 1000", "state"));
        }

        [Fact]
        public void WeaponSwitchPlaysTheReachAndClearsIt()
        {
            // The select prints the reach animation after the first state, so it lands in
            // states[0]. Two frames later, the second state shows the animation cleared.
            string output = new GameSession().Play("comp 10 8 0", "weapon " + Kept + " 5", "wait 1000", "state", "select " + Kept, "frames 2", "state");
            string[] states = States(output);
            Assert.Contains("animation: mp_arrest_paired/cop_p1_rf_right_0", states[0]);
            Assert.Contains("animation -", states[1]);
        }

        [Theory]
        [InlineData("set aiming on", "HINT_TOGGLE", "true")]
        [InlineData("set cutscene on", "HINT_TOGGLE", "true")]
        [InlineData("frames 1", "CUSTOM_WEAPON_BACKPACK_HOLSTER_ANIMATION", "false")]
        public void WeaponSwitchPlaysNoReachWhenBlocked(string situation, string key, string value)
        {
            // The situation command runs before the select, so any reach animation would print
            // into the block of the first state, and that is the block that is checked.
            string output = new GameSession().With(key, value).Play("comp 10 8 0", "weapon " + Kept + " 5", "wait 1000", "state", situation, "select " + Kept, "frames 2", "state");
            Assert.DoesNotContain("animation: mp_arrest_paired", States(output)[0]);
        }

        [Theory]
        [InlineData("set parachute 0")]
        [InlineData("set freefall on")]
        [InlineData("set gadget on")]
        public void BagComesOffForTheParachuteAndKeepsItsTexture(string parachute)
        {
            // Each on setting is undone by Replace: "set parachute 0" becomes "set parachute off",
            // and "set gadget on" becomes "set gadget off". After that, Get bag and a pick-up must
            // bring back drawable 8 with its texture 3.
            string output = new GameSession().Play("comp 10 8 3", "weapon " + Kept + " 5", "wait 1000", parachute, "wait 1000", "state",
                parachute.Replace(" 0", " off").Replace(" on", " off"), "wait 1000", "hold 157", "press 176", "release 157", "frames 2", "press 51", "state");
            string[] states = States(output);
            Assert.Contains(" 9:0/0 10:0/0 ", states[0]);
            Assert.Contains(" 10:8/3 ", states[1]);
        }

        [Theory]
        [InlineData("dead")]
        [InlineData("switch")]
        public void DroppedBagIsDeletedOnDeathOrSwitch(string situation)
        {
            // Without a bag, Get bag places a prop. Death or a character switch must remove it
            // within a second.
            string output = new GameSession().Play("hold 157", "press 176", "release 157", "frames 2", "state", "set " + situation + " on", "wait 1000", "state");
            string[] states = States(output);
            Assert.Contains("prop ng_proc_binbag_01a", states[0]);
            Assert.DoesNotContain("prop ", states[1]);
        }

        [Fact]
        public void HintsHideWhileThePistolIsInHand()
        {
            // With 453432689 in hand, neither menu shows a hint, whether or not the bag is on,
            // including after comp puts the bag on while the first menu is held.
            string output = new GameSession().Play("weapon 453432689 5", "select 453432689", "wait 1000", "hold 157", "frames 2", "comp 10 8 0", "wait 1000", "release 157", "hold 73", "frames 2");
            Assert.DoesNotContain("help:", output);
        }

        [Fact]
        public void HintToggleOffLeavesOnlyMichaelsGetBagHint()
        {
            string output = new GameSession().With("HINT_TOGGLE", "false").Play("hold 157", "frames 2", "comp 10 8 0", "wait 1000", "release 157", "hold 73", "frames 2");
            Assert.Contains("help:  ~INPUT_CELLPHONE_SELECT~ Get bag", output);
            // Assert.Single counts the output lines that start with "help:", so any other hint
            // would fail here.
            Assert.Single(output.Split('\n'), line => line.StartsWith("help:"));
        }

        [Theory]
        [InlineData("holdStrap.wav", "draw.wav")]
        [InlineData("draw.wav", "holdStrap.wav")]
        public void MissingSoundShowsItsSubtitleAndTheOtherStillPlays(string missing, string played)
        {
            GameSession game = new GameSession();
            // The sound file is deleted from the session's scripts folder before play. Each theory
            // row removes one sound and checks that only that sound's subtitle is shown, with no
            // script error.
            System.IO.File.Delete(System.IO.Path.Combine(game.Folder, "scripts", "BackpackInventory", missing));
            string output = game.Play("comp 10 8 0", "frames 2", "state");
            Assert.Contains("subtitle: " + missing + " is not found!", output);
            Assert.DoesNotContain(played + " is not found!", output);
            Assert.DoesNotContain("script error", output);
        }

        [Fact]
        public void InvalidComponentIsReportedAndTheStepsAfterItStillRun()
        {
            string output = new GameSession().With("COMPONENTID", "12").Play("comp 9 1 0", "wait 1000", "hold 157", "press 173", "state",
                "press 176", "frames 2", "press 51", "state");
            string[] notices = output.Split('\n').Where(line => line.StartsWith("notice:")).ToArray();
            // Component 12 makes both the drop and the later pick-up report an invalid component
            // first. The unset and set notices still follow in this exact order.
            Assert.Equal(new[] { "notice: Invalid Component number", "notice: Bag unset", "notice: Invalid Component number", "notice: Bag set" }, notices);
            Assert.Contains(" 9:0/0 ", States(output)[0]);
            Assert.DoesNotContain("prop ", States(output)[1]);
        }

        [Theory]
        [InlineData("phone")]
        [InlineData("ragdoll")]
        [InlineData("aiming")]
        public void PhoneRagdollOrAimingCloseTheMenus(string situation)
        {
            // Each situation is switched on before either menu is held, so neither menu may print
            // a hint.
            string output = new GameSession().Play("comp 10 8 0", "wait 1000", "set " + situation + " on", "hold 157", "frames 2", "release 157", "hold 73", "frames 2");
            Assert.DoesNotContain("help:", output);
        }

        [Fact]
        public void MeatHookSceneBlocksTheStrapAndTheReach()
        {
            // While the meat hook animation plays, a weapon select must start no reach, and a
            // strap press must leave the weapon movement clip set unset.
            string output = new GameSession().Play("comp 10 8 0", "anim missmic2@meat_hook michael_meat_hook_idle", "weapon " + Kept + " 5", "wait 1000",
                "select " + Kept, "frames 2", "hold 73", "press 176", "state");
            Assert.DoesNotContain("animation: mp_arrest_paired", output);
            Assert.Contains("weapon movement clip set -", output);
            Assert.Contains("animation missmic2@meat_hook/michael_meat_hook_idle", output);
        }
    }
}
