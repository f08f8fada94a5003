/*
 * Tests the mod against the simulated game. A static constructor enables the mod and runs
 * mods-init once. Each test then builds an armed player and simulates frames by replacing the held
 * keys and updating the player, then the spear. The cooldown and the melee spear sit in static
 * trackers shared by every test, so Armed zeroes both before each setup. The tests cover keybind
 * setup and suppression, a swing throwing only hand 0's spear, the cooldown running out, stab
 * pushes, plain throws, taking the spear back, and clearing on session start and on shutdown.
 */
using System;
using System.Reflection;
using BasicMeleeCombat;
using BasicMeleeCombat.Hooks;
using ImprovedInput;
using UnityEngine;
using Xunit;

// The hooks and trackers are static: the plugin is loaded once, as the example loads it.
public class MeleeTests
{
    private static readonly RainWorld Game = new RainWorld();

    static MeleeTests()
    {
        typeof(MainMod).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new MainMod(), null);
        Game.OnModsInit();
    }

    private static Player Armed(params Spear[] spears)
    {
        // Clearing the shared trackers keeps state left by an earlier test, in whatever order
        // tests run, out of this one.
        PlayerHooks.CooldownTracker.Cooldown = 0;
        SpearHooks.SpearManager.ActiveSpear = null;
        Player player = new Player { canJump = 5 };
        for (int i = 0; i < spears.Length; i++)
        {
            player.Grab(spears[i], i, 0, Creature.Grasp.Shareability.CanOnlyShareWithNonExclusive, 0.5f, true, false);
        }
        return player;
    }

    private static void Frame(Player player, Spear spear, params KeyCode[] keys)
    {
        // The held-key set is replaced rather than cleared, so a Frame with no keys releases every
        // key.
        Input.HeldKeys = new(keys);
        player.Update(false);
        spear.Update(false);
    }

    [Fact]
    public void ModsInitHooksOnceAndSetsUpKeybind()
    {
        // This is a second OnModsInit after the static constructor's call; one press of C is still
        // expected to leave the cooldown at 19.
        Game.OnModsInit();
        Spear spear = new Spear();
        Player player = Armed(spear);
        Frame(player, spear, KeyCode.C);
        Assert.Equal(19, PlayerHooks.CooldownTracker.Cooldown);
        Assert.True(MainMod.SwingSpear.SleepSuppressed && MainMod.SwingSpear.MapSuppressed);
        Assert.NotNull(MainMod.SwingSpear.Description);
    }

    [Fact]
    public void KeybindHeldByEitherKeyUnlessSuppressed()
    {
        Player player = new Player();
        // Joystick1Button3 alone counts, because either preset key will do; then C held while
        // sleeping, and C held with the map open, must both read as not pressed.
        Input.HeldKeys = new() { KeyCode.Joystick1Button3 };
        Assert.True(player.IsPressed(MainMod.SwingSpear));
        Input.HeldKeys = new() { KeyCode.C };
        player.Sleeping = true;
        Assert.False(player.IsPressed(MainMod.SwingSpear));
        player.Sleeping = false;
        player.input[0].mp = true;
        Assert.False(player.IsPressed(MainMod.SwingSpear));
        // The id repeats the mod's own keybind id, so registering it again must throw.
        Assert.Throws<ArgumentException>(() => PlayerKeybind.Register(MainMod.MOD_ID + ":SwingSpear", "", "", KeyCode.C, KeyCode.C));
    }

    [Fact]
    public void SwingThrowsFirstSpearOnly()
    {
        Spear first = new Spear();
        Spear second = new Spear();
        // With a spear in each hand, the swing is expected to throw hand 0's spear and leave hand
        // 1's in place.
        Player player = Armed(first, second);
        Frame(player, first, KeyCode.C);
        Assert.Equal(Weapon.Mode.Thrown, first.mode);
        Assert.Same(second, player.grasps[1].grabbed);
    }

    [Fact]
    public void CooldownRunsOutThenForgetsMeleeSpear()
    {
        Player player = Armed();
        // With the cooldown at 1, the first update is expected to keep the tracked spear and the
        // second, once the cooldown has run out, to drop it.
        PlayerHooks.CooldownTracker.Cooldown = 1;
        SpearHooks.SpearManager.ActiveSpear = new SpearHooks.MeleeSpear(new Spear(), 0);
        player.Update(false);
        Assert.NotNull(SpearHooks.SpearManager.ActiveSpear);
        player.Update(false);
        Assert.Null(SpearHooks.SpearManager.ActiveSpear);
    }

    /// <summary>
    /// Airborne (canJump 0), the unit stick (0.6, -0.8) is expected to give a push of (3, -4),
    /// which is 5 along the stick; with the stick at zero, the digital (1, 1) is used instead,
    /// normalized to about (0.7071, 0.7071), and times 5 gives 3.5355 on each axis.
    /// </summary>
    [Theory]
    [InlineData(0.6f, -0.8f, 0, 3f, -4f)]
    [InlineData(0f, 0f, 1, 3.5355f, 3.5355f)]
    public void StabSlowsSpearAndPushesAirbornePlayer(float stickX, float stickY, int digital, float pushX, float pushY)
    {
        Spear spear = new Spear();
        Player player = Armed(spear);
        player.canJump = 0;
        player.input[0] = new Player.InputPackage { x = digital, y = digital, analogueDir = new Vector2(stickX, stickY) };
        Frame(player, spear, KeyCode.C);
        Assert.Equal(pushX, player.firstChunk.vel.x, 3);
        Assert.Equal(pushY, player.firstChunk.vel.y, 3);
        // The stabbing spear's x velocity is expected to drop to 0.1.
        Assert.Equal(0.1f, spear.firstChunk.vel.x, 4);
        Assert.Same(spear, SpearHooks.SpearManager.ActiveSpear.ActiveMeleeSpear);
    }

    [Fact]
    public void ThrowWithoutKeyIsPlainAndNotTracked()
    {
        Spear spear = new Spear();
        Player player = Armed(spear);
        Input.HeldKeys = new();
        // With no key held, this is an ordinary throw; input x is 0, so throwDir points to +x.
        player.ThrowObject(0, false);
        Assert.Equal(1f, spear.firstChunk.vel.x);
        Assert.Null(SpearHooks.SpearManager.ActiveSpear);
    }

    [Fact]
    public void SpearIsTakenBackIntoEmptyHandOrLeftFree()
    {
        Spear spear = new Spear();
        Player player = Armed(spear);
        Frame(player, spear, KeyCode.C);
        // On the frame after the swing, with C released, the spear is expected back in the empty
        // hand 0 and at rest.
        Frame(player, spear);
        Assert.Same(spear, player.grasps[0].grabbed);
        Assert.Equal(0f, spear.firstChunk.vel.x);
        player = Armed(spear, new Spear());
        Frame(player, spear, KeyCode.C);
        // Hand 0 is refilled and hand 1 already holds the other spear, so with no free hand the
        // spear is expected to be left Free and untracked.
        player.Grab(new Spear(), 0, 0, Creature.Grasp.Shareability.CanOnlyShareWithNonExclusive, 0.5f, true, false);
        Frame(player, spear);
        Assert.Equal(Weapon.Mode.Free, spear.mode);
        Assert.Null(SpearHooks.SpearManager.ActiveSpear);
    }

    [Fact]
    public void NewSessionAndShutDownClearCooldownAndMeleeSpear()
    {
        RainWorldGame game = new RainWorldGame();
        Spear spear = new Spear();
        Frame(Armed(spear), spear, KeyCode.C);
        // Building a session runs the GameSession constructor chain, which is expected to zero the
        // cooldown and forget the melee spear from the frame before; ShutDownProcess is then
        // checked the same way.
        new GameSession(game);
        Assert.Equal(0, PlayerHooks.CooldownTracker.Cooldown);
        Assert.Null(SpearHooks.SpearManager.ActiveSpear);
        Frame(Armed(spear), spear, KeyCode.C);
        game.ShutDownProcess();
        Assert.Equal(0, PlayerHooks.CooldownTracker.Cooldown);
        Assert.Null(SpearHooks.SpearManager.ActiveSpear);
    }
}
