// Stand-in for the XInputDotNetPure wrapper, which no package registry serves. It reads the pads
// through Windows' own xinput1_4.dll; where that cannot be loaded, every pad reads as not connected.
using System;
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public enum ButtonState
    {
        Pressed,
        Released
    }

    /// <summary>
    /// The left and right stick presses, which XInputDotNetPure's buttons include, are not read
    /// here.
    /// </summary>
    public struct GamePadButtons
    {
        internal GamePadButtons(ushort bits)
        {
            Start = Read(bits, 0x0010);
            Back = Read(bits, 0x0020);
            LeftShoulder = Read(bits, 0x0100);
            RightShoulder = Read(bits, 0x0200);
            Guide = Read(bits, 0x0400);
            A = Read(bits, 0x1000);
            B = Read(bits, 0x2000);
            X = Read(bits, 0x4000);
            Y = Read(bits, 0x8000);
        }

        public ButtonState Start { get; }
        public ButtonState Back { get; }
        public ButtonState LeftShoulder { get; }
        public ButtonState RightShoulder { get; }
        public ButtonState Guide { get; }
        public ButtonState A { get; }
        public ButtonState B { get; }
        public ButtonState X { get; }
        public ButtonState Y { get; }

        internal static ButtonState Read(ushort bits, int mask)
        {
            return (bits & mask) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }

    public struct GamePadDPad
    {
        internal GamePadDPad(ushort bits)
        {
            Up = GamePadButtons.Read(bits, 0x0001);
            Down = GamePadButtons.Read(bits, 0x0002);
            Left = GamePadButtons.Read(bits, 0x0004);
            Right = GamePadButtons.Read(bits, 0x0008);
        }

        public ButtonState Up { get; }
        public ButtonState Down { get; }
        public ButtonState Left { get; }
        public ButtonState Right { get; }
    }

    /// <summary>
    /// Holds only IsConnected, Buttons and DPad, unlike XInputDotNetPure's state, which also
    /// carries the thumbsticks, triggers and packet number; GetState reads those values but drops
    /// them.
    /// </summary>
    public struct GamePadState
    {
        internal GamePadState(bool isConnected, ushort bits)
        {
            IsConnected = isConnected;
            Buttons = new GamePadButtons(bits);
            DPad = new GamePadDPad(bits);
        }

        public bool IsConnected { get; }
        public GamePadButtons Buttons { get; }
        public GamePadDPad DPad { get; }
    }

    public static class GamePad
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct XINPUT_GAMEPAD
        {
            public ushort wButtons;
            public byte bLeftTrigger;
            public byte bRightTrigger;
            public short sThumbLX;
            public short sThumbLY;
            public short sThumbRX;
            public short sThumbRY;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct XINPUT_STATE
        {
            public uint dwPacketNumber;
            public XINPUT_GAMEPAD Gamepad;
        }

        [DllImport("xinput1_4.dll")]
        private static extern uint XInputGetState(uint dwUserIndex, out XINPUT_STATE pState);

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            try
            {
                XINPUT_STATE state;
                if (XInputGetState((uint)playerIndex, out state) == 0)
                {
                    return new GamePadState(true, state.Gamepad.wButtons);
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
            return new GamePadState(false, 0);
        }
    }
}
