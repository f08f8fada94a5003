// The start: does the mod loader's and the game's part, then plays one frame per line of standard input.
// A line's words: held keys by KeyCode name, left/right/up/down, a stick direction such as 0.6,-0.8,
// air, map, sleep.
using System;
using System.Globalization;
using System.Reflection;
using BasicMeleeCombat;
using UnityEngine;

// Loads the melee mod by invoking its non-public OnEnable, runs the game's mods-init and
// session-start hook chains, puts a spear in the player's hand 0, then plays one frame per line of
// standard input until input ends and the shutdown chain runs. Each frame rebuilds the input from
// that line, updates the player before the spear, and prints both velocities, what each hand holds
// and the spear's mode. The invariant culture makes float.Parse read 0.6 with a dot on any machine
// locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
MainMod mod = new MainMod();
// OnEnable is non-public, so it is found through reflection; it runs before OnModsInit so that
// whatever it subscribes is in place when that hook chain is built.
typeof(MainMod).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mod, null);
new RainWorld().OnModsInit();
RainWorldGame game = new RainWorldGame();
// The session object is dropped at once, because only its constructor's hook chain matters.
new GameSession(game);
Player player = new Player();
Spear spear = new Spear();
player.Grab(spear, 0, 0, Creature.Grasp.Shareability.CanOnlyShareWithNonExclusive, 0.5f, true, false);

string line;
for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
{
    Player.InputPackage input = new Player.InputPackage();
    // Keys, canJump 5 and Sleeping false are reset every frame, so each line starts grounded,
    // awake and with nothing held unless it says otherwise.
    Input.HeldKeys.Clear();
    player.canJump = 5;
    player.Sleeping = false;
    foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        switch (word)
        {
            case "left": input.x = -1; break;
            case "right": input.x = 1; break;
            case "up": input.y = 1; break;
            case "down": input.y = -1; break;
            case "air": player.canJump = 0; break;
            case "map": input.mp = true; break;
            case "sleep": player.Sleeping = true; break;
            // A word with a comma is a stick direction: 0.6,-0.8 gives analogueDir (0.6, -0.8);
            // any other unknown word must be a KeyCode name, or Enum.Parse throws.
            case string stick when stick.Contains(','):
                input.analogueDir = new Vector2(float.Parse(stick.Split(',')[0]), float.Parse(stick.Split(',')[1]));
                break;
            default: Input.HeldKeys.Add(Enum.Parse<KeyCode>(word)); break;
        }
    }
    player.input[0] = input;
    player.Update(false);
    spear.Update(false);
    // Gives the type name of each hand's object, or empty when the grasp or its object is null,
    // for example Spear/empty.
    string Hand(int i) => player.grasps[i]?.grabbed?.GetType().Name ?? "empty";
    Console.WriteLine($"frame {frame}: player vel {player.firstChunk.vel}, hands {Hand(0)}/{Hand(1)}, spear {spear.mode} vel {spear.firstChunk.vel}");
}
game.ShutDownProcess();
