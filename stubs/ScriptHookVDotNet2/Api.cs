// Stand-in for ScriptHookVDotNet v2 and the game, written from the script's calls: not the real
// library. Only the types and members that src/ calls; each reads or writes the world in GameWorld.
using System;
using System.Drawing;
using GTA.Math;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;

        public static void Wait(int ms)
        {
            // The clock jumps by ms and just-pressed controls are cleared, with no frame and no
            // other script's Tick in between; the real Wait yields, so the game and the other
            // scripts run on until the time has passed.
            GameWorld.Pass(ms);
        }

        internal void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Control has no members here, unlike the real enum, which names the game's controls.
    /// </summary>
    public enum Control
    {
    }

    public static class Game
    {
        public static int GameTime
        {
            get { return GameWorld.GameTime; }
        }

        public static Player Player
        {
            get { return new Player(); }
        }
    }

    public sealed class Player
    {
        public Ped Character
        {
            get { return new Ped(GameWorld.PedHandle); }
        }
    }

    public class Entity
    {
        internal readonly int Handle;

        internal Entity(int handle)
        {
            Handle = handle;
        }

        public Vector3 Position
        {
            get { return GameWorld.Find(Handle)?.Position ?? default(Vector3); }
            set
            {
                GameWorld.Thing thing = GameWorld.Find(Handle);
                if (thing != null)
                {
                    thing.Position = value;
                }
            }
        }

        public Model Model
        {
            get { return new Model(GameWorld.Find(Handle)?.Model ?? 0); }
        }

        public Blip CurrentBlip
        {
            get { return new Blip(GameWorld.Find(Handle)); }
        }

        public bool Exists()
        {
            return GameWorld.Find(Handle) != null;
        }

        public void Delete()
        {
            GameWorld.Things.Remove(Handle);
        }

        public Blip AddBlip()
        {
            GameWorld.Thing thing = GameWorld.Find(Handle);
            thing.Blip = new GameWorld.BlipState();
            return new Blip(thing);
        }
    }

    public sealed class Ped : Entity
    {
        internal Ped(int handle) : base(handle)
        {
        }

        public Vehicle CurrentVehicle
        {
            get { return GameWorld.Vehicle == 0 ? null : new Vehicle(GameWorld.Vehicle); }
        }

        public bool IsOnFoot
        {
            get { return GameWorld.Vehicle == 0 && !GameWorld.On("entering"); }
        }

        public bool IsDead
        {
            get { return GameWorld.On("dead"); }
        }

        public bool IsGettingIntoAVehicle
        {
            get { return GameWorld.On("entering"); }
        }

        public Tasks Task
        {
            get { return new Tasks(); }
        }

        public bool IsSittingInVehicle()
        {
            return GameWorld.Vehicle != 0;
        }

        public bool IsInVehicle()
        {
            return GameWorld.Vehicle != 0;
        }

        public bool IsInCover()
        {
            return GameWorld.On("cover");
        }
    }

    public sealed class Vehicle : Entity
    {
        internal Vehicle(int handle) : base(handle)
        {
        }
    }

    public sealed class Prop : Entity
    {
        internal Prop(int handle) : base(handle)
        {
        }
    }

    public sealed class Tasks
    {
        public void ClearAnimation(string animSet, string animName)
        {
            GameWorld.StopAnim(animSet, animName);
        }
    }

    public struct Model
    {
        public Model(string name)
        {
            Hash = (int)GameWorld.HashKey(name);
        }

        internal Model(int hash)
        {
            Hash = hash;
        }

        public int Hash { get; }

        public static implicit operator Model(string name)
        {
            return new Model(name);
        }
    }

    public enum BlipColor
    {
        White,
        Red,
        Green,
        Blue,
    }

    public sealed class Blip
    {
        readonly GameWorld.Thing owner;
        readonly GameWorld.BlipState state;

        internal Blip(GameWorld.Thing owner)
        {
            this.owner = owner;
            state = owner?.Blip;
        }

        public BlipColor Color
        {
            set { state.Color = value; }
        }

        public string Name
        {
            set { state.Name = value; }
        }

        public float Scale
        {
            set { state.Scale = value; }
        }

        public bool Exists()
        {
            return state != null && owner.Blip == state && GameWorld.Find(owner.Handle) == owner;
        }

        public void Remove()
        {
            if (Exists())
            {
                owner.Blip = null;
            }
        }
    }

    public enum IntersectOptions
    {
        Everything,
    }

    public struct RaycastResult
    {
        public Vector3 HitCoords { get; internal set; }
    }

    public static class World
    {
        public static Prop CreateProp(Model model, Vector3 position, bool dynamic, bool placeOnGround)
        {
            // dynamic and placeOnGround are ignored, and any hash makes a prop at exactly this
            // position; the real call must load the model, can give null, and with placeOnGround
            // sets the prop down on the ground.
            return new Prop(GameWorld.Add("prop", model.Hash, position).Handle);
        }

        /// <summary>
        /// Hits the prop or vehicle nearest to the source that lies within half a unit of the
        /// segment, else the segment's end.
        /// </summary>
        public static RaycastResult Raycast(Vector3 source, Vector3 target, IntersectOptions options)
        {
            // options is ignored and there is no map to hit, so only props and vehicles stop the
            // ray; in the game the flags choose what the ray is tested against, the map included.
            Vector3 segment = target + source * -1f;
            float length2 = segment.X * segment.X + segment.Y * segment.Y + segment.Z * segment.Z;
            RaycastResult result = new RaycastResult { HitCoords = target };
            float nearest = float.MaxValue;
            foreach (GameWorld.Thing thing in GameWorld.Things.Values)
            {
                Vector3 offset = thing.Position + source * -1f;
                float t = System.Math.Max(0f, System.Math.Min(1f, (offset.X * segment.X + offset.Y * segment.Y + offset.Z * segment.Z) / length2));
                if (thing.Kind != "ped" && thing.Position.DistanceTo(source + segment * t) <= 0.5f && t < nearest)
                {
                    nearest = t;
                    result.HitCoords = thing.Position;
                }
            }
            return result;
        }
    }

    public static class UI
    {
        public static void Notify(string message)
        {
            GameWorld.Show("notice: " + message);
        }

        public static void ShowSubtitle(string message)
        {
            GameWorld.Subtitle(message);
        }

        public static void DrawTexture(string filename, int index, int level, int time, Point pos, Size size)
        {
            // index, level and time are ignored, and the texture counts as drawn only until the
            // next frame clears DrawnTexture, whereas the real call keeps it on screen for time
            // milliseconds.
            GameWorld.DrawnTexture = filename + " at " + pos.X + "," + pos.Y + " size " + size.Width + "x" + size.Height;
        }

        /// <summary>
        /// A plain perspective projection from the gameplay camera onto a 1280x720 screen with a
        /// 90 degree field of view; a point behind the camera gives Point.Empty.
        /// </summary>
        public static Point WorldToScreen(Vector3 position)
        {
            double heading = System.Math.PI / 180 * GameWorld.CamHeading;
            double pitch = System.Math.PI / 180 * GameWorld.CamPitch;
            Vector3 forward = new Vector3((float)(-System.Math.Sin(heading) * System.Math.Cos(pitch)), (float)(System.Math.Cos(heading) * System.Math.Cos(pitch)), (float)System.Math.Sin(pitch));
            Vector3 right = new Vector3((float)System.Math.Cos(heading), (float)System.Math.Sin(heading), 0f);
            Vector3 up = new Vector3(right.Y * forward.Z, -right.X * forward.Z, right.X * forward.Y - right.Y * forward.X);
            Vector3 v = position + GameWorld.Find(GameWorld.PedHandle).Position * -1f;
            float depth = v.X * forward.X + v.Y * forward.Y + v.Z * forward.Z;
            if (depth <= 0f)
            {
                return Point.Empty;
            }
            float x = (v.X * right.X + v.Y * right.Y) / depth;
            float y = (v.X * up.X + v.Y * up.Y + v.Z * up.Z) / depth;
            return new Point((int)(640 + 640 * x), (int)(360 - 640 * y));
        }
    }
}

namespace GTA.Math
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 operator +(Vector3 left, Vector3 right)
        {
            return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        }

        public static Vector3 operator *(Vector3 value, float scale)
        {
            return new Vector3(value.X * scale, value.Y * scale, value.Z * scale);
        }

        public float DistanceTo(Vector3 position)
        {
            float x = X - position.X;
            float y = Y - position.Y;
            float z = Z - position.Z;
            return (float)System.Math.Sqrt(x * x + y * y + z * z);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", X, Y, Z);
        }
    }
}
