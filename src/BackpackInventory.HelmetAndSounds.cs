/*
 * Puts a helmet on or takes it off the player's character with native animation calls, and plays
 * short wave clips through NAudio. HelmetPutOn takes one of two paths: an on-foot path with a
 * brief arm-reach animation, a helmet animation and GIVE_PED_HELMET, and a bike path that only
 * plays a bike put-on animation. HelmetTakeOff acts only in the on-foot case. Both methods set or
 * clear the per-character flags helmet0 to helmet3, but only when the matching bag setting is on
 * and the model matches. BagSoundFX starts two clips and SoundFX four, 100 ms apart, all reusing
 * the shared fields WavereaderDown, wavechanDown, DSODown and volumeDown, and every method here
 * calls Wait, so the script is held for its whole run.
 */
using GTA;
using GTA.Math;
using System.IO;
using GTA.Native;
using Control = GTA.Control;
using NAudio.Wave;

namespace BackpackInventory
{
    public partial class BackpackInventory : Script
    {

        /// <summary>
        /// The first branch needs no phone task, no ragdoll, and neither a bike, quad bike nor
        /// bicycle. The second branch covers the bike cases, still without phone or ragdoll. With a
        /// phone task or ragdoll running, only the final Wait(100) happens.
        /// </summary>
        private void HelmetPutOn()
        {
            if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && 
                !Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) &&
                !Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)) &&
                !Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)) &&
				!Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character))
            {
					// The sound runs before any animation and holds this method about 100 ms
					// between its two clips.
					BagSoundFX();
					Function.Call(Hash.REQUEST_ANIM_DICT, "mp_arrest_paired");
					// Polls every 10 ms until the dictionary is loaded; there is no timeout, so a
					// dictionary that never loads keeps this loop going.
					while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "mp_arrest_paired"))
					{
						Wait(10);
					}	
						
					// The reach animation starts only if it isn't already playing and none of the
					// meat hook animations is, so those animations are not replaced.
					if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
							{
								Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 7.0f, -12.0f, -1, 48, 0, false, false, false);
							}
					
					// Lets the reach animation run for 400 ms before it is cut off below.
					Wait(400);
					
					// Stops the reach animation only if it is actually playing and no meat hook
					// animation is active, matching the guard used to start it.
					if (Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
							{
								Function.Call(Hash.STOP_ENTITY_ANIM, Game.Player.Character, "cop_p1_rf_right_0", "mp_arrest_paired", 3);
							}

                    Function.Call(Hash.REQUEST_ANIM_DICT, "veh@common@fp_helmet@");
                    while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "veh@common@fp_helmet@"))
                    {
                        Wait(10);
                    }
                    // The helmet is given right after this animation starts; the animation is then
                    // allowed 1300 ms before being stopped.
                    Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "veh@common@fp_helmet@", "put_on_helmet", 24.0f, -12.0f, -1, 48, 0, false, false, false);
					
					Function.Call(Hash.GIVE_PED_HELMET, Game.Player.Character, true, 4096, 0);
	
					// Each flag is set only when its bag setting, read fresh from config with a
					// default of false, is on and the current model matches. A character whose
					// setting is off keeps its flag unchanged.
					if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
					{
						if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
						{
						helmet0 = true;
						}
					}
				
					if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
					{
						if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
						{
							helmet1 = true;
						}
					}
					
					if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
					{
						if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
						{
							helmet2 = true;
						}
					}
					
					if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
					{
						if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
						{
							helmet3 = true;
						}
					}

					// The female multiplayer model shares helmet3 with the male one, behind the
					// same MP_BAG_STAT setting, so either model marks the same flag.
					if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
					{
						if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
						{
							helmet3 = true;
						}
					}
					
                    // 1300 ms gives the put_on_helmet animation time to play before it is stopped
                    // and the notification shows.
                    Wait(1300);
                    Function.Call(Hash.STOP_ENTITY_ANIM, Game.Player.Character, "put_on_helmet", "veh@common@fp_helmet@", 3);
                    UI.Notify("Helmet is on");
            }
            else if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && 
                    !Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character))
                    {
                        // On a bike, quad bike or bicycle only the bike put-on animation plays and
                        // the flags are set. This branch has no GIVE_PED_HELMET call and does not
                        // stop the animation, and the sound comes after the flags rather than
                        // before.
                        if (Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character) || 
							Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)) || 
							Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)))
                            {
                                Function.Call(Hash.REQUEST_ANIM_DICT, "veh@bike@police@front@base");
                                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "veh@bike@police@front@base"))
                                {
                                    Wait(10);
                                }
                                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "veh@bike@police@front@base", "put_on_helmet", 24.0f, -12.0f, -1, 48, 0, false, false, false);
                                
								if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
								{
									if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
									{
									helmet0 = true;
									}
								}
							
								if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
								{
									if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
									{
										helmet1 = true;
									}
								}
								
								if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
								{
									if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
									{
										helmet2 = true;
									}
								}
								
								if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
								{
									if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
									{
										helmet3 = true;
									}
								}

								if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
								{
									if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
									{
										helmet3 = true;
									}
								}
								
								BagSoundFX();
                                UI.Notify("Helmet is on");
							}
                    }
            // Runs on every call, including when neither branch applied.
            Wait(100);
        }

        /// <summary>
        /// Works only in the on-foot case with no phone task or ragdoll; otherwise the method
        /// returns at once without any Wait. The order is: clear the flags, play the take-off
        /// animation, remove the helmet, wait 700 ms, play the sound, then briefly play the reach
        /// animation.
        /// </summary>
        private void HelmetTakeOff()
        {
            if (!Function.Call<bool>(Hash.IS_PED_RUNNING_MOBILE_PHONE_TASK, Game.Player.Character) && 
                !Function.Call<bool>(Hash.IS_PED_RUNNING_RAGDOLL_TASK, Game.Player.Character) &&
                !Function.Call<bool>(Hash.IS_THIS_MODEL_A_QUADBIKE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)) &&
                !Function.Call<bool>(Hash.IS_THIS_MODEL_A_BICYCLE, Function.Call<int>(Hash.GET_ENTITY_MODEL, Game.Player.Character.CurrentVehicle)) &&
				!Function.Call<bool>(Hash.IS_PED_ON_ANY_BIKE, Game.Player.Character))
            {
                Function.Call(Hash.REQUEST_ANIM_DICT, "veh@common@fp_helmet@");
                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "veh@common@fp_helmet@"))
                {
                    Wait(10);
                }
						// Flags are cleared before any animation plays, using the same
						// setting-and-model rule as when they are set, so a character whose bag
						// setting is off keeps its flag.
						if (config.GetValue<bool>("SETTINGS", "MICHAELES_BAG_STAT", false))
						{
							if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ZERO"))
							{
							helmet0 = false;
							}
						}
					
						if (config.GetValue<bool>("SETTINGS", "FRANKLINS_BAG_STAT", false))
						{
							if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_ONE"))
							{
								helmet1 = false;
							}
						}
						
						if (config.GetValue<bool>("SETTINGS", "TREVORS_BAG_STAT", false))
						{
							if (Game.Player.Character.Model.Hash == GetHashKey("PLAYER_TWO"))
							{
								helmet2 = false;
							}
						}
						
						if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
						{
							if (Game.Player.Character.Model.Hash == GetHashKey("mp_m_freemode_01"))
							{
								helmet3 = false;
							}
						}

						if (config.GetValue<bool>("SETTINGS", "MP_BAG_STAT", false))
						{
							if (Game.Player.Character.Model.Hash == GetHashKey("mp_f_freemode_01"))
							{
								helmet3 = false;
							}
						}
						
                Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "veh@common@fp_helmet@", "take_off_helmet_stand", 24.0f, -12.0f, -1, 48, 0, false, false, false);
               
                // The helmet is removed as the take-off animation starts; the 700 ms wait lets the
                // animation play before the sound begins.
                Function.Call(Hash.REMOVE_PED_HELMET, Game.Player.Character, true);
                Wait(700);
				
				BagSoundFX();
				
                Function.Call(Hash.REQUEST_ANIM_DICT, "mp_arrest_paired");
                while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "mp_arrest_paired"))
                {
                    Wait(10);
                }

					// Unlike the put-on path, this guard does not check whether the reach
					// animation is already playing; it only avoids the meat hook animations.
					if (!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_fall", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_idle", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_a", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_b", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_c", 3) &&
						!Function.Call<bool>(Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "missmic2@meat_hook", "michael_meat_hook_react_d", 3))
							{
								Function.Call(Hash.TASK_PLAY_ANIM, Game.Player.Character, "mp_arrest_paired", "cop_p1_rf_right_0", 7.0f, -12.0f, -1, 48, 0, false, false, false);
							}
							
				Wait(400);
				
                // The stop is unconditional, so it also runs when the guard above skipped starting
                // the animation.
                Function.Call(Hash.STOP_ENTITY_ANIM, Game.Player.Character, "cop_p1_rf_right_0", "mp_arrest_paired", 3);
              
                UI.Notify("Helmet is off");
                Wait(100);
            }
        }

        /// <summary>
        /// Starts two clips in turn. A missing file shows a subtitle and moves on to the next clip,
        /// and Play does not wait for the clip to end, so the clips overlap after their 100 ms
        /// stagger.
        /// </summary>
        private void BagSoundFX()
        {
				if (File.Exists("scripts/BackpackInventory/holdStrap.wav"))
				{
					WavereaderDown = new NAudio.Wave.WaveFileReader("scripts/BackpackInventory/holdStrap.wav");
					wavechanDown = new NAudio.Wave.WaveChannel32(WavereaderDown) { PadWithZeroes = false };
					
					// The setting is a percentage that becomes a 0–1 gain below. The default 30.0
					// gives 30.0 / 100 = 0.3, and 100 gives full volume. It is re-read for every
					// clip, so a changed setting applies to the next clip.
					volumeDown = config.GetValue<float>("SETTINGS", "GLOBAL VOLUME DOWN", 30.0f);

					DSODown = new NAudio.Wave.DirectSoundOut();
					DSODown.Init(wavechanDown);
					wavechanDown.Volume = volumeDown / 100;
					// The device and the clip, with its file, are disposed once the clip has played
					// out; without padding the clip ends, so the device stops on its own.
					NAudio.Wave.WaveChannel32 played = wavechanDown;
					// The handler disposes the device passed as sender rather than DSODown,
					// because DSODown is replaced by the next clip about 100 ms later while this
					// one may still be playing.
					DSODown.PlaybackStopped += (sender, args) => { ((NAudio.Wave.DirectSoundOut)sender).Dispose(); played.Dispose(); };
					DSODown.Play();
				}
				else
				{
				// A missing file is reported as a subtitle instead of an exception, and the method
				// carries on to the next clip.
				UI.ShowSubtitle("holdStrap.wav is not found!");
				}
			// Only staggers the starts of the clips. Play returns immediately, so the first clip
			// is still playing when the second begins.
			Wait(100);
				if (File.Exists("scripts/BackpackInventory/draw.wav"))
				{
					WavereaderDown = new NAudio.Wave.WaveFileReader("scripts/BackpackInventory/draw.wav");
					wavechanDown = new NAudio.Wave.WaveChannel32(WavereaderDown) { PadWithZeroes = false };
					
					volumeDown = config.GetValue<float>("SETTINGS", "GLOBAL VOLUME DOWN", 30.0f);

					DSODown = new NAudio.Wave.DirectSoundOut();
					DSODown.Init(wavechanDown);
					wavechanDown.Volume = volumeDown / 100;
					// Copies the channel into a local so the handler disposes this clip's channel,
					// not whichever one wavechanDown holds when playback stops.
					NAudio.Wave.WaveChannel32 played = wavechanDown;
					DSODown.PlaybackStopped += (sender, args) => { ((NAudio.Wave.DirectSoundOut)sender).Dispose(); played.Dispose(); };
					DSODown.Play();
				}
				else
				{
				UI.ShowSubtitle("draw.wav is not found!");
				}
        }

        /// <summary>
        /// Same steps as BagSoundFX with two more clips, tweak and safety. Four clips start 100 ms
        /// apart, so the caller is held about 300 ms, and each clip's device disposes itself when
        /// that clip ends.
        /// </summary>
        private void SoundFX()
        {
				if (File.Exists("scripts/BackpackInventory/holdStrap.wav"))
				{
					WavereaderDown = new NAudio.Wave.WaveFileReader("scripts/BackpackInventory/holdStrap.wav");
					wavechanDown = new NAudio.Wave.WaveChannel32(WavereaderDown) { PadWithZeroes = false };
					
					volumeDown = config.GetValue<float>("SETTINGS", "GLOBAL VOLUME DOWN", 30.0f);

					DSODown = new NAudio.Wave.DirectSoundOut();
					DSODown.Init(wavechanDown);
					wavechanDown.Volume = volumeDown / 100;
					NAudio.Wave.WaveChannel32 played = wavechanDown;
					DSODown.PlaybackStopped += (sender, args) => { ((NAudio.Wave.DirectSoundOut)sender).Dispose(); played.Dispose(); };
					DSODown.Play();
				}
				else
				{
				UI.ShowSubtitle("holdStrap.wav is not found!");
				}
			Wait(100);
				if (File.Exists("scripts/BackpackInventory/draw.wav"))
				{
					WavereaderDown = new NAudio.Wave.WaveFileReader("scripts/BackpackInventory/draw.wav");
					wavechanDown = new NAudio.Wave.WaveChannel32(WavereaderDown) { PadWithZeroes = false };
					
					volumeDown = config.GetValue<float>("SETTINGS", "GLOBAL VOLUME DOWN", 30.0f);

					DSODown = new NAudio.Wave.DirectSoundOut();
					DSODown.Init(wavechanDown);
					wavechanDown.Volume = volumeDown / 100;
					NAudio.Wave.WaveChannel32 played = wavechanDown;
					DSODown.PlaybackStopped += (sender, args) => { ((NAudio.Wave.DirectSoundOut)sender).Dispose(); played.Dispose(); };
					DSODown.Play();
				}
				else
				{
				UI.ShowSubtitle("draw.wav is not found!");
				}
			Wait(100);
				// The third clip follows the same load, volume, dispose-on-stop pattern; a missing
				// file only shows a subtitle.
				if (File.Exists("scripts/BackpackInventory/tweak.wav"))
				{
					WavereaderDown = new NAudio.Wave.WaveFileReader("scripts/BackpackInventory/tweak.wav");
					wavechanDown = new NAudio.Wave.WaveChannel32(WavereaderDown) { PadWithZeroes = false };
					
					volumeDown = config.GetValue<float>("SETTINGS", "GLOBAL VOLUME DOWN", 30.0f);

					DSODown = new NAudio.Wave.DirectSoundOut();
					DSODown.Init(wavechanDown);
					wavechanDown.Volume = volumeDown / 100;
					NAudio.Wave.WaveChannel32 played = wavechanDown;
					DSODown.PlaybackStopped += (sender, args) => { ((NAudio.Wave.DirectSoundOut)sender).Dispose(); played.Dispose(); };
					DSODown.Play();
				}
				else
				{
				UI.ShowSubtitle("tweak.wav is not found!");
				}
			Wait(100);
				// The last clip has no Wait after it, so the method returns as soon as playback
				// starts.
				if (File.Exists("scripts/BackpackInventory/safety.wav"))
				{
					WavereaderDown = new NAudio.Wave.WaveFileReader("scripts/BackpackInventory/safety.wav");
					wavechanDown = new NAudio.Wave.WaveChannel32(WavereaderDown) { PadWithZeroes = false };
					
					volumeDown = config.GetValue<float>("SETTINGS", "GLOBAL VOLUME DOWN", 30.0f);

					DSODown = new NAudio.Wave.DirectSoundOut();
					DSODown.Init(wavechanDown);
					wavechanDown.Volume = volumeDown / 100;
					NAudio.Wave.WaveChannel32 played = wavechanDown;
					DSODown.PlaybackStopped += (sender, args) => { ((NAudio.Wave.DirectSoundOut)sender).Dispose(); played.Dispose(); };
					DSODown.Play();
				}
				else
				{
				UI.ShowSubtitle("safety.wav is not found!");
				}
        }
    }
}
