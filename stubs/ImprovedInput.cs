// Small replacement for the keybind library (ImprovedInput): registered keybinds read from the
// engine's held keys.
using System.Collections.Generic;
using UnityEngine;

namespace ImprovedInput
{
    public class PlayerKeybind
    {
        private static readonly Dictionary<string, PlayerKeybind> keybinds = new Dictionary<string, PlayerKeybind>();

        public string Description;
        public bool SleepSuppressed;
        public bool MapSuppressed;
        internal KeyCode KeyboardPreset;
        internal KeyCode GamepadPreset;

        public static PlayerKeybind Register(string id, string mod, string name, KeyCode keyboardPreset, KeyCode gamepadPreset)
        {
            PlayerKeybind keybind = new PlayerKeybind { KeyboardPreset = keyboardPreset, GamepadPreset = gamepadPreset };
            // Throws an ArgumentException when the id is already registered.
            keybinds.Add(id, keybind);
            return keybind;
        }
    }

    public static class PlayerKeybindExtensions
    {
        public static bool IsPressed(this Player player, PlayerKeybind keybind)
        {
            if ((keybind.MapSuppressed && player.input[0].mp) || (keybind.SleepSuppressed && player.Sleeping))
            {
                return false;
            }
            // Only the two preset keys are read here; ImprovedInput reads the keys the player has
            // bound, which can be rebound.
            return Input.GetKey(keybind.KeyboardPreset) || Input.GetKey(keybind.GamepadPreset);
        }
    }
}
