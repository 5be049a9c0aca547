/*
 * Shows or hides a carried bag on the player character, and switches the walk for holding a strap.
 * When the DUFFLEBAG setting is on (true if absent), DufflebagCheckOn finds which of five player
 * models is active and resets that model's bag slot: slot 9 for the three story characters, slot 5
 * for the two freemode models. It then sets the bag drawable again when the character owns any
 * weapon in bagWeapons and is on foot or on a quadbike, bicycle or bike. The flags duffleBagStat0
 * to duffleBagStat3 record whether the drawable now in the slot was placed by this code, so a
 * later call can remove it while outfit items with the same value are left alone; the two freemode
 * models share duffleBagStat3. StrapOn blocks until the rucksack movement set loads, then applies
 * it and sets holdStrap, and StrapOff resets the walk and clears holdStrap.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using NAudio;
using NAudio.Wave;

namespace BackpackInventory
{
    public partial class BackpackInventory : Script
    {
        /// <summary>
        /// Each call works the bag out again from the current weapons and travel state, so it can
        /// be called repeatedly; only the block whose model hash matches the player changes
        /// anything.
        /// </summary>
        public void DufflebagCheckOn()
        {
            // With the setting off nothing is touched, so a bag set by an earlier call stays on
            // the character and its flag stays true while the setting is off.
            if (config.GetValue<bool>("SETTINGS", "DUFFLEBAG", true))
            {
                //MICHAEL ZERO
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                {
                    // The bag is applied only when slot 9 holds the bag set here or none of the
                    // listed values, so an outfit item there is kept. The duplicate 9 in this list
                    // has no effect.
                    if (duffleBagStat0
                         || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 2
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 5
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 9
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 10
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 11
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 12
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 9
                       )
                    {
                        // The bag slot is cleared and only set again when a listed weapon is found
                        // below. Losing every listed weapon therefore removes the bag on the next
                        // call.
                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0);
                        // The flag is cleared together with the slot, so it is true only while
                        // drawable 2 was placed by the loop below.
                        duffleBagStat0 = false;
                        // This stops at the first listed weapon that allows a bag. An empty
                        // bagWeapons leaves the bag off.
                        for (var i = 0; i < bagWeapons.Length; i++)
                        {
                            // Owning the weapon is enough; it need not be the one in hand.
                            if (Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, Game.Player.Character, bagWeapons[i], 0))
                            {
                                // The model is read before the vehicle test but is used only
                                // inside the vehicle branch.
                                int vehModel = Function.Call<int>(Hash.GET_ENTITY_MODEL, Function.Call<int>(Hash.GET_VEHICLE_PED_IS_IN, Game.Player.Character, false));
                                // Both tests must pass: CurrentVehicle is set and the character
                                // still counts as inside it. In any vehicle that is not a
                                // quadbike, bicycle or bike nothing is set, and every later weapon
                                // in the list takes the same path, so the bag stays off.
                                if (Game.Player.Character.CurrentVehicle != null && Function.Call<bool>(Hash.IS_PED_IN_VEHICLE, Game.Player.Character, Game.Player.Character.CurrentVehicle, false))
                                {
                                    //quadbike bicycle bike
                                    if (Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, vehModel)
                                         || Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, vehModel)
                                         || Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character)
                                       )
                                    {
                                        // Drawable 2, texture 0 is Michael's bag. The flag marks
                                        // it as set here, so the check at the top of this block
                                        // clears it on the next call even though 2 is in the kept
                                        // list.
                                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 2, 0);
                                        duffleBagStat0 = true;
                                        break;
                                    }
                                }
                                else if (Game.Player.Character.IsOnFoot)
                                {
                                    // On foot the bag is set with no vehicle test. When the
                                    // character is neither on foot nor in a vehicle, the slot
                                    // stays cleared for this call.
                                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 2, 0);
                                    duffleBagStat0 = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                //FRANKLIN  ONE
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                {
                    // Franklin is checked the same way as Michael, but the bag is drawable 1. Slot 9
                    // is cleared first, unless it holds a listed outfit item, so that the slot 8
                    // check below still removes the bag set here.
                    if (duffleBagStat1
                         || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 6)
                    {
                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0);
                    }
                    // The flag is cleared even when the slot keeps an outfit item, so an outfit's
                    // drawable 1 is never taken for a bag set here.
                    duffleBagStat1 = false;
                    // Example: slot 9 holds 6 from an outfit, so the first test skipped the reset
                    // and this test fails, leaving the item. Slot 8 holding 1 blocks the bag in
                    // the same way, even after slot 9 was cleared.
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 6


                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) != 1

                       )
                    {
                        for (var i = 0; i < bagWeapons.Length; i++)
                        {
                            if (Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, Game.Player.Character, bagWeapons[i], 0))
                            {
                                int vehModel = Function.Call<int>(Hash.GET_ENTITY_MODEL, Function.Call<int>(Hash.GET_VEHICLE_PED_IS_IN, Game.Player.Character, false));
                                if (Game.Player.Character.CurrentVehicle != null && Function.Call<bool>(Hash.IS_PED_IN_VEHICLE, Game.Player.Character, Game.Player.Character.CurrentVehicle, false))
                                {
                                    //quadbike bicycle bike
                                    if (Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, vehModel)
                                         || Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, vehModel)
                                         || Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character)
                                       )
                                    {
                                        // Franklin's bag is drawable 1, the same value the check
                                        // above keeps as an outfit item whenever duffleBagStat1 is
                                        // false.
                                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 1, 0);
                                        duffleBagStat1 = true;
                                        break;
                                    }
                                }
                                else if (Game.Player.Character.IsOnFoot)
                                {
                                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 1, 0);
                                    duffleBagStat1 = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                //Trevor Two
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                {
                    // Trevor follows Franklin's steps, with drawable 1 as the bag, 4 as the kept
                    // outfit item in slot 9, and slot 8 value 3 as the blocking item.
                    if (duffleBagStat2
                         || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 4)
                    {
                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0);
                    }
                    duffleBagStat2 = false;
                    // Example: after a bag set here, duffleBagStat2 is true, so slot 9 goes to 0;
                    // if slot 8 then reads 3, the loop is skipped and the bag stays off.
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 4


                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) != 3

                       )
                    {
                        for (var i = 0; i < bagWeapons.Length; i++)
                        {
                            if (Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, Game.Player.Character, bagWeapons[i], 0))
                            {
                                int vehModel = Function.Call<int>(Hash.GET_ENTITY_MODEL, Function.Call<int>(Hash.GET_VEHICLE_PED_IS_IN, Game.Player.Character, false));
                                if (Game.Player.Character.CurrentVehicle != null && Function.Call<bool>(Hash.IS_PED_IN_VEHICLE, Game.Player.Character, Game.Player.Character.CurrentVehicle, false))
                                {
                                    //quadbike bicycle bike
                                    if (Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, vehModel)
                                         || Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, vehModel)
                                         || Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character)
                                       )
                                    {
                                        // Setting duffleBagStat2 here lets the next call reset
                                        // slot 9, although 1 is in the kept list.
                                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 1, 0);
                                        duffleBagStat2 = true;
                                        break;
                                    }
                                }
                                else if (Game.Player.Character.IsOnFoot)
                                {
                                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 1, 0);
                                    duffleBagStat2 = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                //MALE FREEMODE
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                {
                    // For this model, slot 5 is set to drawable 44 and duffleBagStat3 is cleared
                    // on every call, before slot 5 is read below.
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 44, 0);
                    duffleBagStat3 = false;
                    // The loop runs only when slot 5 reads none of 40, 41, 44 or 45; the bag
                    // drawable 40 is among them.
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 40
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 41
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 44
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 45
                       )
                    {
                        for (var i = 0; i < bagWeapons.Length; i++)
                        {
                            if (Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, Game.Player.Character, bagWeapons[i], 0))
                            {
                                int vehModel = Function.Call<int>(Hash.GET_ENTITY_MODEL, Function.Call<int>(Hash.GET_VEHICLE_PED_IS_IN, Game.Player.Character, false));
                                if (Game.Player.Character.CurrentVehicle != null && Function.Call<bool>(Hash.IS_PED_IN_VEHICLE, Game.Player.Character, Game.Player.Character.CurrentVehicle, false))
                                {
                                    //quadbike bicycle bike
                                    if (Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, vehModel)
                                         || Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, vehModel)
                                         || Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character)
                                       )
                                    {
                                        // The male model's bag is drawable 40 in slot 5, not in
                                        // slot 9 as for the story characters.
                                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 40, 0);
                                        duffleBagStat3 = true;
                                        break;
                                    }
                                }
                                else if (Game.Player.Character.IsOnFoot)
                                {
                                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 40, 0);
                                    duffleBagStat3 = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                //FEMALE FREEMODE  
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                {
                    // The female model uses the same slot 5 values. duffleBagStat3, shared with
                    // the male block, tells a bag set here (40) apart from an outfit item 40,
                    // which is left in place.
                    if (duffleBagStat3
                         || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 40
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 41
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 44
                         && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 45
                       )
                    {
                        // Unlike the male block, the reset here is to drawable 0 and happens only
                        // when this condition holds, so a listed outfit item in slot 5 is kept and
                        // no bag is added over it.
                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 0, 0);
                        duffleBagStat3 = false;
                        for (var i = 0; i < bagWeapons.Length; i++)
                        {
                            if (Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, Game.Player.Character, bagWeapons[i], 0))
                            {
                                int vehModel = Function.Call<int>(Hash.GET_ENTITY_MODEL, Function.Call<int>(Hash.GET_VEHICLE_PED_IS_IN, Game.Player.Character, false));
                                if (Game.Player.Character.CurrentVehicle != null && Function.Call<bool>(Hash.IS_PED_IN_VEHICLE, Game.Player.Character, Game.Player.Character.CurrentVehicle, false))
                                {
                                    //quadbike bicycle bike
                                    if (Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, vehModel)
                                         || Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, vehModel)
                                         || Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character)
                                       )
                                    {
                                        Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 40, 0);
                                        duffleBagStat3 = true;
                                        break;
                                    }
                                }
                                else if (Game.Player.Character.IsOnFoot)
                                {
                                    // As in the other blocks, the bag comes back only on foot or
                                    // on a bike, bicycle or quadbike.
                                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 40, 0);
                                    duffleBagStat3 = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Switches to the backpack walk and selects the unarmed weapon when not armed
        public void StrapOn()
        {
            // REQUEST_ANIM_SET starts the load. SET_PED_MOVEMENT_CLIPSET is called only after
            // HAS_ANIM_SET_LOADED reports the set ready.
            Function.Call(Hash.REQUEST_ANIM_SET, "move_p_m_zero_rucksack");
            // This loop waits in 10 ms steps until the set loads, then the walk is applied with a
            // blend of 1.0.
            while (!Function.Call<bool>(Hash.HAS_ANIM_SET_LOADED, "move_p_m_zero_rucksack"))
            {
                // Script.Wait yields to the game between checks, so StrapOn does not return to its
                // caller until the set is loaded.
                Script.Wait(10);
            }
            Function.Call(Hash.SET_PED_MOVEMENT_CLIPSET, Game.Player.Character, "move_p_m_zero_rucksack", 1.0f);
            // holdStrap records that the rucksack walk is on; StrapOff clears it.
            holdStrap = true;
            // Unarmed is selected only when the character holds no weapon, so a weapon already in
            // hand is kept.
            if (!Function.Call<bool>(Hash.IS_PED_ARMED, Game.Player.Character))
            {
                // weaponPistol is cleared before the switch, since no pistol is in hand after it.
                weaponPistol = false;
                // The last argument, true, forces the unarmed weapon into hand at once.
                Function.Call(Hash.SET_CURRENT_PED_WEAPON, Game.Player.Character, 2725352035, true);//unarmed
            }
        }
        // Restores the normal walk
        public void StrapOff()
        {
            // The walk is reset whether or not StrapOn ran, and the weapon that StrapOn selected
            // is not switched back.
            Function.Call(Hash.RESET_PED_MOVEMENT_CLIPSET, Game.Player.Character);
            holdStrap = false;
        }
    }
}
