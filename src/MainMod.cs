/*
 * Runs as a BepInEx plugin that registers the Swing Spear keybind through ImprovedInput, with C or
 * joystick button 3 as defaults. When the game's mods initialize, it installs the player and spear
 * hooks once and sets the key's description and suppression flags. The shared cooldown and tracked
 * spear are reset when a game session is constructed and when the game process shuts down.
 */
using System;
using BasicMeleeCombat.Hooks;
using BepInEx;
using BepInEx.Logging;
using ImprovedInput;
using UnityEngine;

namespace BasicMeleeCombat;

[BepInPlugin(MOD_ID, MOD_NAME, VERSION)]
public class MainMod : BaseUnityPlugin
{
    private MainMod Options;
    private bool IsInit;

    public MainMod()
    {
        // Exposes the instance logger through a static field so the static hook classes can log
        // errors.
        ModLogger = Logger;
    }

    public const string MOD_ID = "Welritor.BasicMeleeCombat";
    public const string MOD_NAME = "Basic Melee Combat";
    public const string VERSION = "1.0.0";
    public const string AUTHORS = "Welritor";
    public static readonly bool LogOutPut = true;

    public static ManualLogSource ModLogger;
    /// <summary>
    /// Registered in a static initializer, so the keybind exists before OnEnable or any hook runs.
    /// </summary>
    public static PlayerKeybind SwingSpear = PlayerKeybind.Register($"{MOD_ID}:SwingSpear", MOD_NAME, "Swing Spear", KeyCode.C, KeyCode.Joystick1Button3);

    private void OnEnable()
    {
        On.RainWorld.OnModsInit += RainWorldOnOnModsInit;
    }

    private void RainWorldOnOnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
    {
        orig(self);
        try
        {
            // A repeat OnModsInit returns early so hooks are not subscribed twice. If an exception
            // occurs before the flag is set, the next call retries.
            if (IsInit)
            {
                return;
            }

            PlayerHooks.Init();
            SpearHooks.Init();
            On.RainWorldGame.ShutDownProcess += RainWorldGameOnShutDownProcess;
            On.GameSession.ctor += GameSessionOnctor;

            SwingSpear.Description = "The key pressed to melee attack with a held spear. (Default: C)";
            SwingSpear.SleepSuppressed = true;
            SwingSpear.MapSuppressed = true;

            IsInit = true;
        }
        catch (Exception ex)
        {
            ModLogger.LogError(ex);
            throw;
        }
    }

    private void RainWorldGameOnShutDownProcess(On.RainWorldGame.orig_ShutDownProcess orig, RainWorldGame self)
    {
        orig(self);
        ClearMemory();
    }

    private void GameSessionOnctor(On.GameSession.orig_ctor orig, GameSession self, RainWorldGame game)
    {
        orig(self, game);
        ClearMemory();
    }

    /// <summary>
    /// Resets static state so a leftover cooldown or spear reference from an earlier game does not
    /// carry into the next one.
    /// </summary>
    private void ClearMemory()
    {
        PlayerHooks.CooldownTracker.Cooldown = 0;
        SpearHooks.SpearManager.ActiveSpear = null;
    }
}
