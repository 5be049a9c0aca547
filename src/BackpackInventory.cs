/*
 * Holds the shared state of a script that runs in the game and the routine that switches the
 * player's weapon movement clipset on or off. The constructor hooks OnTick to the Tick event.
 * Settings come from an INI file that is loaded once, when the instance is built. StrapHandle
 * branches on holdStrap. When it is false, it loads the move_p_m_zero_rucksack animation set and
 * then applies the clipset and calls StrapOn and BagSoundFX for a matching, enabled character.
 * When it is true, it resets the clipset and calls StrapOff under the same checks. Blips,
 * vehicles, timers, weapon hash tables and NAudio objects are fields shared across the partial
 * class.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using NAudio.Wave;

namespace BackpackInventory
{
    public partial class BackpackInventory : Script
    {

        Vehicle closestCharVehicle;

        /// <summary>
        /// Asks the game for the hash of a name through GET_HASH_KEY and returns it as a signed
        /// int. That is the same type as Model.Hash, so StrapHandle can compare the two directly
        /// with ==.
        /// </summary>
        private int GetHashKey(string value)
        {
            return Function.Call<int>(Hash.GET_HASH_KEY, value);
        }
        /// <summary>
        /// Loaded when the script object is constructed, so every GetValue call reads the values as
        /// they stood at that moment. Any key missing from SETTINGS gives the default of false
        /// passed at each lookup, which disables that character's block.
        /// </summary>
        ScriptSettings config = ScriptSettings.Load("scripts\\BackpackInventory\\BackpackInventory.ini");

        Blip b0;
        Blip b1;
        Blip b2;
        Blip b3;
        Vehicle markedVehicle0;
        Vehicle markedVehicle1;
        Vehicle markedVehicle2;
        Vehicle markedVehicle3;
        Prop droppedBag;
        Blip binbagBlip;

        /// <summary>
        /// Selects the branch in StrapHandle: false takes the strap-on path and true the strap-off
        /// path. StrapHandle reads this flag but never writes it.
        /// </summary>
        bool holdStrap = false;
        bool helmet0 = false;
        bool helmet1 = false;
        bool helmet2 = false;
        bool helmet3 = false;

        bool weaponPistol = false;

        bool duffleBagStat0 = false;
        bool duffleBagStat1 = false;
        bool duffleBagStat2 = false;
        bool duffleBagStat3 = false;

        int GameTimeRef = 0;
        int GameTimeRef2 = 0;
        int GameTimeRef3 = 0;
        int UserBagTexture = 0;
        int UserTaskBag = 0;
        uint UserTaskBagModel;
        uint UserTaskBagTexture;

        int VehHash;
        string VehName;

        Vector3 f0;
        Vector3 f1;
        Vector3 f2;

        /// <summary>
        /// NAudio playback objects: a WAV file reader, a WaveChannel32 that adds volume and pan
        /// control to a stream, and a DirectSoundOut output device. As fields, they are shared
        /// across calls instead of being local to one method.
        /// </summary>
        WaveFileReader WavereaderDown;
        WaveChannel32 wavechanDown;
        DirectSoundOut DSODown;

        float volumeDown = 0.0f;




        /// <summary>
        /// Stored as uint because several entries exceed int.MaxValue; for example, 2508868239 is
        /// greater than 2147483647 and would not fit in an int without wrapping to a negative
        /// number.
        /// </summary>
        uint[] bagWeapons =
        {
2508868239,
1141786504,
3220176749,
2210333304,
2937143193,
2634544996,
2144741730,
487013001,
3800352039,
2640438543,
100416529,
205991906,
2726580491,
1305664598,
2982836145,
1119849093,
101631238,
883325847,
3231910285,
2132975508,
1672152130,
3342088282,
984333226,
1627465347,
1834241177,
961495388,
4208062921,
3686625920,
177293209,
1432025498,
1785463520,
171789620,
317205821,
324215364,
736523883,
1649403952,
2017895192,
2024373456,
2228681469,
2526821735,
3173288789,
4019527611,
4024951519,
2828843422,
2138347493,
        };

        /// <summary>
        /// Same uint form as bagWeapons. The value 883325847 appears in both tables, so a lookup in
        /// either one matches it.
        /// </summary>
        uint[] pistolArr =
        {
            137902532,
            453432689,
            584646201,
            1593441988,
            2285322324,
            2548703416,
            2578377531,
            3218215474,
            3219281620,
            3249783761,
            3415619887,
            3523564046,
            3696079510,
            883325847,
            4222310262,
        };

        /// <summary>
        /// Subscribing here means OnTick runs on every script tick from the moment the script
        /// instance exists.
        /// </summary>
        public BackpackInventory()
        {
            Tick += OnTick;
        }

        /// <summary>
        /// Held as uint, the same type as the hash tables above, so comparisons with their entries
        /// need no cast.
        /// </summary>
        uint curWeapon;
        uint prevWeapon;
        uint lastWeapon;


        public void StrapHandle()
        {
            // The strap-on path runs only when holdStrap is false. Each of its blocks can apply
            // the clipset and call StrapOn and BagSoundFX, and every block tests a different model
            // name, so the single current player model decides which block acts.
            if (holdStrap == false)
            {
                // The set is requested before any per-character check. This means it is loaded on
                // every strap-on call, even when no character block ends up passing.
                Function.Call(Hash.REQUEST_ANIM_SET, "move_p_m_zero_rucksack");

                // Polls every 100 ms until the set reports as loaded. Script.Wait yields back to
                // the game between checks, so the call that entered StrapHandle does not go on to
                // the character checks until loading finishes.
                while (!Function.Call<bool>(Hash.HAS_ANIM_SET_LOADED, "move_p_m_zero_rucksack"))
                {
                    Script.Wait(100);
                }

                // Each block has three gates: its INI switch must be true, the player's model must
                // match, and none of the six missmic2@meat_hook animations may be playing. If any
                // one of those animations is active, the block does nothing on this call.
                if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
                {
                    // Worked case: the player is PLAYER_ONE with both MICHAELES_BAG_STAT and
                    // FRANKLINS_BAG_STAT true. This block fails its model test, the FRANKLINS
                    // block passes and runs its four steps, and the TREVORS and MP blocks fail on
                    // model.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        // The order is fixed: clear the ped's tasks, set the weapon movement
                        // clipset with the loaded rucksack set, call StrapOn, and only then play
                        // BagSoundFX. The sound therefore follows the visual change.
                        Function.Call(Hash.CLEAR_PED_TASKS, Game.Player.Character);
                        Function.Call(Hash.SET_PED_WEAPON_MOVEMENT_CLIPSET,
                            Game.Player.Character, "move_p_m_zero_rucksack", 1.0f);
                        StrapOn();
                        BagSoundFX();
                    }
                }

                // The same gate for the PLAYER_ONE model, controlled by FRANKLINS_BAG_STAT. It
                // uses the same rucksack clipset as the other blocks.
                if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
                {
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        Function.Call(Hash.CLEAR_PED_TASKS, Game.Player.Character);
                        Function.Call(Hash.SET_PED_WEAPON_MOVEMENT_CLIPSET,
                            Game.Player.Character, "move_p_m_zero_rucksack", 1.0f);
                        StrapOn();
                        BagSoundFX();
                    }
                }

                // The same gate for the PLAYER_TWO model, controlled by TREVORS_BAG_STAT.
                if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
                {
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        Function.Call(Hash.CLEAR_PED_TASKS, Game.Player.Character);
                        Function.Call(Hash.SET_PED_WEAPON_MOVEMENT_CLIPSET,
                            Game.Player.Character, "move_p_m_zero_rucksack", 1.0f);
                        StrapOn();
                        BagSoundFX();
                    }
                }

                // MP_BAG_STAT controls two blocks, this one for mp_m_freemode_01 and the next for
                // mp_f_freemode_01. One switch therefore enables both freemode models.
                if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                {
                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        Function.Call(Hash.CLEAR_PED_TASKS, Game.Player.Character);
                        Function.Call(Hash.SET_PED_WEAPON_MOVEMENT_CLIPSET,
                            Game.Player.Character, "move_p_m_zero_rucksack", 1.0f);
                        StrapOn();
                        BagSoundFX();
                    }
                }

                // The female freemode block, checked under the same MP_BAG_STAT key as the male
                // one above.
                if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                {
                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        Function.Call(Hash.CLEAR_PED_TASKS, Game.Player.Character);
                        Function.Call(Hash.SET_PED_WEAPON_MOVEMENT_CLIPSET,
                            Game.Player.Character, "move_p_m_zero_rucksack", 1.0f);
                        StrapOn();
                        BagSoundFX();
                        return;
                    }
                }
            }
            else
            {

                // The strap-off path repeats the same three gates per character. It loads no
                // animation set and plays no sound. It only resets the clipset and calls StrapOff.
                if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
                {
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        // Resets the weapon movement clipset that the strap-on path set, returning
                        // the ped to its default. StrapOff runs after the reset.
                        Function.Call(Hash.RESET_PED_WEAPON_MOVEMENT_CLIPSET, Game.Player.Character);
                        StrapOff();
                    }
                }

                // PLAYER_ONE strap-off, gated by FRANKLINS_BAG_STAT and the same six-animation
                // check.
                if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
                {
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        Function.Call(Hash.RESET_PED_WEAPON_MOVEMENT_CLIPSET, Game.Player.Character);
                        StrapOff();
                    }
                }

                // PLAYER_TWO strap-off, gated by TREVORS_BAG_STAT.
                if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
                {
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        Function.Call(Hash.RESET_PED_WEAPON_MOVEMENT_CLIPSET, Game.Player.Character);
                        StrapOff();
                    }
                }
                
                // Male freemode strap-off. It shares the MP_BAG_STAT switch with the female block
                // below, so turning that key off blocks strap-off for both freemode models.
                if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                {
                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        Function.Call(Hash.RESET_PED_WEAPON_MOVEMENT_CLIPSET, Game.Player.Character);
                        StrapOff();
                    }
                }
                
                // Female freemode strap-off, the last block. When the player model matches none of
                // the five names, the call leaves the clipset unchanged and does not call
                // StrapOff.
                if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                {
                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01")
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3)
                        && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                    {
                        Function.Call(Hash.RESET_PED_WEAPON_MOVEMENT_CLIPSET, Game.Player.Character);
                        StrapOff();
                    }
                }
            }
        }
    }
}
