/*
 * Gives the player's current character a bag. The ped's model hash selects one of five branches:
 * three story characters and two freemode models. At most one branch can match, since the model
 * does not change during the call. A matching branch sets a bag flag in the SETTINGS section of
 * config and saves it, then plays a short put-on animation. It then reads a component and model
 * number from that character's config section and applies them with UserBagTexture, if the game
 * accepts the combination.
 */
using System.ComponentModel;
using System.Windows.Forms;
using GTA;
using GTA.Native;
using GTA.Math;

namespace BackpackInventory
{
    public partial class BackpackInventory : Script
    {
        /// <summary>
        /// Blocks the calling script for roughly 700 ms plus the dictionary load time, because
        /// Script.Wait yields inside every matching branch.
        /// </summary>
        private void SetBag()
        {
            if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
            {
                // The flag is written and saved before the fit is checked, so it stays true even
                // when the component is rejected further down.
                config.SetValue("SETTINGS", "MICHAELES_BAG_STAT", true);
                config.Save();
                // TASK_PLAY_ANIM needs the dictionary loaded first. The following loop polls every
                // 10 ms and has no time limit, so it waits as long as loading takes.
                Function.Call(Hash.REQUEST_ANIM_DICT, "oddjobs@basejump@ig_15");
                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "oddjobs@basejump@ig_15")) Script.Wait(10);
                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "oddjobs@basejump@ig_15", "puton_parachute", 45.0f, -12.0, -1, 48, 0.0f, 0, 0, 0);
                // Lets the animation run for 700 ms, then STOP_ENTITY_ANIM cuts it off. The
                // clothing change therefore lands at the end of this pause, not at the end of the
                // clip.
                Script.Wait(700);
                Function.Call(Hash.STOP_ENTITY_ANIM, Game.Player.Character, "puton_parachute", "oddjobs@basejump@ig_15", 3);
                // Only this branch reads the drawable currently in component slot 9. When it
                // equals 9, the fit is skipped without any notice, and only the flag and animation
                // take effect.
                int SlotId = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9);
                if (SlotId != 9)
                {
                    // A missing key returns the default given here, so an empty MICHAELES BAG
                    // section still yields component 10, model 8.
                    int ComponentID = config.GetValue("MICHAELES BAG", "COMPONENTID", 10);
                    int Model = config.GetValue("MICHAELES BAG", "MODEL", 8);
                    // UserBagTexture is passed as the texture index; the fit is applied only when
                    // component, model and that texture form a valid combination for this ped,
                    // otherwise the player is told and no clothing changes.
                    if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, ComponentID, Model, UserBagTexture))
                    {
                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, ComponentID, Model, UserBagTexture);
                    }
                    else
                    {
                        UI.Notify("Invalid Component number");
                    }
                }
            }

            if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
            {
                // Same sequence as the first branch but without the slot 9 check, so Franklin
                // always reaches the validity test.
                config.SetValue("SETTINGS", "FRANKLINS_BAG_STAT", true);
                config.Save();
                Function.Call(Hash.REQUEST_ANIM_DICT, "oddjobs@basejump@ig_15");
                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "oddjobs@basejump@ig_15")) Script.Wait(10);
                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "oddjobs@basejump@ig_15", "puton_parachute", 45.0f, -12.0, -1, 48, 0.0f, 0, 0, 0);
                Script.Wait(700);
                Function.Call(Hash.STOP_ENTITY_ANIM, Game.Player.Character, "puton_parachute", "oddjobs@basejump@ig_15", 3);
                // Defaults here are component 10, model 3; the texture passed to the game is
                // UserBagTexture, not the TEXTURE setting.
                int ComponentID = config.GetValue("FRANKLINS BAG", "COMPONENTID", 10);
                int Model = config.GetValue("FRANKLINS BAG", "MODEL", 3);
                if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, ComponentID, Model, UserBagTexture))
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, ComponentID, Model, UserBagTexture);
                }
                else
                {
                    UI.Notify("Invalid Component number");
                }
            }
            if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
            {
                // Trevor's flag and config section; apart from the defaults, the steps match the
                // Franklin branch.
                config.SetValue("SETTINGS", "TREVORS_BAG_STAT", true);
                config.Save();
                Function.Call(Hash.REQUEST_ANIM_DICT, "oddjobs@basejump@ig_15");
                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "oddjobs@basejump@ig_15")) Script.Wait(10);
                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "oddjobs@basejump@ig_15", "puton_parachute", 45.0f, -12.0, -1, 48, 0.0f, 0, 0, 0);
                Script.Wait(700);
                Function.Call(Hash.STOP_ENTITY_ANIM, Game.Player.Character, "puton_parachute", "oddjobs@basejump@ig_15", 3);
                // Defaults here are component 10, model 5, with the same UserBagTexture as the
                // other branches.
                int ComponentID = config.GetValue("TREVORS BAG", "COMPONENTID", 10);
                int Model = config.GetValue("TREVORS BAG", "MODEL", 5);
                if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, ComponentID, Model, UserBagTexture))
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, ComponentID, Model, UserBagTexture);
                }
                else
                {
                    UI.Notify("Invalid Component number");
                }
            }

            if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
            {
                // Both freemode models write the same MP_BAG_STAT flag and read the same MPS BAG
                // section, so one setting covers the male and the female model.
                config.SetValue("SETTINGS", "MP_BAG_STAT", true);
                config.Save();
                Function.Call(Hash.REQUEST_ANIM_DICT, "oddjobs@basejump@ig_15");
                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "oddjobs@basejump@ig_15")) Script.Wait(10);
                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "oddjobs@basejump@ig_15", "puton_parachute", 45.0f, -12.0, -1, 48, 0.0f, 0, 0, 0);
                Script.Wait(700);
                Function.Call(Hash.STOP_ENTITY_ANIM, Game.Player.Character, "puton_parachute", "oddjobs@basejump@ig_15", 3);
                // The freemode defaults differ from the story characters: component 5, model 66
                // when the keys are absent.
                int ComponentID = config.GetValue("MPS BAG", "COMPONENTID", 5);
                int Model = config.GetValue("MPS BAG", "MODEL", 66);
                if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, ComponentID, Model, UserBagTexture))
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, ComponentID, Model, UserBagTexture);
                }
                else
                {
                    UI.Notify("Invalid Component number");
                }
            }
            
            if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
            {
                // The female freemode branch repeats the male branch step for step, including its
                // defaults of component 5 and model 66.
                config.SetValue("SETTINGS", "MP_BAG_STAT", true);
                config.Save();
                Function.Call(Hash.REQUEST_ANIM_DICT, "oddjobs@basejump@ig_15");
                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "oddjobs@basejump@ig_15")) Script.Wait(10);
                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "oddjobs@basejump@ig_15", "puton_parachute", 45.0f, -12.0, -1, 48, 0.0f, 0, 0, 0);
                Script.Wait(700);
                Function.Call(Hash.STOP_ENTITY_ANIM, Game.Player.Character, "puton_parachute", "oddjobs@basejump@ig_15", 3);
                int ComponentID = config.GetValue("MPS BAG", "COMPONENTID", 5);
                int Model = config.GetValue("MPS BAG", "MODEL", 66);
                if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, ComponentID, Model, UserBagTexture))
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, ComponentID, Model, UserBagTexture);
                }
                else
                {
                    UI.Notify("Invalid Component number");
                }
            }

            // Shown after every call, also when the model matched no branch or the game rejected
            // the variation, so it does not by itself confirm that clothing changed.
            UI.Notify("Bag set");
        }
    }
}
