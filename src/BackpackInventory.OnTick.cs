using System;
using System.Drawing;
using System.IO;
using System.Linq;
using GTA;
using GTA.Math;
using GTA.Native;
using NAudio.Wave;

namespace BackpackInventory
{
    public partial class BackpackInventory : Script
    {
        /// <summary>
        /// The sender and EventArgs are never read. Every decision comes from the player ped, the
        /// config object and instance fields. Several branches call Script.Wait, which suspends
        /// this script for the given milliseconds before the rest of the handler continues. After
        /// such a wait, later checks in the same call see the game as it is then, not as it was at
        /// the start of the call.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            //Delay
            if (GameTimeRef3 < Game.GameTime)
            {
                // Pushes the next run of this block to 10 ms after the current game time. When
                // frames take longer than 10 ms, it runs on every call. For example, at GameTime
                // 5000 the block runs again once GameTime exceeds 5010.
                GameTimeRef3 = Game.GameTime + 10;

                //Bag Indicator & waypoints
                if (droppedBag != null && droppedBag.Exists())
                {
                    // The ray starts at the gameplay camera, not at the player, so the marker
                    // appears when the camera looks at the bag, even if the ped faces elsewhere.
                    Vector3 source = Function.Call<Vector3>(Hash.GET_GAMEPLAY_CAM_COORD);
                    // Rotation is in degrees: X is read as pitch and Z as yaw, as the conversion
                    // below shows. Y is not used.
                    Vector3 rotation = Function.Call<Vector3>(Hash.GET_GAMEPLAY_CAM_ROT);

                    // Converts the camera yaw (Z) and pitch (X) from degrees to radians. The
                    // cosine of the pitch is kept as an absolute value so that it only shortens
                    // the horizontal part of the direction and never flips it. For example, a
                    // pitch of 60° gives horizontal = 0.5, so the horizontal part of the ray has
                    // half its length.
                    float yaw = (float)(System.Math.PI / 180) * rotation.Z;
                    float pitch = (float)(System.Math.PI / 180) * rotation.X;
                    float horizontal = (float)System.Math.Abs(System.Math.Cos(pitch));

                    // Yaw 0 points along +Y, and a positive yaw turns toward -X because of the -1
                    // factor. For example, yaw 90° and pitch 0 give (-1, 0, 0). The length is 1
                    // for any pitch, because (cos p)² + (sin p)² = 1, so multiplying by 1000 below
                    // gives a 1000-unit ray.
                    Vector3 direction = new Vector3(
                    (float)(System.Math.Sin(yaw) * horizontal * -1f),
                    (float)(System.Math.Cos(yaw) * horizontal),
                    (float)System.Math.Sin(pitch));
  
                    RaycastResult raycastResults;
                    // Everything is passed as the intersect option, so peds, vehicles, props and
                    // map geometry can all stop the ray. Only HitCoords is read afterwards.
                    raycastResults = World.Raycast(source, source + direction * 1000, IntersectOptions.Everything);

                    // The blip is added only when the prop has none. Because this block runs every
                    // 10 ms, this check keeps a single blip on the bag.
                    if (!droppedBag.CurrentBlip.Exists())
                    {
                        // binbagBlip keeps a reference to the blip. Later checks in this handler
                        // look at droppedBag.CurrentBlip instead.
                        binbagBlip = droppedBag.AddBlip();
                        binbagBlip.Color = BlipColor.White;
                        binbagBlip.Name = "Bag";
                        binbagBlip.Scale = 0.5f;
                    }

                    // Two gates must both pass: the player within 4 units of the bag, and the
                    // camera ray hitting within 2 units of it. For example, standing 3 units away
                    // but looking at the sky shows no marker and ignores the pickup control.
                    if (Game.Player.Character.Position.DistanceTo(droppedBag.Position) <= 4f)
                    {
                        // The marker anchor is 1 unit above the bag's origin, so the icon floats
                        // over the prop rather than sitting on it.
                        if (raycastResults.HitCoords.DistanceTo(droppedBag.Position) <= 2f)
                        {
                            //MM  bags


                            Vector3 position = new Vector3(droppedBag.Position.X, droppedBag.Position.Y, droppedBag.Position.Z + 1f);
                            UI.WorldToScreen(position);

                            // The relative path is resolved against the game's working directory.
                            // The texture is drawn only when the file exists and the prop is
                            // visible; in any other case the subtitle is shown.
                            if (File.Exists(@"scripts\BackpackInventory\bag.png") && Function.Call<bool>(Hash.IS_ENTITY_VISIBLE, droppedBag))
                            {
                                // The draw lasts 60 ms, so it has to be redrawn by later runs of
                                // this block to stay on screen. The projected point is shifted 7
                                // units left and 25 up, and the image is 29 by 29.
                                UI.DrawTexture($@".\Scripts\BackpackInventory\bag.png", 0, 1, 60, new Point((UI.WorldToScreen(position)).X - 7, (UI.WorldToScreen(position)).Y - 25), new Size(29, 29));
                            }
                            else
                            {
                                // Shown on every run of this block that fails either check in the
                                // condition above, which is up to every 10 ms while the bag is in
                                // view.
                                UI.ShowSubtitle("bag.png was not found");
                            }


                            // A just-pressed check fires on a single frame, so holding control 51
                            // picks the bag up once rather than on every run.
                            if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, 51))
                            {
                                // The prop is deleted and the field cleared before SetBag runs.
                                // Any droppedBag check made inside SetBag therefore sees null, and
                                // no prop is left in the world.
                                if (droppedBag != null && droppedBag.Exists())
                                {
                                    droppedBag.Delete();
                                    droppedBag = null;
                                }
                                // Called only in the pickup path here. The prop is already gone at
                                // this point.
                                SetBag();
                            }
                        }
                    }
                }
            }

            //Delay 2
            if (GameTimeRef < Game.GameTime)
            {
                // Second timer: this block runs at most once per 1000 ms of game time. All of the
                // state syncing below therefore lags an outfit change by up to about a second.
                GameTimeRef = Game.GameTime + 1000;

                // Clears a stale reference to a prop that no longer exists. The "Get bag" path
                // further down creates a prop only when droppedBag is null, so without this a
                // removed prop would block new ones.
                if (droppedBag != null)
                {
                    if (!droppedBag.Exists())
                    {
                        droppedBag = null;
                    }
                }

                // The bag has to come off before parachuting or equipping the gadget. The worn bag
                // component is reset to drawable 0, and component 9 is reset as well when
                // DUFFLEBAG is enabled. UserBagTexture first saves the texture so the same look
                // can be restored afterwards.
                if (Function.Call<int>(Hash.GET_PED_PARACHUTE_STATE, Game.Player.Character) != -1 || Function.Call<bool>(Hash.IS_PED_IN_PARACHUTE_FREE_FALL, Game.Player.Character) || Function.Call<bool>(Hash._GET_IS_PED_GADGET_EQUIPPED, Game.Player.Character, 0xFBAB5776) == true)
                {
                    // Loading Data from the settings
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                    {
                        // The component id defaults to 10 when the key is missing.
                        int compid = config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10);
                        // The texture is read before the drawable is reset to 0. Read after the
                        // reset, it would return the texture just set, 0, and the worn look could
                        // not be put back later.
                        UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);

                        //Way for MM Bags, remove the bag before roping
                        if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0))
                        {
                            // The validity check is made for drawable 0, texture 0 on the
                            // configured slot. A COMPONENTID that fails it leads to a notification
                            // instead of the reset.
                            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                        }
                        else
                        {
                            // This whole branch repeats once per second while parachuting or the
                            // gadget condition holds, so an invalid COMPONENTID shows this
                            // notification again on each run.
                            UI.Notify("Invalid Component number");
                        }
                        // StrapOff and DufflebagCheckOn run whether or not the component check
                        // passed.
                        StrapOff();
                        DufflebagCheckOn();
                        // Component 9 is cleared only when DUFFLEBAG is true, which is also the
                        // value used when the key is missing.
                        if (config.GetValue<bool>("SETTINGS", "DUFFLEBAG", true)) Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0); //Way for MM Duffle Bag, remove dufflebag before roping 
                    }
                    else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                    {
                        // Same sequence as the branch above, but reading the FRANKLINS BAG
                        // section. Each model keeps its own section, so the slot being cleared can
                        // differ per model.
                        int compid = config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10);
                        // Saved into the same shared UserBagTexture field as the other branches.
                        // Only one model branch can match per run, so they do not overwrite each
                        // other within one run.
                        UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);

                        //Way for Frankline Bags, remove the bag before roping
                        if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0))
                        {
                            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                        }
                        else
                        {
                            UI.Notify("Invalid Component number");
                        }
                        StrapOff();
                        DufflebagCheckOn();
                        if (config.GetValue<bool>("SETTINGS", "DUFFLEBAG", true)) Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0); //Way for Frankline Duffle Bag, remove dufflebag before roping
                    }
                    else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                    {
                        // Same steps for PLAYER_TWO, using the TREVORS BAG section.
                        int compid = config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10);
                        UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);

                        //Way for TR Bags, remove the bag before roping
                        if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0))
                        {
                            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                        }
                        else
                        {
                            UI.Notify("Invalid Component number");
                        }
                        StrapOff();
                        DufflebagCheckOn();
                        if (config.GetValue<bool>("SETTINGS", "DUFFLEBAG", true)) Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0);//Way for Trevor's Dufflebag, remove the Dufflebag before roping 

                    }
                    else if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                    {
                        // The freemode branch reads the MPS BAG section with default 10, although
                        // the later worn checks use default 5 for the same key. The two differ
                        // only when the key is missing.
                        int compid = config.GetValue<int>("MPS BAG", "COMPONENTID", 10);
                        UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);

                        //Way for MP Bags, remove the bag before roping
                        if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0))
                        {
                            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                        }
                        else
                        {
                            UI.Notify("Invalid Component number");
                        }
                        StrapOff();
                        DufflebagCheckOn();
                        if (config.GetValue<bool>("SETTINGS", "DUFFLEBAG", true)) Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0); //Way for MP Dufflebags, remove the Dufflebag before roping     
                    }
                    else if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                    {
                        // mp_f_freemode_01 reads the same MPS BAG section as mp_m_freemode_01, so
                        // one COMPONENTID serves both freemode models.
                        int compid = config.GetValue<int>("MPS BAG", "COMPONENTID", 10);
                        UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);

                        //Way for MP Bags, remove the bag before roping
                        if (Function.Call<bool>(Hash.IS_PED_COMPONENT_VARIATION_VALID, Game.Player.Character, compid, 0, 0))
                        {
                            Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, compid, 0, 0);
                        }
                        else
                        {
                            UI.Notify("Invalid Component number");
                        }
                        StrapOff();
                        DufflebagCheckOn();
                        if (config.GetValue<bool>("SETTINGS", "DUFFLEBAG", true)) Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0); //Way for MP Dufflebags, remove the Dufflebag before roping     
                    }
                }

                // On death or during a character switch, the tracked prop and its blip are
                // deleted, so a dropped bag does not carry over to the next life or character.
                if (Game.Player.Character.IsDead || Function.Call<bool>(Hash.IS_PLAYER_SWITCH_IN_PROGRESS))
                {
                    if (droppedBag != null)
                    {
                        // The blip is removed while the prop still exists, before Delete runs.
                        if (droppedBag.CurrentBlip.Exists())
                        {
                            droppedBag.CurrentBlip.Remove();
                        }

                        // The field is cleared right after deleting, so the checks later in this
                        // run skip the prop.
                        droppedBag.Delete();
                        droppedBag = null;
                    }
                }

                if (Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character))
                {
                    weaponPistol = false;
                }

                //Helmet
                if (config.GetValue<bool>("SETTINGS", "HELMET_SYSTEM", true))
                {
                    // Re-applies each model's helmet flag once per second. A helmet added or
                    // removed by other means is brought back in line with the flag within about a
                    // second.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                    {
                        if (helmet0)
                        {
                            // To wear a helmet, GIVE_PED_HELMET is called first and SET_PED_HELMET
                            // true second.
                            Function.Call(Hash.GIVE_PED_HELMET, Game.Player.Character, 1, 4096, 0);
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, true);
                        }
                        else
                        {
                            // To remove it, SET_PED_HELMET false comes first and REMOVE_PED_HELMET
                            // second, which is the reverse order of putting it on.
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, false);
                            Function.Call(Hash.REMOVE_PED_HELMET, Game.Player.Character, true);
                        }
                    }
                    // The model checks are separate ifs rather than else-ifs, but a ped has one
                    // model hash, so at most one of them matches.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                    {
                        if (helmet1)
                        {
                            Function.Call(Hash.GIVE_PED_HELMET, Game.Player.Character, 1, 4096, 0);
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, true);
                        }
                        else
                        {
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, false);
                            Function.Call(Hash.REMOVE_PED_HELMET, Game.Player.Character, true);
                        }
                    }

                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                    {
                        if (helmet2)
                        {
                            Function.Call(Hash.GIVE_PED_HELMET, Game.Player.Character, 1, 4096, 0);
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, true);
                        }
                        else
                        {
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, false);
                            Function.Call(Hash.REMOVE_PED_HELMET, Game.Player.Character, true);
                        }
                    }

                    // mp_m_freemode_01 reads helmet3.
                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                    {
                        if (helmet3)
                        {
                            Function.Call(Hash.GIVE_PED_HELMET, Game.Player.Character, 1, 4096, 0);
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, true);
                        }
                        else
                        {
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, false);
                            Function.Call(Hash.REMOVE_PED_HELMET, Game.Player.Character, true);
                        }
                    }

                    // mp_f_freemode_01 also reads helmet3, so the two freemode models share a
                    // single helmet state.
                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                    {
                        if (helmet3)
                        {
                            Function.Call(Hash.GIVE_PED_HELMET, Game.Player.Character, 1, 4096, 0);
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, true);
                        }
                        else
                        {
                            Function.Call(Hash.SET_PED_HELMET, Game.Player.Character, false);
                            Function.Call(Hash.REMOVE_PED_HELMET, Game.Player.Character, true);
                        }
                    }
                }



                //Deactive hints if weapon is active
                int weapon = Function.Call<int>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                // weaponPistol is true only on an exact hash match with the PISTOL setting. The
                // weapon is read as a signed int, so a hash above 2147483647 comes back negative,
                // and such a setting must be stored in its signed form to match.
                if (weapon == config.GetValue<int>("SETTINGS", "PISTOL", 453432689))
                {
                    weaponPistol = true;
                }
                else
                {
                    weaponPistol = false;
                }


                //toggle barg on be default for current players
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO") && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10)) == config.GetValue<int>("MICHAELES BAG", "MODEL", 8))
                {
                    // Refreshes UserBagTexture once per second while the configured bag drawable
                    // is worn, so a texture change made elsewhere is picked up. The parachute
                    // branch above writes the same field.
                    int compid = config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10);
                    UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                }

                // PLAYER_ONE: the configured MODEL drawable on the configured slot counts as worn,
                // and its texture is then copied.
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE") && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10)) == config.GetValue<int>("FRANKLINS BAG", "MODEL", 10))
                {
                    int compid = config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10);
                    UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                }

                // PLAYER_TWO: same refresh, using the TREVORS BAG section.
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO") && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10)) == config.GetValue<int>("TREVORS BAG", "MODEL", 10))
                {
                    int compid = config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10);
                    UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                }

                // The MP checks read COMPONENTID with a default of 5 and MODEL with a default of
                // 39, while the component id read inside uses a default of 10. This only matters
                // when the key is missing from the config.
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01") && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39))
                {
                    // The texture is read from the slot given by COMPONENTID with default 10,
                    // while the condition above read that key with default 5.
                    int compid = config.GetValue<int>("MPS BAG", "COMPONENTID", 10);
                    UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                }

                // mp_f_freemode_01 uses the same MPS BAG keys as the branch above.
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01") && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39))
                {
                    int compid = config.GetValue<int>("MPS BAG", "COMPONENTID", 10);
                    UserBagTexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, compid);
                }



                // Store whether each character's bag is worn

                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                {
                    // The worn test used for the STAT flag. The later input blocks decide from
                    // this saved flag rather than from the drawable.
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10)) == config.GetValue<int>("MICHAELES BAG", "MODEL", 8))
                    {
                        // The flag is written and the config saved on every run of this block,
                        // whether or not the value changed, so the file is rewritten about once a
                        // second.
                        config.SetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", true);
                        config.Save();

                        // While the bag is worn, any tracked prop is deleted. After this check, a
                        // worn bag and a tracked prop on the ground do not exist together for this
                        // model.
                        if (droppedBag != null)
                        {
                            if (droppedBag.Exists())
                            {
                                droppedBag.Delete();
                                droppedBag = null;
                            }
                        }
                    }
                    else
                    {
                        // Saving false here lets the "Get bag" and vehicle-blip paths act for this
                        // model.
                        config.SetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false);
                        config.Save();
                    }
                }

                // PLAYER_TWO is checked before PLAYER_ONE in this section. The order has no
                // effect, because only one model hash can match.
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                {
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10)) == config.GetValue<int>("TREVORS BAG", "MODEL", 10))
                    {
                        config.SetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", true);
                        config.Save();

                        if (droppedBag != null)
                        {
                            if (droppedBag.Exists())
                            {
                                droppedBag.Delete();
                                droppedBag = null;
                            }
                        }
                    }
                    else
                    {
                        config.SetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false);
                        config.Save();
                    }
                }

                // PLAYER_ONE writes FRANKLINS_BAG_STAT and uses the same delete-on-worn rule.
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                {
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10)) == config.GetValue<int>("FRANKLINS BAG", "MODEL", 10))
                    {
                        config.SetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", true);
                        config.Save();

                        if (droppedBag != null)
                        {
                            if (droppedBag.Exists())
                            {
                                droppedBag.Delete();
                                droppedBag = null;
                            }
                        }
                    }
                    else
                    {
                        config.SetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false);
                        config.Save();
                    }
                }

                // Both freemode models write the one MP_BAG_STAT key, so the flag always reflects
                // whichever freemode model is active.
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                {
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39))
                    {
                        config.SetValue<bool>("SETTINGS", "MP_BAG_STAT", true);
                        config.Save();

                        if (droppedBag != null)
                        {
                            if (droppedBag.Exists())
                            {
                                droppedBag.Delete();
                                droppedBag = null;
                            }
                        }
                    }
                    else
                    {
                        config.SetValue<bool>("SETTINGS", "MP_BAG_STAT", false);
                        config.Save();
                    }
                }

                // Same write for mp_f_freemode_01, to the shared MP_BAG_STAT key.
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                {
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39))
                    {
                        config.SetValue<bool>("SETTINGS", "MP_BAG_STAT", true);
                        config.Save();

                        if (droppedBag != null)
                        {
                            if (droppedBag.Exists())
                            {
                                droppedBag.Delete();
                                droppedBag = null;
                            }
                        }
                    }
                    else
                    {
                        config.SetValue<bool>("SETTINGS", "MP_BAG_STAT", false);
                        config.Save();
                    }
                }

                //Start of: NO BAG (current player) - dropping the weapons that are not selected.                
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                {
                    // Skipped during phone use and while seated in a vehicle. In those states no
                    // weapons are dropped and the move rate is left unchanged.
                    if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Game.Player.Character.IsSittingInVehicle())
                    {
                        // For PLAYER_ZERO, a bag counts as carried if the configured drawable is
                        // worn, or if component 9 holds drawable 1, 2, 5, 9, 10, 11 or 12. The
                        // no-bag branch runs only when none of these match.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10)) != config.GetValue<int>("MICHAELES BAG", "MODEL", 10) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 2 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 5 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 9 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 10 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 11 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 12)
                        {
                            // The weapon in hand is kept. Every other hash in bagWeapons is
                            // dropped each second for as long as the character has no bag.
                            // List.Remove removes only the first match, and does nothing if the
                            // selected weapon is not in bagWeapons.
                            lastWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                            // ToList makes a new list, so removing the selected weapon does not
                            // change the shared bagWeapons collection.
                            var myListOfItems = bagWeapons.ToList();
                            // The selected weapon is read a second time here instead of reusing
                            // lastWeapon. Both reads happen in the same run.
                            myListOfItems.Remove(Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character));
                            // The array holds every bagWeapons hash except at most one entry equal
                            // to the selected weapon. If bagWeapons is empty, the loop below does
                            // nothing.
                            uint[] weapons = myListOfItems.ToArray();

                            // Runs once per second. A weapon given back between runs is dropped
                            // again on the next run.
                            for (int i = 0; i < weapons.Length; i++)
                            {
                                // Each weapon is placed 0.5 units along world +Y from the player,
                                // not relative to where the player faces, and keeps its current
                                // ammo count.
                                Function.Call(Hash.SET_PED_DROPS_INVENTORY_WEAPON, Game.Player.Character, weapons[i], Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.5, Game.Player.Character.Position.Z, Function.Call<int>(Hash.GET_AMMO_IN_PED_WEAPON, Game.Player.Character, weapons[i]));
                            }

                            // A move rate of 1 is used without a bag and 0.7 with one, so a ped
                            // carrying a bag moves at 70% of that rate.
                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 1f);
                        }
                        else if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10)) == config.GetValue<int>("MICHAELES BAG", "MODEL", 10) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 2 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 5 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 9 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 10 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 11 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 12)
                        {
                            // This condition is the exact negation of the one above, so one of the
                            // two rates is set on each run that gets past the phone and vehicle
                            // check.
                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 0.7f);
                        }
                    }
                }
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                {
                    if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Game.Player.Character.IsSittingInVehicle())
                    {
                        // PLAYER_ONE counts as carrying a bag with the configured drawable,
                        // component 9 drawable 1 or 6, or component 8 drawable 1.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10)) != config.GetValue<int>("FRANKLINS BAG", "MODEL", 10) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 6 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) != 1)
                        {
                            // lastWeapon is overwritten on every no-bag run, so it holds the
                            // weapon that was kept in hand at the last drop.
                            lastWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                            var myListOfItems = bagWeapons.ToList();
                            myListOfItems.Remove(Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character));
                            uint[] weapons = myListOfItems.ToArray();

                            for (int i = 0; i < weapons.Length; i++)
                            {
                                Function.Call(Hash.SET_PED_DROPS_INVENTORY_WEAPON, Game.Player.Character, weapons[i], Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.5, Game.Player.Character.Position.Z, Function.Call<int>(Hash.GET_AMMO_IN_PED_WEAPON, Game.Player.Character, weapons[i]));
                            }

                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 1f);
                        }
                        else if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10)) == config.GetValue<int>("FRANKLINS BAG", "MODEL", 10) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 6 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) == 1)
                        {
                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 0.7f);
                        }
                    }
                }
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                {
                    if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Game.Player.Character.IsSittingInVehicle())
                    {
                        // PLAYER_TWO counts as carrying a bag with the configured drawable,
                        // component 9 drawable 1 or 4, or component 8 drawable 3.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10)) != config.GetValue<int>("TREVORS BAG", "MODEL", 10) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 4 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) != 3)
                        {
                            lastWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                            var myListOfItems = bagWeapons.ToList();
                            myListOfItems.Remove(Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character));
                            uint[] weapons = myListOfItems.ToArray();

                            for (int i = 0; i < weapons.Length; i++)
                            {
                                Function.Call(Hash.SET_PED_DROPS_INVENTORY_WEAPON, Game.Player.Character, weapons[i], Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.5, Game.Player.Character.Position.Z, Function.Call<int>(Hash.GET_AMMO_IN_PED_WEAPON, Game.Player.Character, weapons[i]));
                            }

                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 1f);
                        }
                        else if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10)) == config.GetValue<int>("TREVORS BAG", "MODEL", 10) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 4 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) == 3)
                        {
                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 0.7f);
                        }
                    }
                }
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                {
                    if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Game.Player.Character.IsSittingInVehicle())
                    {
                        // The freemode models count as carrying a bag with the configured drawable
                        // or component 5 drawable 40, 41, 44 or 45.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) != config.GetValue<int>("MPS BAG", "MODEL", 39) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 40 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 41 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 44 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 45)
                        {
                            lastWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                            var myListOfItems = bagWeapons.ToList();
                            myListOfItems.Remove(Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character));
                            uint[] weapons = myListOfItems.ToArray();

                            for (int i = 0; i < weapons.Length; i++)
                            {
                                Function.Call(Hash.SET_PED_DROPS_INVENTORY_WEAPON, Game.Player.Character, weapons[i], Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.5, Game.Player.Character.Position.Z, Function.Call<int>(Hash.GET_AMMO_IN_PED_WEAPON, Game.Player.Character, weapons[i]));
                            }

                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 1f);
                        }
                        else if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 40 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 41 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 44 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 45)
                        {
                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 0.7f);
                        }
                    }
                }
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                {
                    if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Game.Player.Character.IsSittingInVehicle())
                    {
                        // mp_f_freemode_01 uses the same component 5 list as mp_m_freemode_01.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) != config.GetValue<int>("MPS BAG", "MODEL", 39) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 40 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 41 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 44 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 45)
                        {
                            lastWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                            var myListOfItems = bagWeapons.ToList();
                            myListOfItems.Remove(Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character));
                            uint[] weapons = myListOfItems.ToArray();

                            for (int i = 0; i < weapons.Length; i++)
                            {
                                Function.Call(Hash.SET_PED_DROPS_INVENTORY_WEAPON, Game.Player.Character, weapons[i], Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.5, Game.Player.Character.Position.Z, Function.Call<int>(Hash.GET_AMMO_IN_PED_WEAPON, Game.Player.Character, weapons[i]));
                            }

                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 1f);
                        }
                        else if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 40 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 41 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 44 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 45)
                        {
                            Function.Call(Hash.SET_PED_MOVE_RATE_OVERRIDE, Game.Player.Character, 0.7f);
                        }
                    }
                }

                //End of: NO BAG section 


                // Find Bag
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                {
                    // Reads the flag that was saved earlier in this same run. BagIsOn and
                    // DufflebagCheckOn therefore run once per second for as long as the bag is
                    // worn.
                    if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
                    {
                        BagIsOn();
                        DufflebagCheckOn();
                    }
                }
                else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                {
                    // PLAYER_ONE: same calls, gated on FRANKLINS_BAG_STAT.
                    if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
                    {
                        BagIsOn();
                        DufflebagCheckOn();
                    }

                }
                else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                {
                    if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
                    {
                        BagIsOn();
                        DufflebagCheckOn();
                    }

                }
                else if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                {
                    // The freemode models are gated on the shared MP_BAG_STAT.
                    if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                    {
                        BagIsOn();
                        DufflebagCheckOn();
                    }

                }
                else if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                {
                    // The else-if chain here means that only the branch for the current model
                    // runs.
                    if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                    {
                        BagIsOn();
                        DufflebagCheckOn();
                    }
                }



                //Blip For MPS Bags
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                {
                    // Matches the current vehicle against the plate text saved when the bag was
                    // stowed. This is how a stored bag is found again after markedVehicle0 has
                    // been lost, for example after a reload, where the field starts out null.
                    if (Game.Player.Character.IsSittingInVehicle() && config.GetValue<string>("SETTINGS", "SAVED_VEH_MICHAELES", "") == Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle))
                    {
                        // Requires the bag not to be worn and no vehicle marked yet. Once
                        // markedVehicle0 is set, this runs again only after "Put in" clears it.
                        if (!config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false) && markedVehicle0 == null)
                        {
                            // Keeps the live vehicle reference. The "Put in" path below needs it
                            // to be non-null before it hands the bag back.
                            markedVehicle0 = Game.Player.Character.CurrentVehicle;
                            // With BLIPS_SHOW false the vehicle is still marked, but it gets no
                            // blip.
                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                // SET_VEHICLE_IS_WANTED is applied to the marked vehicle before
                                // its blip is replaced.
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, markedVehicle0, true);
                                // Any blip already on the vehicle is removed first, so the vehicle
                                // ends up with this script's blip and its color and name.
                                if (markedVehicle0.CurrentBlip.Exists())
                                {
                                    markedVehicle0.CurrentBlip.Remove();
                                    // The 100 ms wait suspends the whole handler, not just this
                                    // branch.
                                    Script.Wait(100);
                                    // b0 keeps a reference to the new blip. The blip also becomes
                                    // the vehicle's CurrentBlip, which the "Put in" path removes
                                    // later.
                                    b0 = markedVehicle0.AddBlip();
                                    b0.Color = BlipColor.Blue;
                                    b0.Name = "Michaels's Bag";
                                    b0.Scale = 0.5f;
                                }
                                else
                                {
                                    b0 = markedVehicle0.AddBlip();
                                    b0.Color = BlipColor.Blue;
                                    b0.Name = "Michaels's Bag";
                                    b0.Scale = 0.5f;
                                }
                            }
                        }
                    }
                }
                else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                {
                    // PLAYER_ONE: same matching, using SAVED_VEH_FRANKLINS and markedVehicle1.
                    if (Game.Player.Character.IsSittingInVehicle() && config.GetValue<string>("SETTINGS", "SAVED_VEH_FRANKLINS", "") == Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle))
                    {
                        // FRANKLINS_BAG_STAT must be false, and markedVehicle1 unset, before the
                        // vehicle is marked.
                        if (!config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false) && markedVehicle1 == null)
                        {
                            markedVehicle1 = Game.Player.Character.CurrentVehicle;

                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, markedVehicle1, true);
                                if (markedVehicle1.CurrentBlip.Exists())
                                {
                                    markedVehicle1.CurrentBlip.Remove();
                                    Script.Wait(100);
                                    b1 = markedVehicle1.AddBlip();
                                    b1.Color = BlipColor.Green;
                                    b1.Name = "Franklin's Bag";
                                    b1.Scale = 0.5f;
                                }
                                else
                                {
                                    b1 = markedVehicle1.AddBlip();
                                    b1.Color = BlipColor.Green;
                                    b1.Name = "Franklin's Bag";
                                    b1.Scale = 0.5f;
                                }
                            }
                        }
                    }
                }
                else if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                {
                    // PLAYER_TWO: same matching, using SAVED_VEH_TREVORS and markedVehicle2.
                    if (Game.Player.Character.IsSittingInVehicle() && config.GetValue<string>("SETTINGS", "SAVED_VEH_TREVORS", "") == Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle))
                    {
                        if (!config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false) && markedVehicle2 == null)
                        {
                            markedVehicle2 = Game.Player.Character.CurrentVehicle;

                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, markedVehicle2, true);

                                if (markedVehicle2.CurrentBlip.Exists())
                                {
                                    markedVehicle2.CurrentBlip.Remove();
                                    Script.Wait(100);
                                    b2 = markedVehicle2.AddBlip();
                                    b2.Color = BlipColor.Red;
                                    b2.Name = "Trevors's Bag";
                                    b2.Scale = 0.5f;
                                }
                                else
                                {
                                    b2 = markedVehicle2.AddBlip();
                                    b2.Color = BlipColor.Red;
                                    b2.Name = "Trevors's Bag";
                                    b2.Scale = 0.5f;
                                }
                            }
                        }
                    }
                }
                else if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                {
                    // The freemode models share SAVED_VEH_MPS, so a bag stowed by one freemode
                    // model is found by the other in the same vehicle.
                    if (Game.Player.Character.IsSittingInVehicle() && config.GetValue<string>("SETTINGS", "SAVED_VEH_MPS", "") == Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle))
                    {
                        if (!config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false) && markedVehicle3 == null)
                        {
                            markedVehicle3 = Game.Player.Character.CurrentVehicle;

                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, markedVehicle3, true);

                                if (markedVehicle3.CurrentBlip.Exists())
                                {
                                    markedVehicle3.CurrentBlip.Remove();
                                    Script.Wait(100);
                                    b3 = markedVehicle3.AddBlip();
                                    b3.Color = BlipColor.White;
                                    b3.Name = "MP's Bag";
                                    b3.Scale = 0.5f;
                                }
                                else
                                {
                                    b3 = markedVehicle3.AddBlip();
                                    b3.Color = BlipColor.White;
                                    b3.Name = "MP's Bag";
                                    b3.Scale = 0.5f;
                                }
                            }
                        }
                    }
                }

                else if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                {
                    // mp_f_freemode_01 writes the same markedVehicle3 and b3 as mp_m_freemode_01.
                    if (Game.Player.Character.IsSittingInVehicle() && config.GetValue<string>("SETTINGS", "SAVED_VEH_MPS", "") == Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle))
                    {
                        // The null check on the shared markedVehicle3 means whichever freemode
                        // model marks first blocks the other until "Put in" clears the field.
                        if (!config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false) && markedVehicle3 == null)
                        {
                            markedVehicle3 = Game.Player.Character.CurrentVehicle;

                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, markedVehicle3, true);

                                if (markedVehicle3.CurrentBlip.Exists())
                                {
                                    markedVehicle3.CurrentBlip.Remove();
                                    Script.Wait(100);
                                    b3 = markedVehicle3.AddBlip();
                                    b3.Color = BlipColor.White;
                                    b3.Name = "MP's Bag";

                                }
                                else
                                {
                                    b3 = markedVehicle3.AddBlip();
                                    b3.Color = BlipColor.White;
                                    b3.Name = "MP's Bag";
                                }
                            }
                        }
                    }
                }
            }

            // In-Game commands
            if (Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_MENU1", 157)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)) == false && Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)) == false && Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character) == false)
            {
                // Runs on every call while BACKPACK_MENU1 is held. The outer condition already
                // excludes phone use, ragdoll, quad bikes, bicycles and bikes.
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                {

                    // For PLAYER_ZERO, the hint appears when none of the bag drawables are worn
                    // and the player is outside any vehicle.
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10)) != config.GetValue<int>("MICHAELES BAG", "MODEL", 10) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 2 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 5 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 9 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 10 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 11 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 12 && !Game.Player.Character.IsInVehicle())
                    {
                        // If the key is missing, 176 is used as the select control number.
                        int val = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                        // The control number is cast to the Inputs enum and its name is used in
                        // the hint. A number with no matching enum member prints as the bare
                        // number.
                        string conval = ((Inputs)val).ToString();
                        // The control name sits between tildes in the hint text.
                        Hints(" ~" + conval + "~ Get bag");
                    }
                }


                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                {
                    // For PLAYER_ONE, HINT_TOGGLE is also read, from the section named "Settings",
                    // not "SETTINGS".
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10)) != config.GetValue<int>("FRANKLINS BAG", "MODEL", 10) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 6 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) != 1 && config.GetValue<bool>("Settings", "HINT_TOGGLE", true) && !Game.Player.Character.IsInVehicle())
                    {
                        int val = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                        string conval = ((Inputs)val).ToString();
                        Hints((" ~" + conval + "~ Get bag"));
                    }
                }

                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                {
                    // PLAYER_TWO: the same hint, using its own bag drawables and HINT_TOGGLE.
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10)) != config.GetValue<int>("TREVORS BAG", "MODEL", 10) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 1 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) != 4 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) != 3 && config.GetValue<bool>("Settings", "HINT_TOGGLE", true) && !Game.Player.Character.IsInVehicle())
                    {
                        int val = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                        string conval = ((Inputs)val).ToString();
                        Hints((" ~" + conval + "~ Get bag"));
                    }
                }

                if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                {
                    // mp_m_freemode_01: the same hint, based on the component 5 drawable list.
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) != config.GetValue<int>("MPS BAG", "MODEL", 39) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 40 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 41 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 44 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 45 && config.GetValue<bool>("Settings", "HINT_TOGGLE", true) && !Game.Player.Character.IsInVehicle())
                    {
                        int val = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                        string conval = ((Inputs)val).ToString();
                        Hints((" ~" + conval + "~ Get bag"));
                    }
                }

                if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                {
                    // mp_f_freemode_01: identical to the branch above.
                    if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) != config.GetValue<int>("MPS BAG", "MODEL", 39) && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 40 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 41 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 44 && Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) != 45 && config.GetValue<bool>("Settings", "HINT_TOGGLE", true) && !Game.Player.Character.IsInVehicle())
                    {
                        int val = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                        string conval = ((Inputs)val).ToString();
                        Hints((" ~" + conval + "~ Get bag"));
                    }
                }
            }


            //Animation of torso backpack model while weapons are being rifled through
            if (config.GetValue<bool>("SETTINGS", "CUSTOM_WEAPON_BACKPACK_HOLSTER_ANIMATION", true))
            {
                // prevWeapon follows the selection while entering or sitting in a vehicle or in
                // cover. A weapon change made in those states does not set off the holster clip
                // after the player is back on foot.
                if (Game.Player.Character.IsGettingIntoAVehicle || Game.Player.Character.IsSittingInVehicle() || Game.Player.Character.IsInCover())
                {
                    // Written on every call while the condition holds.
                    prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                }


                // Looks for the holster clip or either intimidation clip already playing.
                if (Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 3) || Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "intro", 3) || Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "outro", 3))
                {
                    // Phone use, ragdoll, free aim or aiming from cover then stop the holster
                    // clip.
                    if (Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) || Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) || Function.Call<bool>(Hash.IS_PLAYER_FREE_AIMING, Game.Player) || Function.Call<bool>(Hash.IS_PED_AIMING_FROM_COVER, Game.Player.Character))
                    {
                        // Stops only the holster clip. The intimidation clips are left running.
                        Function.Call(Hash.STOP_ENTITY_ANIM, Game.Player.Character, "cop_p1_rf_right_0", "mp_arrest_paired", 3);
                    }
                }

                // The holster logic is skipped while any smoking or intimidation clip plays. In
                // that case prevWeapon is not updated either, so a weapon switch made during those
                // clips is still pending when they end.
                if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "amb@world_human_smoking@male@male_b@idle_a", "idle_a", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "amb@world_human_smoking@male@male_a@enter", "enter", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "amb@world_human_smoking@male@male_a@exit", "exit", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "intro", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "outro", 3))
                {
                    // The same structure repeats for each model. Only the bag test inside changes.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                    {

                        // Requires the player on foot, with no phone, ragdoll, free aim or
                        // cutscene. If any of these fail, the matching else below copies the
                        // current weapon into prevWeapon.
                        if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PLAYER_FREE_AIMING, Game.Player) && Game.Player.Character.IsOnFoot && !Function.Call<bool>(Hash.IS_CUTSCENE_PLAYING))
                        {
                            // PLAYER_ZERO's bag test, the same one used by the weapon-drop
                            // section. Without a bag, nothing in this branch runs.
                            if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10)) == config.GetValue<int>("MICHAELES BAG", "MODEL", 10) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 2 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 5 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 9 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 10 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 11 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 12)
                            {
                                // If the holster or an intimidation clip is already running, the
                                // else branch below waits 100 ms and then resyncs prevWeapon. A
                                // switch made during the clip is therefore absorbed instead of
                                // starting the clip again.
                                if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "intro", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "outro", 3))
                                {
                                    // A weapon change is detected by comparing prevWeapon with the
                                    // current selection.
                                    if (prevWeapon != Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character))
                                    {
                                        // prevWeapon is updated before the clip starts, so each
                                        // switch plays the clip once even though the wait below
                                        // spans frames.
                                        prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);

                                        // The clip is not started during any of the meat hook
                                        // clips, but the wait, the clear and the sound still run.
                                        if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                                        {
                                            // The dictionary is requested in the same step as the
                                            // play call, with no wait for it to load.
                                            Function.Call(Hash.REQUEST_ANIM_DICT, "mp_arrest_paired");
                                            // Plays the holster clip with flag 48 and duration -1.
                                            // The code below cuts it off.
                                            Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 7f, -12d, -1, 48, -1f, 0, 0, 0);
                                        }

                                        // The 400 ms wait suspends the whole handler. After it,
                                        // ClearAnimation ends the clip, so only its first 400 ms
                                        // show.
                                        Script.Wait(400);
                                        // Clears the clip by dictionary and name, which leaves
                                        // other tasks on the ped in place.
                                        Game.Player.Character.Task.ClearAnimation("mp_arrest_paired", "cop_p1_rf_right_0");
                                        // The sound follows the clear, 400 ms after the switch.
                                        BagSoundFX();
                                    }
                                }
                                else
                                {
                                    Script.Wait(100);
                                    prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                                }
                            }
                        }
                        else
                        {
                            // Copies the current weapon into prevWeapon so that a change made
                            // while blocked does not count as a new switch later.
                            prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                        }
                    }


                    // PLAYER_ONE: the same holster logic.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                    {
                        if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PLAYER_FREE_AIMING, Game.Player) && Game.Player.Character.IsOnFoot && !Function.Call<bool>(Hash.IS_CUTSCENE_PLAYING))
                        {
                            // PLAYER_ONE's bag test: configured drawable, component 9 drawable 1
                            // or 6, or component 8 drawable 1.
                            if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10)) == config.GetValue<int>("FRANKLINS BAG", "MODEL", 10) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 6 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) == 1)
                            {
                                if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "intro", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "outro", 3))
                                {
                                    if (prevWeapon != Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character))
                                    {
                                        prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);

                                        if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                                        {
                                            Function.Call(Hash.REQUEST_ANIM_DICT, "mp_arrest_paired");
                                            Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 7f, -12d, -1, 48, -1f, 0, 0, 0);
                                        }

                                        Script.Wait(400);
                                        Game.Player.Character.Task.ClearAnimation("mp_arrest_paired", "cop_p1_rf_right_0");
                                        BagSoundFX();
                                    }
                                }
                                else
                                {
                                    Script.Wait(100);
                                    prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                                }
                            }
                        }
                        else
                        {
                            prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                        }
                    }


                    // PLAYER_TWO: the same holster logic.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                    {
                        if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PLAYER_FREE_AIMING, Game.Player) && Game.Player.Character.IsOnFoot && !Function.Call<bool>(Hash.IS_CUTSCENE_PLAYING))
                        {
                            // PLAYER_TWO's bag test: configured drawable, component 9 drawable 1
                            // or 4, or component 8 drawable 3.
                            if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10)) == config.GetValue<int>("TREVORS BAG", "MODEL", 10) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 4 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) == 3)
                            {
                                if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "intro", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "outro", 3))
                                {
                                    if (prevWeapon != Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character))
                                    {
                                        prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);

                                        if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                                        {
                                            Function.Call(Hash.REQUEST_ANIM_DICT, "mp_arrest_paired");
                                            Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 7f, -12d, -1, 48, -1f, 0, 0, 0);
                                        }

                                        Script.Wait(400);
                                        Game.Player.Character.Task.ClearAnimation("mp_arrest_paired", "cop_p1_rf_right_0");
                                        BagSoundFX();
                                    }
                                }
                                else
                                {
                                    Script.Wait(100);
                                    prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                                }
                            }
                        }
                        else
                        {
                            prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                        }
                    }

                    // mp_m_freemode_01: the same holster logic.
                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                    {
                        if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PLAYER_FREE_AIMING, Game.Player) && Game.Player.Character.IsOnFoot && !Function.Call<bool>(Hash.IS_CUTSCENE_PLAYING))
                        {
                            // Freemode bag test: configured MPS BAG drawable, or component 5
                            // drawable 40, 41, 44 or 45.
                            if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 40 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 41 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 44 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 45)
                            {
                                if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "intro", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "outro", 3))
                                {
                                    if (prevWeapon != Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character))
                                    {
                                        prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);

                                        if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                                        {
                                            Function.Call(Hash.REQUEST_ANIM_DICT, "mp_arrest_paired");
                                            Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 7f, -12d, -1, 48, -1f, 0, 0, 0);
                                        }

                                        Script.Wait(400);
                                        Game.Player.Character.Task.ClearAnimation("mp_arrest_paired", "cop_p1_rf_right_0");
                                        BagSoundFX();
                                    }
                                }
                                else
                                {
                                    Script.Wait(100);
                                    prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                                }
                            }
                        }
                        else
                        {
                            prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                        }
                    }

                    // The mp_f_freemode_01 branch sits inside a check of the saved MP_BAG_STAT
                    // flag, while the other model branches test only the drawables.
                    if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                    {
                        // The inner steps are the same as for mp_m_freemode_01.
                        if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                        {
                            if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) && !Function.Call<bool>(Hash.IS_PLAYER_FREE_AIMING, Game.Player) && Game.Player.Character.IsOnFoot && !Function.Call<bool>(Hash.IS_CUTSCENE_PLAYING))
                            {
                                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 40 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 41 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 44 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 45)
                                {
                                    if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "intro", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "reaction@intimidation@cop@unarmed", "outro", 3))
                                    {
                                        if (prevWeapon != Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character))
                                        {
                                            prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);

                                            if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3) && !Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
                                            {
                                                Function.Call(Hash.REQUEST_ANIM_DICT, "mp_arrest_paired");
                                                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 7f, -12d, -1, 48, -1f, 0, 0, 0);
                                            }

                                            Script.Wait(400);
                                            Game.Player.Character.Task.ClearAnimation("mp_arrest_paired", "cop_p1_rf_right_0");
                                            BagSoundFX();
                                        }
                                    }
                                    else
                                    {
                                        Script.Wait(100);
                                        prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                                    }
                                }
                            }
                            else
                            {
                                // Copies the current weapon into prevWeapon when this model's
                                // state checks fail.
                                prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                            }
                        }
                    }
                }
                else
                {
                    // With the option off, prevWeapon still follows the selection on every call,
                    // so turning the option on later does not fire on an old value.
                    prevWeapon = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                }

            }


            // In-Game commands - helmet system
            if (config.GetValue<bool>("SETTINGS", "HELMET_SYSTEM", true))
            {
                // Needs BACKPACK_MENU1 held without BACKPACK_MENU2, with no phone, ragdoll or free
                // aim, and the player not seated in a vehicle.
                if (Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_MENU1", 157)) == true && Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_MENU2", 73)) == false && Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_PLAYER_FREE_AIMING, Game.Player) == false && Function.Call<bool>(Hash.IS_PED_SITTING_IN_ANY_VEHICLE, Game.Player.Character) == false)
                {
                    // Like the helmet re-apply section, each model branch here is a separate if,
                    // and only the current model can match.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                    {
                        // The helmet command is offered only while one of PLAYER_ZERO's bag
                        // drawables is worn.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10)) == config.GetValue<int>("MICHAELES BAG", "MODEL", 10) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 2 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 5 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 9 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 10 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 11 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 12)
                        {
                            // HINT_TOGGLE affects only the hint text. The helmet key below works
                            // either way.
                            if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                            {
                                int valup = config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172);
                                // Each configured control number is cast to Inputs for display, as
                                // in the "Get bag" hint.
                                string conUp = ((Inputs)valup).ToString();
                                int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                                string conDw = ((Inputs)valdw).ToString();
                                int valdSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                                string conDSel = ((Inputs)valdSel).ToString();
                                // With the configured bag drawable worn, the hint offers Helmet
                                // and Drop bag.
                                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MICHAELES BAG", "COMPONENTID", 10)) == config.GetValue<int>("MICHAELES BAG", "MODEL", 10))
                                {
                                    Hints(("~" + conUp + "~ Helmet~n~~" + conDw + "~ Drop bag"));
                                }
                                else
                                {
                                    // A bag worn through the other components, with no tracked
                                    // prop in the world, adds Get bag to the hint. When a prop
                                    // exists, Get bag is left out.
                                    if (droppedBag == null || !droppedBag.Exists())
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDSel + "~ Get bag~n~~" + conDw + "~Drop bag");
                                    }
                                    else
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDw + "~Drop bag");
                                    }
                                }
                            }

                            // A just-pressed check, so holding the up button toggles the helmet
                            // once.
                            if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false)
                            {
                                // weaponPistol is cleared here, but the one-second block sets it
                                // again from the selected weapon on its next run.
                                weaponPistol = false;
                                // Switches to the hash marked unarmed, with the last argument
                                // true, before the helmet changes.
                                Function.Call(Hash.SET_CURRENT_PED_WEAPON, Game.Player.Character, 2725352035 /*UNARMED*/, true);
                                // The current state comes from helmet0. HelmetPutOn and
                                // HelmetTakeOff get no model argument.
                                if (helmet0 == false)
                                {
                                    HelmetPutOn();
                                }
                                else
                                {
                                    HelmetTakeOff();
                                }
                            }
                        }
                    }
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                    {
                        // PLAYER_ONE: the same helmet command, offered while one of its bag
                        // drawables is worn.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10)) == config.GetValue<int>("FRANKLINS BAG", "MODEL", 10) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 6 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) == 1)
                        {
                            if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                            {
                                int valup = config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172);
                                string conUp = ((Inputs)valup).ToString();
                                int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                                string conDw = ((Inputs)valdw).ToString();
                                int valdSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                                string conDSel = ((Inputs)valdSel).ToString();
                                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("FRANKLINS BAG", "COMPONENTID", 10)) == config.GetValue<int>("FRANKLINS BAG", "MODEL", 10))
                                {
                                    Hints(("~" + conUp + "~ Helmet~n~~" + conDw + "~ Drop bag"));
                                }
                                else
                                {
                                    if (droppedBag == null || !droppedBag.Exists())
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDSel + "~ Get bag~n~~" + conDw + "~Drop bag");
                                    }
                                    else
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDw + "~Drop bag");
                                    }
                                }
                            }

                            if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false)
                            {
                                weaponPistol = false;
                                Function.Call(Hash.SET_CURRENT_PED_WEAPON, Game.Player.Character, 2725352035 /*UNARMED*/, true);
                                // PLAYER_ONE reads helmet1 to choose between putting on and taking
                                // off.
                                if (helmet1 == false)
                                {
                                    HelmetPutOn();
                                }
                                else
                                {
                                    HelmetTakeOff();
                                }
                            }
                        }
                    }

                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                    {
                        // PLAYER_TWO: the same helmet command, using helmet2.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10)) == config.GetValue<int>("TREVORS BAG", "MODEL", 10) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 4 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) == 3)
                        {
                            if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                            {
                                int valup = config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172);
                                string conUp = ((Inputs)valup).ToString();
                                int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                                string conDw = ((Inputs)valdw).ToString();
                                int valdSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                                string conDSel = ((Inputs)valdSel).ToString();
                                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("TREVORS BAG", "COMPONENTID", 10)) == config.GetValue<int>("TREVORS BAG", "MODEL", 10))
                                {
                                    Hints(("~" + conUp + "~ Helmet~n~~" + conDw + "~ Drop bag"));
                                }
                                else
                                {
                                    if (droppedBag == null || !droppedBag.Exists())
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDSel + "~ Get bag~n~~" + conDw + "~Drop bag");
                                    }
                                    else
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDw + "~Drop bag");
                                    }
                                }
                            }

                            if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false)
                            {
                                weaponPistol = false;
                                Function.Call(Hash.SET_CURRENT_PED_WEAPON, Game.Player.Character, 2725352035 /*UNARMED*/, true);
                                if (helmet2 == false)
                                {
                                    HelmetPutOn();
                                }
                                else
                                {
                                    HelmetTakeOff();
                                }
                            }
                        }
                    }


                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                    {
                        // mp_m_freemode_01: the same helmet command.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 40 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 41 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 44 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 45)
                        {
                            if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                            {
                                int valup = config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172);
                                string conUp = ((Inputs)valup).ToString();
                                int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                                string conDw = ((Inputs)valdw).ToString();
                                int valdSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                                string conDSel = ((Inputs)valdSel).ToString();
                                // This worn check reads COMPONENTID and MODEL with defaults 10 and
                                // 10, not the 5 and 39 used in the condition above. The two differ
                                // only when the keys are missing.
                                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 10)) == config.GetValue<int>("MPS BAG", "MODEL", 10))
                                {
                                    Hints(("~" + conUp + "~ Helmet~n~~" + conDw + "~ Drop bag"));
                                }
                                else
                                {
                                    if (droppedBag == null || !droppedBag.Exists())
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDSel + "~ Get bag~n~~" + conDw + "~Drop bag");
                                    }
                                    else
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDw + "~Drop bag");
                                    }
                                }
                            }

                            if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false)
                            {
                                weaponPistol = false;
                                Function.Call(Hash.SET_CURRENT_PED_WEAPON, Game.Player.Character, 2725352035 /*UNARMED*/, true);
                                // The freemode branches both read helmet3.
                                if (helmet3 == false)
                                {
                                    HelmetPutOn();
                                }
                                else
                                {
                                    HelmetTakeOff();
                                }
                            }
                        }
                    }

                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                    {
                        // mp_f_freemode_01: the same helmet command, sharing helmet3 with
                        // mp_m_freemode_01.
                        if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 5)) == config.GetValue<int>("MPS BAG", "MODEL", 39) || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 40 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 41 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 44 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 45)
                        {
                            if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                            {
                                int valup = config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172);
                                string conUp = ((Inputs)valup).ToString();
                                int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                                string conDw = ((Inputs)valdw).ToString();
                                int valdSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                                string conDSel = ((Inputs)valdSel).ToString();
                                if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, config.GetValue<int>("MPS BAG", "COMPONENTID", 10)) == config.GetValue<int>("MPS BAG", "MODEL", 10))
                                {
                                    Hints(("~" + conUp + "~ Helmet~n~~" + conDw + "~ Drop bag"));
                                }
                                else
                                {
                                    if (droppedBag == null || !droppedBag.Exists())
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDSel + "~ Get bag~n~~" + conDw + "~Drop bag");
                                    }
                                    else
                                    {
                                        Hints("~" + conUp + "~ Helmet ~n~~" + conDw + "~Drop bag");
                                    }
                                }
                            }

                            if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false)
                            {
                                weaponPistol = false;
                                Function.Call(Hash.SET_CURRENT_PED_WEAPON, Game.Player.Character, 2725352035 /*UNARMED*/, true);
                                // helmet3 is shared, so a toggle made on one freemode model
                                // carries over to the other.
                                if (helmet3 == false)
                                {
                                    HelmetPutOn();
                                }
                                else
                                {
                                    HelmetTakeOff();
                                }
                            }
                        }
                    }
                }

            }

            // Strap on
            if (Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_MENU2", 73)) == true && Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_MENU1", 157)) == false && Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_PED_DOING_DRIVEBY, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_PLAYER_FREE_AIMING, Game.Player) == false && !Game.Player.Character.IsSittingInVehicle())
            {
                // Runs on every call while BACKPACK_MENU2 is held without BACKPACK_MENU1, on foot
                // and not aiming or in a drive-by. Here PLAYER_ZERO's hints are chosen.
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                {
                    if (!Game.Player.Character.IsSittingInVehicle())
                    {
                        // HINT_TOGGLE only controls the text. The drop and strap keys below are
                        // handled either way.
                        if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                        {
                            int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                            string conDw = ((Inputs)valdw).ToString();
                            int valSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                            string conSel = ((Inputs)valSel).ToString();

                            // Strap is offered only when the saved STAT flag is true. The
                            // drop-weapon hint is shown in both cases.
                            if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
                            {
                                Hints("~" + conSel + "~Strap ~" + conDw + "~ Drop weapon");
                            }
                            else
                            {
                                Hints("~" + conDw + "~ Drop weapon");
                            }
                        }
                    }
                }

                // PLAYER_ONE: the hints depend on FRANKLINS_BAG_STAT.
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                {
                    if (!Game.Player.Character.IsSittingInVehicle())
                    {
                        if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                        {
                            int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                            string conDw = ((Inputs)valdw).ToString();
                            int valSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                            string conSel = ((Inputs)valSel).ToString();

                            if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
                            {
                                Hints("~" + conSel + "~Strap ~" + conDw + "~ Drop weapon");
                            }
                            else
                            {
                                Hints("~" + conDw + "~ Drop weapon");
                            }
                        }
                    }
                }

                // PLAYER_TWO: the hints depend on TREVORS_BAG_STAT.
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                {
                    if (!Game.Player.Character.IsSittingInVehicle())
                    {
                        if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                        {
                            int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                            string conDw = ((Inputs)valdw).ToString();
                            int valSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                            string conSel = ((Inputs)valSel).ToString();

                            if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
                            {
                                Hints("~" + conSel + "~Strap ~" + conDw + "~ Drop weapon");
                            }
                            else
                            {
                                Hints("~" + conDw + "~ Drop weapon");
                            }
                        }
                    }
                }

                // mp_m_freemode_01: the hints depend on MP_BAG_STAT.
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                {
                    if (!Game.Player.Character.IsSittingInVehicle())
                    {
                        if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                        {
                            int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                            string conDw = ((Inputs)valdw).ToString();
                            int valSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                            string conSel = ((Inputs)valSel).ToString();

                            if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                            {
                                Hints("~" + conSel + "~Strap ~" + conDw + "~ Drop weapon");
                            }
                            else
                            {
                                Hints("~" + conDw + "~ Drop weapon");
                            }
                        }
                    }
                }

                // mp_f_freemode_01: the hints also depend on MP_BAG_STAT.
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                {
                    if (!Game.Player.Character.IsSittingInVehicle())
                    {
                        if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                        {
                            int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                            string conDw = ((Inputs)valdw).ToString();
                            int valSel = config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176);
                            string conSel = ((Inputs)valSel).ToString();

                            if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                            {
                                Hints("~" + conSel + "~Strap ~" + conDw + "~ Drop weapon");
                            }
                            else
                            {
                                Hints("~" + conDw + "~ Drop weapon");
                            }
                        }
                    }
                }

                //Button to drop the current weapon
                if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173)) == true)
                {
                    // This part makes no model check, so it applies to any player model while
                    // BACKPACK_MENU2 is held.
                    uint gun = Function.Call<uint>(Hash.GET_SELECTED_PED_WEAPON, Game.Player.Character);
                    // The hash marked unarmed is skipped, so pressing the down button with empty
                    // hands does nothing.
                    if (gun != 2725352035 /*UNARMED*/)
                    {
                        // Drops the weapon 0.8 units along world +Y with its ammo, farther out
                        // than the 0.5 used by the automatic drop.
                        Function.Call(Hash.SET_PED_DROPS_INVENTORY_WEAPON, Game.Player.Character, gun, Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.8, Game.Player.Character.Position.Z, Function.Call<int>(Hash.GET_AMMO_IN_PED_WEAPON, Game.Player.Character, gun));
                    }
                }


                // StrapHandle runs on the select button only while the model's saved flag is true.
                // That flag comes from the one-second block, so it can lag the outfit by up to a
                // second.
                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                {
                    // PLAYER_ZERO reads MICHAELES_BAG_STAT.
                    if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
                    {
                        // A just-pressed check, so StrapHandle runs once per press.
                        if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176)) == true)
                        {
                            StrapHandle();
                        }
                    }
                }

                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                {
                    if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
                    {
                        if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176)) == true)
                        {
                            StrapHandle();
                        }
                    }
                }

                if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                {
                    if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
                    {
                        if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176)) == true)
                        {
                            StrapHandle();
                        }
                    }
                }

                // mp_m_freemode_01: gated on MP_BAG_STAT.
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                {
                    if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                    {
                        if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176)) == true)
                        {
                            StrapHandle();
                        }
                    }
                }

                // mp_f_freemode_01: gated on the same MP_BAG_STAT.
                if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                {
                    if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                    {
                        if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176)) == true)
                        {
                            StrapHandle();
                        }
                    }
                }



            }


            // Pull out
            if (Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_MENU1", 157)) == true && Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_MENU2", 73)) == false && Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)) == false && Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)) == false && Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character) == false && Game.Player.Character.IsInVehicle())
            {
                // Runs while BACKPACK_MENU1 is held without BACKPACK_MENU2, inside a vehicle that
                // is not a quad bike or bicycle, and not on any bike.
                if (config.GetValue<bool>("Settings", "HINT_TOGGLE", true))
                {
                    int valup = config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172);
                    string conUp = ((Inputs)valup).ToString();
                    int valdw = config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173);
                    string conDw = ((Inputs)valdw).ToString();

                    // The same hint is shown for every model, and whether or not a bag is worn.
                    Hints("~" + conUp + "~Put Bag On ~" + conDw + "~take Bag off");
                }

                // Down stows the bag: the plate text is saved per model, the vehicle is kept in a
                // field, the STAT flag is set false and saved, UnsetBag runs, and a blip is added.
                if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false)
                {
                    // Each branch needs both its own STAT flag and its own model. A flag left true
                    // for another model does nothing here.
                    if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
                    {
                        if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                        {
                            // The plate text is written to the config, so the vehicle can be
                            // matched again by the one-second block when markedVehicle0 is null.
                            config.SetValue<string>("SETTINGS", "SAVED_VEH_MICHAELES", Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle));
                            // Also kept as a live reference. The "Put in" path requires it to be
                            // non-null.
                            markedVehicle0 = Game.Player.Character.CurrentVehicle;
                            // The flag is cleared before saving. Until the next one-second run
                            // rewrites it from the outfit, this prevents a second stow on a later
                            // call.
                            config.SetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false);
                            config.Save();
                            // UnsetBag runs after the config is saved.
                            UnsetBag();


                            // With BLIPS_SHOW false the bag is still stowed, but the vehicle gets
                            // no blip.
                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                // SET_VEHICLE_IS_WANTED is applied to the current vehicle, which
                                // is the same one as markedVehicle0 at this point.
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, Game.Player.Character.CurrentVehicle, true);
                                // Any existing blip is replaced, as in the one-second block, and
                                // the wait suspends the handler for 100 ms.
                                if (markedVehicle0.CurrentBlip.Exists())
                                {
                                    markedVehicle0.CurrentBlip.Remove();
                                    Script.Wait(100);
                                    b0 = markedVehicle0.AddBlip();
                                    b0.Color = BlipColor.Blue;
                                    b0.Name = "Michael's Bag";
                                }
                                else
                                {
                                    b0 = markedVehicle0.AddBlip();
                                    b0.Color = BlipColor.Blue;
                                    b0.Name = "Michael's Bag";
                                }
                            }
                        }
                    }

                    // PLAYER_ONE: same stow, using SAVED_VEH_FRANKLINS and markedVehicle1.
                    if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
                    {
                        if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                        {
                            // In this branch the flag is set before the vehicle field. Both happen
                            // before Save, so the order does not change the saved file.
                            config.SetValue<string>("SETTINGS", "SAVED_VEH_FRANKLINS", Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle));
                            config.SetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false);
                            markedVehicle1 = Game.Player.Character.CurrentVehicle;
                            config.Save();
                            UnsetBag();

                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, Game.Player.Character.CurrentVehicle, true);
                                if (markedVehicle1.CurrentBlip.Exists())
                                {
                                    markedVehicle1.CurrentBlip.Remove();
                                    Script.Wait(100);
                                    b1 = markedVehicle1.AddBlip();
                                    b1.Color = BlipColor.Green;
                                    b1.Name = "Franklin's Bag";
                                }
                                else
                                {
                                    b1 = markedVehicle1.AddBlip();
                                    b1.Color = BlipColor.Green;
                                    b1.Name = "Franklin's Bag";

                                }
                            }
                        }
                    }

                    // PLAYER_TWO: same stow, using SAVED_VEH_TREVORS and markedVehicle2.
                    if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
                    {
                        if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                        {
                            config.SetValue<string>("SETTINGS", "SAVED_VEH_TREVORS", Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle));
                            config.SetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false);
                            markedVehicle2 = Game.Player.Character.CurrentVehicle;
                            config.Save();
                            UnsetBag();

                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, Game.Player.Character.CurrentVehicle, true);

                                if (markedVehicle2.CurrentBlip.Exists())
                                {
                                    markedVehicle2.CurrentBlip.Remove();
                                    Script.Wait(100);
                                    b2 = markedVehicle2.AddBlip();
                                    b2.Color = BlipColor.Red;
                                    b2.Name = "Trevor's Bag";
                                }
                                else
                                {
                                    b2 = markedVehicle2.AddBlip();
                                    b2.Color = BlipColor.Red;
                                    b2.Name = "Trevor's Bag";
                                }
                            }
                        }
                    }

                    // The two freemode branches test MP_BAG_STAT separately.
                    if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                    {
                        if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                        {
                            // mp_m_freemode_01 saves to SAVED_VEH_MPS and markedVehicle3.
                            config.SetValue<string>("SETTINGS", "SAVED_VEH_MPS", Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle));
                            config.SetValue<bool>("SETTINGS", "MP_BAG_STAT", false);
                            markedVehicle3 = Game.Player.Character.CurrentVehicle;
                            config.Save();
                            UnsetBag();

                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, Game.Player.Character.CurrentVehicle, true);

                                if (markedVehicle3.CurrentBlip.Exists())
                                {
                                    markedVehicle3.CurrentBlip.Remove();
                                    Script.Wait(100);
                                    b3 = markedVehicle3.AddBlip();
                                    b3.Color = BlipColor.White;
                                    b3.Name = "MP's Bag";
                                }
                                else
                                {
                                    b3 = markedVehicle3.AddBlip();
                                    b3.Color = BlipColor.White;
                                    b3.Name = "MP's Bag";
                                }
                            }
                        }
                    }

                    // After the branch above clears the flag, this check reads false. Only one
                    // freemode model can be active, so at most one of the two stows runs.
                    if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                    {
                        if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                        {
                            // mp_f_freemode_01 writes the same SAVED_VEH_MPS key, which overwrites
                            // any plate stored by the other freemode model.
                            config.SetValue<string>("SETTINGS", "SAVED_VEH_MPS", Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle));
                            config.SetValue<bool>("SETTINGS", "MP_BAG_STAT", false);
                            markedVehicle3 = Game.Player.Character.CurrentVehicle;
                            config.Save();
                            UnsetBag();
                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true))
                            {
                                Function.Call(Hash.SET_VEHICLE_IS_WANTED, Game.Player.Character.CurrentVehicle, true);

                                if (markedVehicle3.CurrentBlip.Exists())
                                {
                                    markedVehicle3.CurrentBlip.Remove();
                                    Script.Wait(100);
                                    b3 = markedVehicle3.AddBlip();
                                    b3.Color = BlipColor.White;
                                    b3.Name = "MP's Bag";
                                }
                                else
                                {
                                    b3 = markedVehicle3.AddBlip();
                                    b3.Color = BlipColor.White;
                                    b3.Name = "MP's Bag";
                                }
                            }
                        }
                    }
                }

                // Put in
                if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_UP_BUTTON", 172)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false)
                {
                    // All four saved plates are read before the 10 ms wait and compared after it.
                    string savedPlateM = config.GetValue<string>("SETTINGS", "SAVED_VEH_MICHAELES", "");
                    string savedPlateF = config.GetValue<string>("SETTINGS", "SAVED_VEH_FRANKLINS", "");
                    string savedPlateT = config.GetValue<string>("SETTINGS", "SAVED_VEH_TREVORS", "");
                    string savedPlateMP = config.GetValue<string>("SETTINGS", "SAVED_VEH_MPS", "");

                    // The wait suspends the handler for 10 ms before the retrieval checks.
                    Script.Wait(10);

                    // Retrieval needs the bag not worn, a matching model, the current plate equal
                    // to the saved one, and markedVehicle0 set. After a reload, markedVehicle0
                    // stays null until the one-second block marks the matching vehicle.
                    if (!config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
                    {
                        // Plates are compared as strings, so the text returned for the current
                        // vehicle must equal the saved text exactly.
                        if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO") && Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle) == savedPlateM && markedVehicle0 != null)
                        {
                            // Removes the vehicle's blip only when BLIPS_SHOW is on. With it off,
                            // no blip was added at stow time either.
                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true) && markedVehicle0 != null)
                            {
                                if (markedVehicle0.CurrentBlip.Exists())
                                {
                                    markedVehicle0.CurrentBlip.Remove();
                                }
                            }
                            // SetBag runs before the vehicle link is cleared.
                            SetBag();
                            // Clearing the field lets the vehicle be marked again the next time
                            // the bag is stowed.
                            markedVehicle0 = null;
                        }
                    }

                    // PLAYER_ONE: same retrieval, using savedPlateF and markedVehicle1.
                    if (!config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
                    {
                        if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE") && Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle) == savedPlateF && markedVehicle1 != null)
                        {
                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true) && markedVehicle1 != null)
                            {
                                if (markedVehicle1.CurrentBlip.Exists())
                                {
                                    // Removes the blip from the vehicle the player sits in, which
                                    // is the one whose plate matched.
                                    Game.Player.Character.CurrentVehicle.CurrentBlip.Remove();
                                }
                            }
                            SetBag();
                            // Unlinks the vehicle after SetBag.
                            markedVehicle1 = null;
                        }
                    }


                    // PLAYER_TWO: same retrieval, using savedPlateT and markedVehicle2.
                    if (!config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
                    {
                        if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO") && Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle) == savedPlateT && markedVehicle2 != null)
                        {
                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true) && markedVehicle2 != null)
                            {
                                if (markedVehicle2.CurrentBlip.Exists())
                                {
                                    Game.Player.Character.CurrentVehicle.CurrentBlip.Remove();
                                }
                            }
                            SetBag();
                            markedVehicle2 = null;
                        }
                    }

                    // mp_m_freemode_01: retrieval against savedPlateMP and the shared
                    // markedVehicle3.
                    if (!config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                    {
                        if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01") && Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle) == savedPlateMP && markedVehicle3 != null)
                        {
                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true) && markedVehicle3 != null)
                            {
                                if (markedVehicle3.CurrentBlip.Exists())
                                {
                                    Game.Player.Character.CurrentVehicle.CurrentBlip.Remove();
                                }
                            }
                            SetBag();
                            markedVehicle3 = null;
                        }
                    }

                    // mp_f_freemode_01 uses the same savedPlateMP and markedVehicle3, so either
                    // freemode model can take back a bag the other stowed.
                    if (!config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                    {
                        // Checked after the mp_m_freemode_01 branch. Only one freemode model can
                        // match, so SetBag runs at most once per press.
                        if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01") && Function.Call<string>(Hash.GET_VEHICLE_NUMBER_PLATE_TEXT, Game.Player.Character.CurrentVehicle) == savedPlateMP && markedVehicle3 != null)
                        {
                            if (config.GetValue<bool>("SETTINGS", "BLIPS_SHOW", true) && markedVehicle3 != null)
                            {
                                if (markedVehicle3.CurrentBlip.Exists())
                                {
                                    Game.Player.Character.CurrentVehicle.CurrentBlip.Remove();
                                }
                            }
                            SetBag();
                            markedVehicle3 = null;
                        }
                    }
                }

            }


            // drop backpack
            if (Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_MENU1", 157)) == true && Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_MENU2", 73)) == false && Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) == false && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false && !Game.Player.Character.IsInVehicle())
            {
                if (!Game.Player.Character.IsInVehicle())
                {
                    // Get a bag: place one next to the player
                    if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_SELECT_BUTTON", 176)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false)
                    {
                        // Get bag creates a new prop only when the model's STAT flag is false and
                        // no prop is tracked, so at most one prop is tracked at a time.
                        if (!config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
                        {
                            // The model check sits inside the flag check, the reverse of the
                            // nesting in the stow path.
                            if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                            {
                                // droppedBag must be null. A stale reference is cleared only by
                                // the one-second block, so creating a bag can lag by up to a
                                // second after the old prop disappears.
                                if (droppedBag == null)
                                {
                                    // The spawn point is 0.05 units along world +X from the
                                    // player.
                                    Vector3 dropPosBM = new Vector3(Game.Player.Character.Position.X + 0.05f, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z);

                                    // This repeats the check made by the outer block.
                                    if (!Game.Player.Character.IsSittingInVehicle())
                                    {
                                        // The prop is created as dynamic and placed on the ground.
                                        droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosBM, true, true); //MM Bag
                                        // GET_PED_BONE_INDEX turns the bone id into the index the
                                        // attach call needs.
                                        int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                        // Attaches the prop at offset (-0.09, 0.07, -0.21) and
                                        // rotation (110, -190, 13) relative to that bone, which
                                        // moves it to the bone.
                                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                        // Detaching right after leaves the prop free at the pose
                                        // it took while attached.
                                        Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                    }
                                }
                            }
                        }

                        // PLAYER_ONE: the same spawn and attach sequence.
                        if (!config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
                        {
                            if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                            {
                                if (droppedBag == null)
                                {
                                    Vector3 dropPosBF = new Vector3(Game.Player.Character.Position.X + 0.05f, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z);

                                    if (!Game.Player.Character.IsSittingInVehicle())
                                    {
                                        droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosBF, true, true);
                                        int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                        Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                    }
                                }
                            }
                        }

                        if (!config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
                        {
                            if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                            {
                                if (droppedBag == null)
                                {
                                    Vector3 dropPosBT = new Vector3(Game.Player.Character.Position.X + 0.05f, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z);

                                    if (!Game.Player.Character.IsSittingInVehicle())
                                    {
                                        droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosBT, true, true);
                                        int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                        Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                    }
                                }
                            }
                        }

                        // mp_m_freemode_01: gated on the shared MP_BAG_STAT.
                        if (!config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                        {
                            if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                            {
                                if (droppedBag == null)
                                {
                                    Vector3 dropPosMP = new Vector3(Game.Player.Character.Position.X + 0.05f, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z);

                                    if (!Game.Player.Character.IsSittingInVehicle())
                                    {
                                        droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosMP, true, true);
                                        int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                        Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                    }
                                }
                            }
                        }

                        // mp_f_freemode_01: gated on the same flag and limited by the same single
                        // droppedBag field.
                        if (!config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                        {
                            if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                            {
                                if (droppedBag == null)
                                {
                                    Vector3 dropPosMP = new Vector3(Game.Player.Character.Position.X + 0.05f, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z);

                                    if (!Game.Player.Character.IsSittingInVehicle())
                                    {
                                        droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosMP, true, true);
                                        int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                        Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                    }
                                }
                            }
                        }
                    }
                }

                // Toggle bag drop, remove the bag
                if (Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, config.GetValue<int>("CONTROLS", "BACKPACK_DOWN_BUTTON", 173)) == true && Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) == false)
                {
                    // Down for PLAYER_ZERO. With the flag true, a prop is placed and the worn bag
                    // removed. Otherwise, a bag worn on component 9 is recorded and removed.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
                    {
                        // The flag decides the path, so the configured drawable has to have been
                        // seen by the one-second block first.
                        if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
                        {
                            // The drop point is 0.1 units along world +Y.
                            Vector3 dropPosM = new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.1f, Game.Player.Character.Position.Z);
                            // The model hash is used for the 13-unit search below.
                            int bagPropHash = GetHashKey("ng_proc_binbag_01a");
                            // If a prop of this model already exists within 13 units, the else
                            // branch picks the nearest one and nothing new is made. UnsetBag is
                            // not called in that case.
                            if (!Function.Call<bool>(Hash.DOES_OBJECT_OF_TYPE_EXIST_AT_COORDS, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, 0))
                            {
                                // A tracked prop more than 13 units away, or none at all, leads to
                                // a new prop. A closer tracked prop is moved instead.
                                if (droppedBag == null || droppedBag.Position.DistanceTo(Game.Player.Character.Position) > 13f)
                                {
                                    // droppedBag is replaced by the new prop. A far prop it
                                    // pointed to stays in the world, untracked.
                                    droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosM, true, true);
                                    // Collision between the prop and the player is turned off
                                    // before the prop is attached at the player's bone.
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    // The same bone and offsets as the "Get bag" spawn.
                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    // UnsetBag runs while the prop is attached, before it is
                                    // released.
                                    UnsetBag();
                                    // Released after UnsetBag, the prop stays at the bone pose.
                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                                else
                                {
                                    // Reuses the tracked prop by moving it onto the player and
                                    // running the same attach and detach. UnsetBag is not called
                                    // on this path.
                                    droppedBag.Position = Game.Player.Character.Position;
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    // Leaves the moved prop free at the bone pose.
                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                            }
                            else
                            {
                                // The nearest prop of this model within 13 units becomes
                                // droppedBag. It may be a prop this script did not create.
                                droppedBag = Function.Call<Prop>(Hash.GET_CLOSEST_OBJECT_OF_TYPE, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, false, 0, 0);
                            }
                        }
                        else
                        {

                            // Without the flag, the branch runs only if component 9 holds drawable
                            // 1, 2, 5, 9, 10, 11 or 12.
                            if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 2 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 5 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 9 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 10 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 11 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 12)
                            {
                                // The drawable is read from component 8.
                                UserTaskBagModel = Function.Call<uint>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8);
                                // The texture is read from component 9.
                                UserTaskBagTexture = Function.Call<uint>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, 9);
                                // UnsetBag runs after both values are saved.
                                UnsetBag();
                            }
                        }
                    }

                    // PLAYER_ONE: the same drop logic, using FRANKLINS_BAG_STAT.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
                    {
                        if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
                        {
                            Vector3 dropPosF = new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.1f, Game.Player.Character.Position.Z);
                            int bagPropHash = GetHashKey("ng_proc_binbag_01a");
                            if (!Function.Call<bool>(Hash.DOES_OBJECT_OF_TYPE_EXIST_AT_COORDS, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, 0))
                            {
                                if (droppedBag == null || droppedBag.Position.DistanceTo(Game.Player.Character.Position) > 13f)
                                {
                                    droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosF, true, true);
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    UnsetBag();
                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                                else
                                {
                                    droppedBag.Position = Game.Player.Character.Position;
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                            }
                            else
                            {
                                droppedBag = Function.Call<Prop>(Hash.GET_CLOSEST_OBJECT_OF_TYPE, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, false, 0, 0);
                            }
                        }
                        else
                        {
                            // PLAYER_ONE's other bag components are component 9 drawable 1 or 6,
                            // or component 8 drawable 1.
                            if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 6 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) == 1)
                            {
                                UserTaskBagModel = Function.Call<uint>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8);
                                UserTaskBagTexture = Function.Call<uint>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, 9);
                                UnsetBag();
                            }
                        }
                    }

                    // PLAYER_TWO: the same drop logic, using TREVORS_BAG_STAT.
                    if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
                    {
                        if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
                        {
                            Vector3 dropPosT = new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.1f, Game.Player.Character.Position.Z);
                            int bagPropHash = GetHashKey("ng_proc_binbag_01a");
                            if (!Function.Call<bool>(Hash.DOES_OBJECT_OF_TYPE_EXIST_AT_COORDS, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, 0))
                            {
                                if (droppedBag == null || droppedBag.Position.DistanceTo(Game.Player.Character.Position) > 13f)
                                {
                                    droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosT, true, true);
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    UnsetBag();
                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                                else
                                {
                                    droppedBag.Position = Game.Player.Character.Position;
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                            }
                            else
                            {
                                droppedBag = Function.Call<Prop>(Hash.GET_CLOSEST_OBJECT_OF_TYPE, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, false, 0, 0);
                            }
                        }
                        else
                        {
                            // PLAYER_TWO's other bag components are component 9 drawable 1 or 4,
                            // or component 8 drawable 3.
                            if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 1 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 9) == 4 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8) == 3)
                            {
                                UserTaskBagModel = Function.Call<uint>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8);
                                UserTaskBagTexture = Function.Call<uint>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, 9);
                                UnsetBag();
                            }
                        }
                    }

                    // mp_m_freemode_01: the same drop logic, using MP_BAG_STAT.
                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
                    {
                        if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                        {
                            Vector3 dropPosMP = new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.1f, Game.Player.Character.Position.Z);
                            int bagPropHash = GetHashKey("ng_proc_binbag_01a");
                            if (!Function.Call<bool>(Hash.DOES_OBJECT_OF_TYPE_EXIST_AT_COORDS, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, 0))
                            {
                                if (droppedBag == null || droppedBag.Position.DistanceTo(Game.Player.Character.Position) > 13f)
                                {
                                    droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosMP, true, true);
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    UnsetBag();
                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                                else
                                {
                                    droppedBag.Position = Game.Player.Character.Position;
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                            }
                            else
                            {
                                droppedBag = Function.Call<Prop>(Hash.GET_CLOSEST_OBJECT_OF_TYPE, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, false, 0, 0);
                            }
                        }
                        else
                        {
                            // Freemode bags outside the flag path are component 5 drawable 40, 41,
                            // 44 or 45. Components 8 and 9 are still what get recorded.
                            if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 40 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 41 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 44 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 45)
                            {
                                UserTaskBagModel = Function.Call<uint>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8);
                                UserTaskBagTexture = Function.Call<uint>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, 9);
                                UnsetBag();
                            }
                        }
                    }

                    // mp_f_freemode_01: the same drop logic, sharing MP_BAG_STAT.
                    if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
                    {
                        if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
                        {
                            Vector3 dropPosMP = new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y + 0.1f, Game.Player.Character.Position.Z);
                            int bagPropHash = GetHashKey("ng_proc_binbag_01a");
                            if (!Function.Call<bool>(Hash.DOES_OBJECT_OF_TYPE_EXIST_AT_COORDS, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, 0))
                            {
                                if (droppedBag == null || droppedBag.Position.DistanceTo(Game.Player.Character.Position) > 13f)
                                {
                                    droppedBag = World.CreateProp("ng_proc_binbag_01a", dropPosMP, true, true);
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    UnsetBag();
                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                                else
                                {
                                    droppedBag.Position = Game.Player.Character.Position;
                                    Function.Call(Hash.SET_ENTITY_NO_COLLISION_ENTITY, droppedBag, Game.Player.Character, true);
                                    int bone1 = Function.Call<int>(Hash.GET_PED_BONE_INDEX, Game.Player.Character, 24818);

                                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, droppedBag, Game.Player.Character, bone1, -0.09f, 0.07f, -0.21f, 110f, -190f, 13f, true, true, false, true, 2, true);

                                    Function.Call(Hash.DETACH_ENTITY, droppedBag, true, true);
                                }
                            }
                            else
                            {
                                droppedBag = Function.Call<Prop>(Hash.GET_CLOSEST_OBJECT_OF_TYPE, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, 13.0f, bagPropHash, false, 0, 0);
                            }
                        }
                        else
                        {
                            // Same component 5 list as mp_m_freemode_01.
                            if (Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 40 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 41 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 44 || Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 5) == 45)
                            {
                                UserTaskBagModel = Function.Call<uint>(Hash.GET_PED_DRAWABLE_VARIATION, Game.Player.Character, 8);
                                UserTaskBagTexture = Function.Call<uint>(Hash.GET_PED_TEXTURE_VARIATION, Game.Player.Character, 9);
                                // UnsetBag runs after the two values are recorded, as in the other
                                // models.
                                UnsetBag();
                            }
                        }
                    }
                }

            }

        }
    }
}
