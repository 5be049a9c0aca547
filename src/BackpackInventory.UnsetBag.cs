/*
 * Removes the worn bag from the player character and reacts to whether a bag or strap is present,
 * choosing per-model settings by comparing the character's model hash against five ped models.
 * UnsetBag plays a short animation and then clears the configured clothing slot and slot 9. It
 * records the slot's texture in the shared UserBagTexture field first and then hands off to
 * StrapOff and DufflebagCheckOn. BagIsOn and BagIsOff are condition checks that call StrapOff, one
 * based on the holdStrap field and the ped's armed state, the other on the drawable in the
 * configured slot. For any model outside the five, no clothing is changed and no helper is called.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using System.Media;
using System.Windows.Forms;
using Control = GTA.Control;

namespace BackpackInventory
{
    public partial class BackpackInventory : Script
    {
        /// <summary>
        /// Each branch runs the same steps and differs only in the config section it reads, and
        /// both freemode models read "MPS BAG". The method blocks through Script.Wait, so it takes
        /// at least about 700 ms to return once the dictionary is loaded.
        /// </summary>
        void UnsetBag()
        {

            if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
            {

                // The slot number comes from this section's COMPONENTID key and falls back to 10.
                // The same number selects the slot whose texture is saved and the slot that is
                // cleared below.
                int compid = config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10);

                // This reads the texture of the configured slot before the slot is cleared below,
                // so UserBagTexture holds the texture that was worn. Reading it after
                // SET_PED_COMPONENT_VARIATION would give the cleared value instead.
                UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                // The dictionary has to be resident before TASK_PLAY_ANIM can use it, so it is
                // requested here and polled in the loop below.
                Function.Call(Hash.REQUEST_ANIM_DICT, "skydive@parachute@");

                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "skydive@parachute@"))
                {
                    // Waiting 10 ms between checks yields to the game so the streaming request can
                    // progress instead of spinning in one frame.
                    Script.Wait(10);
                }

                // The 700 ms wait lets chute_off play before the task is stopped. The slot change
                // comes afterwards, so the bag disappears at the end of the motion rather than at
                // its start.
                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "skydive@parachute@", "chute_off", 12f, -12d, -1, 48, 0f, 0, 0, 0);
                Script.Wait(700);
                Function.Call(Hash.STOP_ANIM_TASK, Game.Player.Character, "skydive@parachute@", "chute_off", 3);

                // Drawable 0 with texture 0 is validated for the configured slot before it is
                // applied. If COMPONENTID is out of range, the slot is left untouched and only a
                // notice appears, but every later step still runs.
                if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0) == true)
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                }
                else
                {
                    UI.Notify("Invalid Component number");
                }
                // StrapOff and DufflebagCheckOn run whether or not the configured slot was
                // actually cleared.
                StrapOff();
                DufflebagCheckOn();

                // Slot 9 is reset to drawable 0, texture 0 unconditionally, after the helpers.
                // When COMPONENTID is itself 9, this sets the same values on the same slot a
                // second time.
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0);

            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
            {

                // Same sequence as the PLAYER_ZERO branch, reading the FRANKLINS BAG section.
                int compid = config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10);
                UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                Function.Call(Hash.REQUEST_ANIM_DICT, "skydive@parachute@");

                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "skydive@parachute@"))
                {
                    Script.Wait(10);
                }

                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "skydive@parachute@", "chute_off", 12f, -12d, -1, 48, 0f, 0, 0, 0);
                Script.Wait(700);
                Function.Call(Hash.STOP_ANIM_TASK, Game.Player.Character, "skydive@parachute@", "chute_off", 3);

                if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0) == true)
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                }
                else
                {
                    UI.Notify("Invalid Component number");
                }
                StrapOff();
                DufflebagCheckOn();

                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0);

            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
            {

                // Same sequence as the PLAYER_ZERO branch, reading the TREVORS BAG section.
                int compid = config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10);
                UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                Function.Call(Hash.REQUEST_ANIM_DICT, "skydive@parachute@");

                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "skydive@parachute@"))
                {
                    Script.Wait(10);
                }

                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "skydive@parachute@", "chute_off", 12f, -12d, -1, 48, 0f, 0, 0, 0);
                Script.Wait(700);
                Function.Call(Hash.STOP_ANIM_TASK, Game.Player.Character, "skydive@parachute@", "chute_off", 3);

                if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0) == true)
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                }
                else
                {
                    UI.Notify("Invalid Component number");
                }
                StrapOff();
                DufflebagCheckOn();

                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0);
            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
            {

                // Same sequence as the PLAYER_ZERO branch, reading the MPS BAG section.
                int compid = config.GetValue<int>("MPS BAG", "COMPONENTID", 10);
                UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                Function.Call(Hash.REQUEST_ANIM_DICT, "skydive@parachute@");

                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "skydive@parachute@"))
                {
                    Script.Wait(10);
                }

                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "skydive@parachute@", "chute_off", 12f, -12d, -1, 48, 0f, 0, 0, 0);
                Script.Wait(700);
                Function.Call(Hash.STOP_ANIM_TASK, Game.Player.Character, "skydive@parachute@", "chute_off", 3);

                if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0) == true)
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                }
                else
                {
                    UI.Notify("Invalid Component number");
                }
                StrapOff();
                DufflebagCheckOn();

                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0);

            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
            {

                // Reads the same MPS BAG section as the male freemode branch, so one config entry
                // drives both freemode models.
                int compid = config.GetValue<int>("MPS BAG", "COMPONENTID", 10);
                UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                Function.Call(Hash.REQUEST_ANIM_DICT, "skydive@parachute@");

                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "skydive@parachute@"))
                {
                    Script.Wait(10);
                }

                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "skydive@parachute@", "chute_off", 12f, -12d, -1, 48, 0f, 0, 0, 0);
                Script.Wait(700);
                Function.Call(Hash.STOP_ANIM_TASK, Game.Player.Character, "skydive@parachute@", "chute_off", 3);

                if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0) == true)
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                }
                else
                {
                    UI.Notify("Invalid Component number");
                }
                StrapOff();
                DufflebagCheckOn();

                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0);

            }
            // Appears after every branch and also when the model matched none of them, in which
            // case no clothing changed.
            UI.Notify("Bag unset");
        }

        /// <summary>
        /// Calls StrapOff when IS_PED_ARMED with argument 7 reports true for the player and
        /// holdStrap is true. The test is identical for all five models, reads no config, and does
        /// nothing for any other model.
        /// </summary>
        public void BagIsOn()
        {

            if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
            {

                // holdStrap is a field shared with the rest of the class, and this method only
                // reads it. Both conditions must hold; being armed alone or holdStrap alone is not
                // enough.
                if (Function.Call<bool>(Hash.IS_PED_ARMED, Game.Player.Character, 7) && holdStrap == true)
                {
                    StrapOff();
                }
                // Returning here ends the method once a model matches. The else-if chain already
                // skips the later branches, so the result is the same without it.
                return;
            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
            {
                if (Function.Call<bool>(Hash.IS_PED_ARMED, Game.Player.Character, 7) && holdStrap == true)
                {
                    StrapOff();
                }
                return;
            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
            {
                if (Function.Call<bool>(Hash.IS_PED_ARMED, Game.Player.Character, 7) && holdStrap == true)
                {
                    StrapOff();
                }
                return;
            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
            {
                if (Function.Call<bool>(Hash.IS_PED_ARMED, Game.Player.Character, 7) && holdStrap == true)
                {
                    StrapOff();
                }
                return;
            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
            {
                if (Function.Call<bool>(Hash.IS_PED_ARMED, Game.Player.Character, 7) && holdStrap == true)
                {
                    StrapOff();
                }
            }

        }

        /// <summary>
        /// Calls StrapOff only when the drawable in the configured slot equals this model's MODEL
        /// value, which defaults to 8. With the defaults, drawable 8 in slot 10 triggers StrapOff,
        /// while the drawable 0 that UnsetBag leaves behind does not.
        /// </summary>
        void BagIsOff()
        {
            if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
            {

                int compid = config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10);
                // COMPONENTID and MODEL are looked up from config on every call rather than kept
                // in fields.
                int outfit = config.GetValue<int>("MICHAELES BAG", "MODEL", 8);

                // Only the drawable index is compared, not the texture, so any texture of the
                // configured drawable counts as a match.
                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, compid) == outfit)
                {
                    StrapOff();
                }
                return;
            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
            {

                // Same test as the PLAYER_ZERO branch, using the FRANKLINS BAG section.
                int compid = config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10);
                int outfit = config.GetValue<int>("FRANKLINS BAG", "MODEL", 8);

                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, compid) == outfit)
                {
                    StrapOff();
                }
                return;
            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
            {

                // Same test as the PLAYER_ZERO branch, using the TREVORS BAG section.
                int compid = config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10);
                int outfit = config.GetValue<int>("TREVORS BAG", "MODEL", 8);

                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, compid) == outfit)
                {
                    StrapOff();
                }
                return;
            }

            else if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
            {

                // Same test as the PLAYER_ZERO branch, using the MPS BAG section.
                int compid = config.GetValue<int>("MPS BAG", "COMPONENTID", 10);
                int outfit = config.GetValue<int>("MPS BAG", "MODEL", 8);

                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, compid) == outfit)
                {
                    StrapOff();
                }
                return;
            }
            else if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
            {

                // Uses the MPS BAG section like the male freemode branch, so both freemode models
                // match against the same slot and drawable.
                int compid = config.GetValue<int>("MPS BAG", "COMPONENTID", 10);
                int outfit = config.GetValue<int>("MPS BAG", "MODEL", 8);

                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, compid) == outfit)
                {
                    StrapOff();
                }
            }

        }

        void Holster()
        {
        }

        void PistolDraw()
        {
        }
    }
    }
