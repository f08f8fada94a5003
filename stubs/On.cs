// Stand-in for the game's generated hook assembly (namespace On): a delegate pair and an event for each
// hooked member. The hook added last runs first, each gets the next as orig, the game's own body last.
using System;
using RWCustom;
using UnityEngine;

namespace On
{
    internal static class HookChain
    {
        /// <summary>
        /// Hooks run only when a member calls its Chain method, which rebuilds the chain from the
        /// event's subscribers on every call; the generated hook events instead detour the game's
        /// method as soon as a hook is added.
        /// </summary>
        public static T Build<T>(Delegate hooks, T body, Func<Delegate, T, T> bind) where T : Delegate
        {
            foreach (Delegate hook in hooks?.GetInvocationList() ?? new Delegate[0])
            {
                body = bind(hook, body);
            }
            return body;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;

        internal static orig_OnModsInit Chain(orig_OnModsInit body) => HookChain.Build(OnModsInit, body, (hook, next) => s => ((hook_OnModsInit)hook)(next, s));
    }

    public static class RainWorldGame
    {
        public delegate void orig_ShutDownProcess(global::RainWorldGame self);
        public delegate void hook_ShutDownProcess(orig_ShutDownProcess orig, global::RainWorldGame self);
        public static event hook_ShutDownProcess ShutDownProcess;

        internal static orig_ShutDownProcess Chain(orig_ShutDownProcess body) => HookChain.Build(ShutDownProcess, body, (hook, next) => s => ((hook_ShutDownProcess)hook)(next, s));
    }

    public static class GameSession
    {
        public delegate void orig_ctor(global::GameSession self, global::RainWorldGame game);
        public delegate void hook_ctor(orig_ctor orig, global::GameSession self, global::RainWorldGame game);
        public static event hook_ctor ctor;

        internal static orig_ctor Chain(orig_ctor body) => HookChain.Build(ctor, body, (hook, next) => (s, g) => ((hook_ctor)hook)(next, s, g));
    }

    public static class Player
    {
        public delegate void orig_Update(global::Player self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Player self, bool eu);
        public static event hook_Update Update;
        public delegate void orig_GrabUpdate(global::Player self, bool eu);
        public delegate void hook_GrabUpdate(orig_GrabUpdate orig, global::Player self, bool eu);
        public static event hook_GrabUpdate GrabUpdate;

        internal static orig_Update ChainUpdate(orig_Update body) => HookChain.Build(Update, body, (hook, next) => (s, e) => ((hook_Update)hook)(next, s, e));

        internal static orig_GrabUpdate ChainGrabUpdate(orig_GrabUpdate body) => HookChain.Build(GrabUpdate, body, (hook, next) => (s, e) => ((hook_GrabUpdate)hook)(next, s, e));
    }

    public static class Spear
    {
        public delegate void orig_Thrown(global::Spear self, Creature thrownBy, Vector2 thrownPos, Vector2? firstFrameTraceFromPos, IntVector2 throwDir, float frc, bool eu);
        public delegate void hook_Thrown(orig_Thrown orig, global::Spear self, Creature thrownBy, Vector2 thrownPos, Vector2? firstFrameTraceFromPos, IntVector2 throwDir, float frc, bool eu);
        public static event hook_Thrown Thrown;
        public delegate void orig_Update(global::Spear self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Spear self, bool eu);
        public static event hook_Update Update;

        internal static orig_Thrown ChainThrown(orig_Thrown body) => HookChain.Build(Thrown, body, (hook, next) => (s, t, p, f, d, fr, e) => ((hook_Thrown)hook)(next, s, t, p, f, d, fr, e));

        internal static orig_Update ChainUpdate(orig_Update body) => HookChain.Build(Update, body, (hook, next) => (s, e) => ((hook_Update)hook)(next, s, e));
    }
}
