// Stand-in for the game's world behind ScriptHookVDotNet v2, written from the script's calls: not
// the real game. One world per process: the player's ped, vehicles, props, pickups, blips, controls,
// camera, clock and screen. Every native reads or writes it; none returns a fixed answer.
using System;
using System.Collections.Generic;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    internal static class GameWorld
    {
        internal sealed class Thing
        {
            public int Handle;
            public string Kind;
            public int Model;
            public Vector3 Position;
            public string Plate;
            public bool Wanted;
            public BlipState Blip;
        }

        internal sealed class BlipState
        {
            public BlipColor Color;
            public string Name;
            public float Scale = 1f;
        }

        internal sealed class Pickup
        {
            public uint Weapon;
            public int Ammo;
            public Vector3 Position;
        }

        internal const uint Unarmed = 2725352035;
        internal static Action<string> Show = Console.WriteLine;
        internal static int GameTime;
        internal static readonly Dictionary<uint, string> Names = new Dictionary<uint, string>();
        internal static readonly Dictionary<int, Thing> Things = new Dictionary<int, Thing>();
        internal static readonly List<Pickup> Pickups = new List<Pickup>();
        static int nextHandle = 1;
        internal static readonly int PedHandle = Add("ped", (int)HashKey("PLAYER_ZERO"), default(Vector3)).Handle;

        internal static readonly int[] Drawables = new int[12];
        internal static readonly int[] Textures = new int[12];
        internal static readonly Dictionary<uint, int> Weapons = new Dictionary<uint, int>();
        internal static uint Selected = Unarmed;
        internal static bool Helmet;
        internal static bool MayWearHelmet = true;
        internal static string MovementClipset;
        internal static string WeaponMovementClipset;
        internal static float? MoveRate;
        internal static string AnimDict;
        internal static string AnimName;
        internal static int Vehicle;

        internal static readonly string[] SituationNames = { "phone", "ragdoll", "aiming", "coveraim", "cover", "driveby", "entering", "dead", "switch", "cutscene", "freefall", "gadget" };
        internal static readonly HashSet<string> Situations = new HashSet<string>();
        internal static int ParachuteState = -1;
        internal static readonly HashSet<int> Held = new HashSet<int>();
        internal static readonly HashSet<int> JustPressed = new HashSet<int>();
        internal static float CamPitch;
        internal static float CamHeading;
        static readonly HashSet<string> loaded = new HashSet<string>();

        static string helpPending;
        internal static string HelpText;
        internal static string DrawnTexture;
        static string subtitle;
        static int subtitleUntil;

        /// <summary>
        /// The one-at-a-time hash of the lower-cased name, as the game hashes names.
        /// </summary>
        internal static uint HashKey(string name)
        {
            uint hash = 0;
            foreach (char c in name.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            Names[hash] = name;
            return hash;
        }

        internal static string Name(uint hash)
        {
            string name;
            return Names.TryGetValue(hash, out name) ? name : hash.ToString();
        }

        internal static Thing Find(int handle)
        {
            Thing thing;
            return Things.TryGetValue(handle, out thing) ? thing : null;
        }

        internal static Thing Add(string kind, int model, Vector3 position)
        {
            Thing thing = new Thing { Handle = nextHandle++, Kind = kind, Model = model, Position = position };
            Things[thing.Handle] = thing;
            return thing;
        }

        internal static bool On(string situation)
        {
            return Situations.Contains(situation);
        }

        /// <summary>
        /// Script.Wait: game time passes, and a control pressed before is no longer just pressed.
        /// </summary>
        internal static void Pass(int ms)
        {
            GameTime += ms;
            JustPressed.Clear();
        }

        internal static void PlayAnim(string dict, string name)
        {
            AnimDict = dict;
            AnimName = name;
            Show("animation: " + dict + "/" + name);
        }

        internal static void StopAnim(string dict, string name)
        {
            if (AnimDict == dict && AnimName == name)
            {
                AnimDict = null;
                AnimName = null;
            }
        }

        /// <summary>
        /// A subtitle stays on screen for 2.5 seconds; showing the same text again meanwhile
        /// changes nothing that the player sees.
        /// </summary>
        internal static void Subtitle(string text)
        {
            if (text != subtitle || GameTime >= subtitleUntil)
            {
                Show("subtitle: " + text);
            }
            subtitle = text;
            subtitleUntil = GameTime + 2500;
        }

        static Thing Closest(InputArgument[] a)
        {
            Vector3 position = new Vector3(F(a[0]), F(a[1]), F(a[2]));
            Thing closest = null;
            foreach (Thing thing in Things.Values)
            {
                if (thing.Kind == "prop" && thing.Model == I(a[4]) && thing.Position.DistanceTo(position) <= F(a[3])
                    && (closest == null || thing.Position.DistanceTo(position) < closest.Position.DistanceTo(position)))
                {
                    closest = thing;
                }
            }
            return closest;
        }

        static string VehicleKind()
        {
            return Find(Vehicle)?.Kind;
        }

        static int I(InputArgument a)
        {
            return unchecked((int)Convert.ToInt64(a.Value));
        }

        static uint U(InputArgument a)
        {
            return unchecked((uint)Convert.ToInt64(a.Value));
        }

        static float F(InputArgument a)
        {
            return Convert.ToSingle(a.Value);
        }

        static bool B(InputArgument a)
        {
            return Convert.ToBoolean(a.Value);
        }

        static string S(InputArgument a)
        {
            return (string)a.Value;
        }

        static bool Slot(int component)
        {
            return component >= 0 && component < 12;
        }

        internal static object Native(Hash hash, InputArgument[] a)
        {
            int ammo;
            switch (hash)
            {
                case Hash.GET_HASH_KEY:
                    return (int)HashKey(S(a[0]));

                // Clothes: twelve slots of drawable and texture.
                case Hash.GET_PED_DRAWABLE_VARIATION:
                    return Slot(I(a[1])) ? Drawables[I(a[1])] : -1;
                case Hash.GET_PED_TEXTURE_VARIATION:
                    return Slot(I(a[1])) ? Textures[I(a[1])] : -1;
                case Hash.IS_PED_COMPONENT_VARIATION_VALID:
                    // Any slot from 0 to 11 with a non-negative drawable and texture counts as
                    // valid, and the set below stores it; the game checks the numbers against what
                    // the ped's model has.
                    return Slot(I(a[1])) && I(a[2]) >= 0 && I(a[3]) >= 0;
                case Hash.SET_PED_COMPONENT_VARIATION:
                    if (Slot(I(a[1])) && I(a[2]) >= 0 && I(a[3]) >= 0)
                    {
                        Drawables[I(a[1])] = I(a[2]);
                        Textures[I(a[1])] = I(a[3]);
                    }
                    return null;

                // Weapons: hash to ammo, and the one in hand.
                case Hash.HAS_PED_GOT_WEAPON:
                    return Weapons.ContainsKey(U(a[1]));
                case Hash.GET_SELECTED_PED_WEAPON:
                    return Selected;
                case Hash.SET_CURRENT_PED_WEAPON:
                    if (U(a[1]) == Unarmed || Weapons.ContainsKey(U(a[1])))
                    {
                        Selected = U(a[1]);
                    }
                    return null;
                case Hash.IS_PED_ARMED:
                    // The flags argument is ignored, so any weapon but unarmed counts, whereas the
                    // game counts only the kinds of weapon that the flags name.
                    return Selected != Unarmed;
                case Hash.GET_AMMO_IN_PED_WEAPON:
                    return Weapons.TryGetValue(U(a[1]), out ammo) ? ammo : 0;
                case Hash.SET_PED_DROPS_INVENTORY_WEAPON:
                    if (Weapons.Remove(U(a[1])))
                    {
                        // The three floats are kept as the pickup's position as given, whereas the
                        // game takes them as an offset from the ped.
                        Pickups.Add(new Pickup { Weapon = U(a[1]), Ammo = I(a[5]), Position = new Vector3(F(a[2]), F(a[3]), F(a[4])) });
                        if (Selected == U(a[1]))
                        {
                            Selected = Unarmed;
                        }
                    }
                    return null;

                // Animations and clip sets: loaded once requested.
                case Hash.REQUEST_ANIM_DICT:
                case Hash.REQUEST_ANIM_SET:
                    // A request counts as loaded at once, so the loaded checks below are true on
                    // the very next call; in the game, loading can take some frames.
                    loaded.Add(S(a[0]));
                    return null;
                case Hash.HAS_ANIM_DICT_LOADED:
                case Hash.HAS_ANIM_SET_LOADED:
                    return loaded.Contains(S(a[0]));
                case Hash.TASK_PLAY_ANIM:
                    // Blend, duration and flags are ignored, and the animation never ends by
                    // itself, only through a stop or clear below; in the game, a clip that is not
                    // looped ends on its own.
                    PlayAnim(S(a[1]), S(a[2]));
                    return null;
                case Hash.IS_ENTITY_PLAYING_ANIM:
                    return I(a[0]) == PedHandle && AnimDict == S(a[1]) && AnimName == S(a[2]);
                case Hash.STOP_ANIM_TASK:
                    StopAnim(S(a[1]), S(a[2]));
                    return null;
                case Hash.STOP_ENTITY_ANIM:
                    StopAnim(S(a[2]), S(a[1]));
                    return null;
                case Hash.CLEAR_PED_TASKS:
                    AnimDict = null;
                    AnimName = null;
                    return null;
                case Hash.SET_PED_MOVEMENT_CLIPSET:
                    MovementClipset = S(a[1]);
                    return null;
                case Hash.RESET_PED_MOVEMENT_CLIPSET:
                    MovementClipset = null;
                    return null;
                case Hash.SET_PED_WEAPON_MOVEMENT_CLIPSET:
                    WeaponMovementClipset = S(a[1]);
                    return null;
                case Hash.RESET_PED_WEAPON_MOVEMENT_CLIPSET:
                    WeaponMovementClipset = null;
                    return null;
                case Hash.SET_PED_MOVE_RATE_OVERRIDE:
                    MoveRate = F(a[1]);
                    return null;

                // Helmet.
                case Hash.GIVE_PED_HELMET:
                    Helmet = true;
                    return null;
                case Hash.REMOVE_PED_HELMET:
                    Helmet = false;
                    return null;
                case Hash.SET_PED_HELMET:
                    MayWearHelmet = B(a[1]);
                    return null;

                // Controls and the player's situations.
                case Hash.IS_CONTROL_PRESSED:
                    return Held.Contains(I(a[1])) || JustPressed.Contains(I(a[1]));
                case Hash.IS_CONTROL_JUST_PRESSED:
                    return JustPressed.Contains(I(a[1]));
                case Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK:
                    return On("phone");
                case Hash.IS_PED_RUNNING_RAGDOLL_TASK:
                    return On("ragdoll");
                case Hash.IS_PLAYER_FREE_AIMING:
                    return On("aiming");
                case Hash.IS_PED_AIMING_FROM_COVER:
                    return On("coveraim");
                case Hash.IS_PED_DOING_DRIVEBY:
                    return On("driveby");
                case Hash.IS_CUTSCENE_PLAYING:
                    return On("cutscene");
                case Hash.IS_PLAYER_SWITCH_IN_PROGRESS:
                    return On("switch");
                case Hash.IS_PED_IN_PARACHUTE_FREE_FALL:
                    return On("freefall");
                case Hash.GET_PED_PARACHUTE_STATE:
                    return ParachuteState;
                case Hash._GET_IS_PED_GADGET_EQUIPPED:
                    return On("gadget") && U(a[1]) == HashKey("GADGET_PARACHUTE");

                // Vehicles.
                case Hash.GET_VEHICLE_PED_IS_IN:
                    // The last-vehicle flag in a[1] is ignored, so after leaving a vehicle this
                    // gives 0, even where the game, asked for the last vehicle, would give the one
                    // left.
                    return I(a[0]) == PedHandle ? Vehicle : 0;
                case Hash.IS_PED_IN_VEHICLE:
                    return Vehicle != 0 && Vehicle == I(a[1]);
                case Hash.IS_PED_SITTING_IN_ANY_VEHICLE:
                    return Vehicle != 0;
                case Hash.IS_PED_ON_ANY_BIKE:
                    return VehicleKind() == "bike" || VehicleKind() == "bicycle";
                case Hash.GET_ENTITY_MODEL:
                    return Find(I(a[0]))?.Model ?? 0;
                case Hash.IS_THIS_MODEL_A_QUADBIKE:
                    return U(a[0]) == HashKey("quadbike");
                case Hash.IS_THIS_MODEL_A_BICYCLE:
                    return U(a[0]) == HashKey("bicycle");
                case Hash.GET_VEHICLE_NUMBER_PLATE_TEXT:
                    return Find(I(a[0]))?.Plate;
                case Hash.SET_VEHICLE_IS_WANTED:
                    Find(I(a[0])).Wanted = B(a[1]);
                    return null;

                // Props.
                case Hash.DOES_OBJECT_OF_TYPE_EXIST_AT_COORDS:
                    return Closest(a) != null;
                case Hash.GET_CLOSEST_OBJECT_OF_TYPE:
                    return Closest(a)?.Handle ?? 0;
                case Hash.ATTACH_ENTITY_TO_ENTITY:
                    // The child is moved once to the parent's position plus the offset, with bone
                    // and rotation ignored, and does not follow the parent later; in the game, an
                    // attached entity moves with its parent until it is detached.
                    Find(I(a[0])).Position = Find(I(a[1])).Position + new Vector3(F(a[3]), F(a[4]), F(a[5]));
                    return null;
                case Hash.DETACH_ENTITY:
                case Hash.SET_ENTITY_NO_COLLISION_ENTITY:
                    return null;
                case Hash.IS_ENTITY_VISIBLE:
                    return Find(I(a[0])) != null;
                case Hash.GET_PED_BONE_INDEX:
                    return I(a[1]);

                // Camera.
                case Hash.GET_GAMEPLAY_CAM_COORD:
                    return Find(PedHandle).Position;
                case Hash.GET_GAMEPLAY_CAM_ROT:
                    return new Vector3(CamPitch, 0f, CamHeading);

                // The help box, shown for this frame.
                case Hash._SET_TEXT_COMPONENT_FORMAT:
                    helpPending = null;
                    return null;
                case Hash._ADD_TEXT_COMPONENT_STRING:
                    helpPending = S(a[0]);
                    return null;
                case Hash._DISPLAY_HELP_TEXT_FROM_STRING_LABEL:
                    HelpText = helpPending;
                    return null;
            }
            throw new NotSupportedException("The stand-in does not know the native " + hash);
        }
    }
}
