/*
 * Makes a throw done while the swing key is held into a short jab that comes back to the hand.
 * When a player throws with the key down, the spear's speed is cut to a tenth of the throw
 * direction. A player whose canJump is zero or less is pushed along the input direction. The spear
 * is then stored in SpearManager as the single active melee spear. The spear update hook lets that
 * spear move for one update and on the next frees it and grabs it back into the thrower's first
 * empty hand, then clears the record. PlayerHooks also clears the record once the cooldown runs
 * out.
 */
using RWCustom;
using ImprovedInput;
using UnityEngine;

namespace BasicMeleeCombat.Hooks
{
    internal class SpearHooks
    {
        private static class LocalHooks
        {
            public static On.Spear.hook_Thrown SpearThrown;
            public static On.Spear.hook_Update SpearUpdate;
        }

        public static void Init()
        {
            On.Spear.Thrown += LocalHooks.SpearThrown ?? (LocalHooks.SpearThrown = Spear_Thrown);
            On.Spear.Update += LocalHooks.SpearUpdate ?? (LocalHooks.SpearUpdate = Spear_Update);
        }

        public static void Spear_Thrown(On.Spear.orig_Thrown orig, Spear self, Creature thrownBy, Vector2 thrownPos, Vector2? firstFrameTraceFromPos, IntVector2 throwDir, float frc, bool eu)
        {
            if (thrownBy is Player)
            {
                // Velocity is replaced with the unit throw direction and later scaled, e.g.
                // throwDir (1,0) gives (1,0) and then (0.1,0), before the original Thrown runs.
                self.firstChunk.vel = throwDir.ToVector2();

                Player SpearUser = thrownBy as Player;

                if (SpearUser.IsPressed(MainMod.SwingSpear))
                {
                    if (SpearUser.canJump <= 0)
                    {
                        Player.InputPackage input = SpearUser.input[0];

                        Vector2 controllerDir = input.analogueDir;

                        // Uses the analogue stick when it has any horizontal tilt, e.g. (0.6,0.8)
                        // adds (3,4). Otherwise it uses the digital x/y, e.g. (1,1) adds about
                        // (3.54,3.54); (0,0) normalizes to zero, so there is no push.
                        if (Mathf.Abs(controllerDir.x) > 0.01f)
                        {
                            thrownBy.firstChunk.vel += controllerDir * 5f;
                        }
                        else
                        {
                            thrownBy.firstChunk.vel += 5f * new Vector2(input.x, input.y).normalized;
                        }
                    }

                    self.firstChunk.vel *= 0.1f;

                    // Only one spear is tracked at a time, so a second jab thrown while one is
                    // still recorded is not recalled.
                    if (SpearManager.ActiveSpear == null)
                    {
                        SpearManager.ActiveSpear = new MeleeSpear(self, 0);
                    }
                }


            }
            orig(self, thrownBy, thrownPos, firstFrameTraceFromPos, throwDir, frc, eu);
        }

        public static void Spear_Update(On.Spear.orig_Update orig, Spear self, bool eu)
        {
            try
            {
                orig(self, eu);

                if (self.thrownBy is Player)
                {
                    if (SpearManager.ActiveSpear != null)
                    {
                        if (self == SpearManager.ActiveSpear.ActiveMeleeSpear)
                        {
                            // TurnsActive starts at 0, so the first update after the throw only
                            // raises it to 1. The recall happens on the second update.
                            if (SpearManager.ActiveSpear.TurnsActive < 1)
                            {
                                SpearManager.ActiveSpear.TurnsActive++;
                                return;
                            }

                            self.ChangeMode(Weapon.Mode.Free);

                            // If every grasp is occupied, the spear is left free, but the record
                            // below is still cleared.
                            for (int i = 0; i < self.thrownBy.grasps.Length; i++)
                            {
                                if (self.thrownBy.grasps[i] == null || self.thrownBy.grasps[i].grabbed == null)
                                {
                                    self.firstChunk.vel *= 0;
                                    self.thrownBy.Grab(self, i, 0, Creature.Grasp.Shareability.CanOnlyShareWithNonExclusive, 0.5f, true, false);
                                    break;
                                }
                            }
                            SpearManager.ActiveSpear = null;
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                // Logs the exception and rethrows it, so the failure still reaches the caller.
                MainMod.ModLogger.LogError(ex);
                throw;
            }
        }

        public class MeleeSpear
        {
            public Spear ActiveMeleeSpear;
            public int TurnsActive;

            public MeleeSpear(Spear ActiveMeleeSpear, int TurnsActive)
            {
                this.ActiveMeleeSpear = ActiveMeleeSpear;
                this.TurnsActive = TurnsActive;
            }
        }

        public static class SpearManager
        {
            public static MeleeSpear ActiveSpear;
        }
    }
}
