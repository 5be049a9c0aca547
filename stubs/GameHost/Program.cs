// Stand-in for the game host: in the game, ScriptHookVDotNet loads scripts/*.dll, creates each
// GTA.Script in them and raises its Tick every frame. This console program does that part and no
// more, in the game folder; the player plays by typed lines (README.md lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GTA;
using GTA.Math;
using GTA.Native;

namespace GameHost
{
    static class Program
    {
        /// <summary>
        /// Every frame moves the clock on by exactly 20 ms, whereas in the game the time between
        /// frames varies with the frame rate.
        /// </summary>
        const int FrameTime = 20;
        static readonly List<Script> scripts = new List<Script>();
        static string shownHelp;
        static string shownTexture;

        static void Main()
        {
            foreach (string file in Directory.GetFiles("scripts", "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types.Where(t => t != null && t.IsSubclassOf(typeof(Script)) && !t.IsAbstract))
                {
                    scripts.Add((Script)Activator.CreateInstance(type));
                    Console.WriteLine("loaded " + type.FullName + " from " + file);
                }
            }
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Play(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
                {
                    Console.WriteLine("? cannot read: " + line);
                }
            }
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        static void Play(string[] words)
        {
            GameWorld.Thing ped = GameWorld.Find(GameWorld.PedHandle);
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "model":
                    ped.Model = (int)GameWorld.HashKey(words[1]);
                    break;
                case "hold":
                    GameWorld.Held.Add(int.Parse(words[1]));
                    break;
                case "release":
                    GameWorld.Held.Remove(int.Parse(words[1]));
                    break;
                case "press":
                    GameWorld.JustPressed.Add(int.Parse(words[1]));
                    Frame();
                    break;
                case "frames":
                    for (int count = int.Parse(words[1]); count > 0; count--)
                    {
                        Frame();
                    }
                    break;
                case "wait":
                    for (int end = GameWorld.GameTime + int.Parse(words[1]); GameWorld.GameTime < end;)
                    {
                        Frame();
                    }
                    break;
                case "comp":
                    GameWorld.Drawables[int.Parse(words[1])] = int.Parse(words[2]);
                    GameWorld.Textures[int.Parse(words[1])] = int.Parse(words[3]);
                    break;
                case "weapon":
                    GameWorld.Weapons[uint.Parse(words[1])] = int.Parse(words[2]);
                    break;
                case "select":
                    Function.Call(Hash.SET_CURRENT_PED_WEAPON, Game.Player.Character, uint.Parse(words[1]), true);
                    break;
                case "vehicle":
                    if (!new[] { "car", "bike", "quadbike", "bicycle" }.Contains(words[2]))
                    {
                        throw new FormatException();
                    }
                    GameWorld.Thing vehicle = GameWorld.Add(words[2], (int)GameWorld.HashKey(words[2]), ped.Position);
                    vehicle.Plate = words[1];
                    GameWorld.Vehicle = vehicle.Handle;
                    break;
                case "leave":
                    GameWorld.Vehicle = 0;
                    break;
                case "goto":
                    ped.Position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                    break;
                case "camera":
                    GameWorld.CamPitch = Number(words[1]);
                    GameWorld.CamHeading = Number(words[2]);
                    break;
                case "set":
                    if (words[1] == "parachute")
                    {
                        GameWorld.ParachuteState = words[2] == "off" ? -1 : int.Parse(words[2]);
                    }
                    else if (GameWorld.SituationNames.Contains(words[1]) && (words[2] == "on" || words[2] == "off"))
                    {
                        if (words[2] == "on")
                        {
                            GameWorld.Situations.Add(words[1]);
                        }
                        else
                        {
                            GameWorld.Situations.Remove(words[1]);
                        }
                    }
                    else
                    {
                        throw new FormatException();
                    }
                    break;
                case "anim":
                    GameWorld.PlayAnim(words[1], words[2]);
                    break;
                case "state":
                    State(ped);
                    break;
                default:
                    throw new FormatException();
            }
        }

        /// <summary>
        /// One frame: the clock moves on, each script's Tick runs, and what changed on screen is
        /// printed.
        /// </summary>
        static void Frame()
        {
            GameWorld.GameTime += FrameTime;
            GameWorld.HelpText = null;
            GameWorld.DrawnTexture = null;
            foreach (Script script in scripts)
            {
                try
                {
                    // A Tick that throws is printed, and the script still ticks on the next frame,
                    // unlike ScriptHookVDotNet, which stops a script after an unhandled exception.
                    script.RaiseTick();
                }
                catch (Exception e)
                {
                    Console.WriteLine("script error: " + e);
                }
            }
            GameWorld.JustPressed.Clear();
            if (GameWorld.HelpText != null && GameWorld.HelpText != shownHelp)
            {
                Console.WriteLine("help: " + GameWorld.HelpText);
            }
            if (GameWorld.DrawnTexture != null && GameWorld.DrawnTexture != shownTexture)
            {
                Console.WriteLine("texture: " + GameWorld.DrawnTexture);
            }
            shownHelp = GameWorld.HelpText;
            shownTexture = GameWorld.DrawnTexture;
        }

        static void State(GameWorld.Thing ped)
        {
            Console.WriteLine("player " + GameWorld.Name((uint)ped.Model) + " at " + ped.Position + (GameWorld.Vehicle == 0 ? " on foot" : " in " + GameWorld.Find(GameWorld.Vehicle).Plate));
            Console.WriteLine("clothes " + string.Join(" ", Enumerable.Range(0, 12).Select(slot => slot + ":" + GameWorld.Drawables[slot] + "/" + GameWorld.Textures[slot])));
            Console.WriteLine("weapons " + string.Join(" ", GameWorld.Weapons.Select(weapon => weapon.Key + "(" + weapon.Value + ")")) + " in hand " + GameWorld.Selected);
            Console.WriteLine("helmet " + (GameWorld.Helmet ? "on" : "off") + ", may wear one " + GameWorld.MayWearHelmet);
            Console.WriteLine("movement clip set " + (GameWorld.MovementClipset ?? "-") + ", weapon movement clip set " + (GameWorld.WeaponMovementClipset ?? "-") + ", move rate " + (GameWorld.MoveRate?.ToString(CultureInfo.InvariantCulture) ?? "-"));
            Console.WriteLine("animation " + (GameWorld.AnimDict == null ? "-" : GameWorld.AnimDict + "/" + GameWorld.AnimName));
            foreach (GameWorld.Thing thing in GameWorld.Things.Values.Where(thing => thing.Kind != "ped"))
            {
                string blip = thing.Blip == null ? "" : ", blip " + thing.Blip.Color + " \"" + thing.Blip.Name + "\" scale " + thing.Blip.Scale.ToString(CultureInfo.InvariantCulture);
                Console.WriteLine((thing.Kind == "prop" ? "prop " + GameWorld.Name((uint)thing.Model) : "vehicle " + thing.Plate + " " + thing.Kind + (thing.Wanted ? " wanted" : "")) + " at " + thing.Position + blip);
            }
            foreach (GameWorld.Pickup pickup in GameWorld.Pickups)
            {
                Console.WriteLine("pickup " + pickup.Weapon + " with " + pickup.Ammo + " ammo at " + pickup.Position);
            }
        }
    }
}
