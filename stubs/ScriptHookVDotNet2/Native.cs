// Stand-in for ScriptHookVDotNet v2's native calls, written from the script's calls: not the real
// library. Each native is answered by GameWorld; one that it does not know throws, naming itself.
using System;

namespace GTA.Native
{
    public static class Function
    {
        public static void Call(Hash hash, params InputArgument[] arguments)
        {
            GameWorld.Native(hash, arguments);
        }

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            object result = GameWorld.Native(hash, arguments);
            if (typeof(T) == typeof(Prop))
            {
                int handle = (int)result;
                return (T)(object)(handle == 0 ? null : new Prop(handle));
            }
            if (typeof(T) == typeof(int))
            {
                return (T)(object)unchecked((int)Convert.ToInt64(result));
            }
            if (typeof(T) == typeof(uint))
            {
                return (T)(object)unchecked((uint)Convert.ToInt64(result));
            }
            return (T)result;
        }
    }

    public sealed class InputArgument
    {
        internal readonly object Value;

        InputArgument(object value)
        {
            Value = value;
        }

        public static implicit operator InputArgument(int value)
        {
            return new InputArgument(value);
        }

        public static implicit operator InputArgument(uint value)
        {
            return new InputArgument(value);
        }

        public static implicit operator InputArgument(float value)
        {
            return new InputArgument(value);
        }

        public static implicit operator InputArgument(double value)
        {
            return new InputArgument(value);
        }

        public static implicit operator InputArgument(bool value)
        {
            return new InputArgument(value);
        }

        public static implicit operator InputArgument(string value)
        {
            return new InputArgument(value);
        }

        public static implicit operator InputArgument(Entity value)
        {
            return new InputArgument(value == null ? 0 : value.Handle);
        }

        /// <summary>
        /// The library passes a player as its handle, but this stub passes 0 for every player.
        /// </summary>
        public static implicit operator InputArgument(Player value)
        {
            return new InputArgument(0);
        }
    }

    /// <summary>
    /// Members take the plain values 0, 1, 2 and on, unlike the library's Hash, where each member's
    /// value is that native's own hash.
    /// </summary>
    public enum Hash : ulong
    {
        ATTACH_ENTITY_TO_ENTITY,
        CLEAR_PED_TASKS,
        DETACH_ENTITY,
        DOES_OBJECT_OF_TYPE_EXIST_AT_COORDS,
        GET_AMMO_IN_PED_WEAPON,
        GET_CLOSEST_OBJECT_OF_TYPE,
        GET_ENTITY_MODEL,
        GET_GAMEPLAY_CAM_COORD,
        GET_GAMEPLAY_CAM_ROT,
        GET_HASH_KEY,
        GET_PED_BONE_INDEX,
        GET_PED_DRAWABLE_VARIATION,
        GET_PED_PARACHUTE_STATE,
        GET_PED_TEXTURE_VARIATION,
        GET_SELECTED_PED_WEAPON,
        GET_VEHICLE_NUMBER_PLATE_TEXT,
        GET_VEHICLE_PED_IS_IN,
        GIVE_PED_HELMET,
        HAS_ANIM_DICT_LOADED,
        HAS_ANIM_SET_LOADED,
        HAS_PED_GOT_WEAPON,
        IS_CONTROL_JUST_PRESSED,
        IS_CONTROL_PRESSED,
        IS_CUTSCENE_PLAYING,
        IS_ENTITY_PLAYING_ANIM,
        IS_ENTITY_VISIBLE,
        IS_PED_AIMING_FROM_COVER,
        IS_PED_ARMED,
        IS_PED_COMPONENT_VARIATION_VALID,
        IS_PED_DOING_DRIVEBY,
        IS_PED_IN_PARACHUTE_FREE_FALL,
        IS_PED_IN_VEHICLE,
        IS_PED_ON_ANY_BIKE,
        IS_PED_RUNNING_MOBILE_PHONE_TASK,
        IS_PED_RUNNING_RAGDOLL_TASK,
        IS_PED_SITTING_IN_ANY_VEHICLE,
        IS_PLAYER_FREE_AIMING,
        IS_PLAYER_SWITCH_IN_PROGRESS,
        IS_THIS_MODEL_A_BICYCLE,
        IS_THIS_MODEL_A_QUADBIKE,
        REMOVE_PED_HELMET,
        REQUEST_ANIM_DICT,
        REQUEST_ANIM_SET,
        RESET_PED_MOVEMENT_CLIPSET,
        RESET_PED_WEAPON_MOVEMENT_CLIPSET,
        SET_CURRENT_PED_WEAPON,
        SET_ENTITY_NO_COLLISION_ENTITY,
        SET_PED_COMPONENT_VARIATION,
        SET_PED_DROPS_INVENTORY_WEAPON,
        SET_PED_HELMET,
        SET_PED_MOVEMENT_CLIPSET,
        SET_PED_MOVE_RATE_OVERRIDE,
        SET_PED_WEAPON_MOVEMENT_CLIPSET,
        SET_VEHICLE_IS_WANTED,
        STOP_ANIM_TASK,
        STOP_ENTITY_ANIM,
        TASK_PLAY_ANIM,
        _GET_IS_PED_GADGET_EQUIPPED,
        _SET_TEXT_COMPONENT_FORMAT,
        _ADD_TEXT_COMPONENT_STRING,
        _DISPLAY_HELP_TEXT_FROM_STRING_LABEL,
    }
}
