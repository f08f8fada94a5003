/*
 * Turns a press of the swing key into a throw of each held spear, gated by one shared cooldown.
 * After the game's own grab update, each of the two hands is checked, and a hand holding a spear
 * throws it when the key is down and the cooldown is zero; the cooldown is then set to 20. The
 * player update hook counts the cooldown down by one per call. On a call where it is already zero,
 * it clears the melee spear that SpearHooks is tracking.
 */
using ImprovedInput;

namespace BasicMeleeCombat.Hooks
{
    internal class PlayerHooks
    {
        private static class LocalHooks
        {
            public static On.Player.hook_GrabUpdate PlayerGrabUpdate;
            public static On.Player.hook_Update PlayerUpdate;
        }

        public static void Init()
        {
            // The delegate is created once and cached in LocalHooks, so later calls reuse the same
            // instance instead of building a new one.
            On.Player.GrabUpdate += LocalHooks.PlayerGrabUpdate ?? (LocalHooks.PlayerGrabUpdate = Player_GrabUpdate);
            On.Player.Update += LocalHooks.PlayerUpdate ?? (LocalHooks.PlayerUpdate = Player_Update);
        }

        public static void Player_GrabUpdate(On.Player.orig_GrabUpdate orig, Player self, bool eu)
        {
            orig(self, eu);
            bool KeyDown = self.IsPressed(MainMod.SwingSpear);
            // Cooldown is rechecked on each pass, so when both hands hold spears only the first
            // throws: it sets Cooldown to 20 and the second hand is skipped.
            for (int i = 0; i < 2; i++)
            {
                if (self.grasps[i] != null)
                {
                    bool grabbedSpear = self.grasps[i].grabbed is Spear;

                    if (grabbedSpear && KeyDown && CooldownTracker.Cooldown == 0)
                    {
                        self.ThrowObject(i, eu);
                        CooldownTracker.Cooldown = 20;
                    }
                }
            }
        }

        public static void Player_Update(On.Player.orig_Update orig, Player self, bool eu)
        {
            orig(self, eu);
            // Cooldown is static and shared by every player, so one player's swing delays all
            // players. From 20 it takes 20 calls to reach zero, and the tracked spear is only
            // cleared on a call after that.
            if (CooldownTracker.Cooldown > 0)
            {
                CooldownTracker.Cooldown--;
                return;
            }
            SpearHooks.SpearManager.ActiveSpear = null;
        }

        public static class CooldownTracker
        {
            public static int Cooldown;
        }
    }
}
