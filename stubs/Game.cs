// Stand-in for the game's own classes: just enough of them for the mod's hooks to run. Each hooked
// member runs through its On.* hooks, with the game's own body last.
using RWCustom;
using UnityEngine;

public class RainWorld
{
    public void OnModsInit() => On.RainWorld.Chain(self => { })(this);
}

public class RainWorldGame
{
    public void ShutDownProcess() => On.RainWorldGame.Chain(self => { })(this);
}

public class GameSession
{
    public GameSession(RainWorldGame game)
    {
        On.GameSession.Chain((self, g) => { })(this, game);
    }
}

public class BodyChunk
{
    public Vector2 pos;
    public Vector2 vel;
}

public class PhysicalObject
{
    public BodyChunk firstChunk = new BodyChunk();
}

public class Creature : PhysicalObject
{
    public Grasp[] grasps = new Grasp[2];

    /// <summary>
    /// Grab here only stores the object in the grasp and marks a weapon Carried, ignoring the
    /// chunk, shareability, dominance and pacifying arguments that the game's Grab uses.
    /// </summary>
    public void Grab(PhysicalObject obj, int graspUsed, int chunkGrabbed, Grasp.Shareability shareability, float dominance, bool overrideEquallyDominant, bool pacifying)
    {
        grasps[graspUsed] = new Grasp { grabbed = obj };
        (obj as Weapon)?.ChangeMode(Weapon.Mode.Carried);
    }

    public class Grasp
    {
        public PhysicalObject grabbed;

        public enum Shareability
        {
            CanOnlyShareWithNonExclusive
        }
    }
}

public class Player : Creature
{
    // input[0] is this frame's.
    public InputPackage[] input = new InputPackage[1];
    public int canJump;
    public bool Sleeping;

    public struct InputPackage
    {
        public int x;
        public int y;
        public Vector2 analogueDir;
        public bool mp;
    }

    /// <summary>
    /// This Update only adds vel to pos before GrabUpdate, unlike the game's, which also applies
    /// gravity and friction, so a velocity set here carries over unchanged.
    /// </summary>
    public void Update(bool eu) => On.Player.ChainUpdate((self, e) =>
    {
        self.firstChunk.pos += self.firstChunk.vel;
        self.GrabUpdate(e);
    })(this, eu);

    public void GrabUpdate(bool eu) => On.Player.ChainGrabUpdate((self, e) => { })(this, eu);

    public void ThrowObject(int grasp, bool eu)
    {
        IntVector2 throwDir = new IntVector2(input[0].x < 0 ? -1 : 1, 0);
        (grasps[grasp].grabbed as Weapon)?.Thrown(this, firstChunk.pos, null, throwDir, 1f, eu);
        grasps[grasp] = null;
    }
}

public class Weapon : PhysicalObject
{
    public Mode mode;
    public Creature thrownBy;

    public enum Mode
    {
        Free,
        Thrown,
        Carried
    }

    public void ChangeMode(Mode newMode)
    {
        mode = newMode;
    }

    public virtual void Thrown(Creature thrownBy, Vector2 thrownPos, Vector2? firstFrameTraceFromPos, IntVector2 throwDir, float frc, bool eu)
    {
        this.thrownBy = thrownBy;
        firstChunk.pos = thrownPos;
        ChangeMode(Mode.Thrown);
    }
}

public class Spear : Weapon
{
    public override void Thrown(Creature thrownBy, Vector2 thrownPos, Vector2? firstFrameTraceFromPos, IntVector2 throwDir, float frc, bool eu)
    {
        On.Spear.ChainThrown((self, t, p, f, d, fr, e) => base.Thrown(t, p, f, d, fr, e))(this, thrownBy, thrownPos, firstFrameTraceFromPos, throwDir, frc, eu);
    }

    public void Update(bool eu) => On.Spear.ChainUpdate((self, e) => self.firstChunk.pos += self.firstChunk.vel)(this, eu);
}

namespace RWCustom
{
    public struct IntVector2
    {
        public int x;
        public int y;

        public IntVector2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2 ToVector2() => new Vector2(x, y);
    }
}
