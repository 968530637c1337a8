using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Forms = System.Windows.Forms;
using System.Resources;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using IrrKlang;
using System.Windows.Threading;
using XInputDotNetPure;
using Microsoft.Win32;


namespace FenbeFen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>

    public partial class MainWindow : Window
    {
        /**
         * Unified method that parses the polled values from current
         * connected device - XBOX360 controllers - on RawInput calls.
         * Auxiliary method for determining buttons changes for each player.
         * @param player is the object unique identifier of each controller.
         */
        private void processXInputs(PlayerIndex index)
        {
            // Polled every time any HID raw-input message arrives, so each mapped button re-sends
            // its current state, not only on change; receivers must tolerate repeated true or
            // false.
            GamePadState state = GamePad.GetState(index);
            if (state.IsConnected)
            {
                GamePadButtons buttons = state.Buttons;
                GamePadDPad dpad = state.DPad;
                // ButtonState has only Pressed and Released, so this test always holds; the
                // dictionary lookup is what decides whether anything is sent.
                if(buttons.LeftShoulder == ButtonState.Pressed || buttons.LeftShoulder == ButtonState.Released)
                {
                    string action = null;
                    // Buttons with no entry in this player's map are skipped, so a partial map is
                    // fine.
                    if (this.xInputDevices[index].TryGetValue("LEFT_SHOULDER_BUTTON", out action))
                    {
                        bool state2 = false;
                        if (buttons.LeftShoulder == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(buttons.RightShoulder == ButtonState.Pressed || buttons.RightShoulder == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("RIGHT_SHOULDER_BUTTON", out action))
                    {
                        bool state2 = false;
                        if(buttons.RightShoulder == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(buttons.Guide == ButtonState.Pressed || buttons.Guide == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("GUIDE_BUTTON", out action))
                    {
                        bool state2 = false;
                        if(buttons.Guide == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(buttons.Start == ButtonState.Pressed || buttons.Start == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("START_BUTTON", out action))
                    {
                        bool state2 = false;
                        if(buttons.Start == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(buttons.Back == ButtonState.Pressed || buttons.Back == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("BACK_BUTTON", out action))
                    {
                        bool state2 = false;
                        if(buttons.Back == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(buttons.A == ButtonState.Pressed || buttons.A == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("A_BUTTON", out action))
                    {
                        bool state2 = false;
                        if(buttons.A == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(buttons.B == ButtonState.Pressed || buttons.B == ButtonState.Released)
                {
                    string action = null;
                    if (this.xInputDevices[index].TryGetValue("B_BUTTON", out action))
                    {
                        bool state2 = false;
                        if(buttons.B == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(buttons.X == ButtonState.Pressed || buttons.X == ButtonState.Released)
                {
                    string action = null;
                    if (this.xInputDevices[index].TryGetValue("X_BUTTON", out action))
                    {
                        bool state2 = false;
                        if(buttons.X == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(buttons.Y == ButtonState.Pressed || buttons.Y == ButtonState.Released)
                {
                    string action = null;
                    if (this.xInputDevices[index].TryGetValue("Y_BUTTON", out action))
                    {
                        bool state2 = false;
                        if(buttons.Y == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                // D-pad directions use the same mapping scheme with the DPAD_ names as keys.
                if(dpad.Up == ButtonState.Pressed || dpad.Up == ButtonState.Released)
                {
                    string action = null;
                    if (this.xInputDevices[index].TryGetValue("DPAD_UP", out action))
                    {
                        bool state2 = false;
                        if(dpad.Up == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(dpad.Down == ButtonState.Pressed || dpad.Down == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("DPAD_DOWN", out action))
                    {
                        bool state2 = false;
                        if(dpad.Down == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(dpad.Left == ButtonState.Pressed || dpad.Left == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("DPAD_LEFT", out action))
                    {
                        bool state2 = false;
                        if(dpad.Left == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
                if(dpad.Right == ButtonState.Pressed || dpad.Right == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("DPAD_RIGHT", out action))
                    {
                        bool state2 = false;
                        if(dpad.Right == ButtonState.Pressed)
                        {
                            state2 = true;
                        }
                        this.processFrontendAction(action, state2);
                    }
                }
            }
        }
        /**
         * Unified method that kicks in on the presence of processing 
         * raw device input on the frontend.
         * Auxiliary method for determining connected keyboards to
         * the arcade machines. 
         * @param raw is the object containing state information of connected
         * keyboard in the arcade machine. 
         */
        private void processRawKeyboardInputs(RAWINPUT raw)
        {
            // Input is routed by the physical device handle, so two keyboards can hold different
            // maps for the same key.
            IntPtr deviceHandle = raw.header.hDevice;
            if (keyboardDictionary.ContainsKey(deviceHandle))
            {
                RAWKEYBOARD keyboard = raw.Data.Keyboard;
                ushort virtualKey = keyboard.VKey;
                ushort flags = keyboard.Flags;
                // state is true for key down and false for key up, as derived from the virtual key
                // and the raw flags.
                bool state = getKeyboardInputState(virtualKey, flags);
                // The screensaver countdown is started only on key release and only when a timeout
                // of at least one minute is configured.
                if (!state && screenSaverTimeInMinutes >= 1)
                {
                    screenSaverTimer.Start();
                }
                String action;
                // Unmapped keys on a known keyboard still pass through the screensaver logic but
                // trigger no action.
                if (keyboardDictionary[deviceHandle].TryGetValue(virtualKey, out action))
                {
                    processFrontendAction(action, state);
                }
            }
        }
        /**
         * Unified method that kicks in on the presence of processing 
         * raw device input on the frontend.
         * Auxiliary method for determining mouse buttons for the 
         * arcade frontend.
         * @param raw is the object containing state information of connected
         * mouse in the arcade machine. 
         */
        private void processRawMouseInputs(RAWINPUT raw)
        {
            IntPtr deviceHandle = raw.header.hDevice;
            if (mouseDevices.ContainsKey(deviceHandle))
            {
                RAWMOUSE mouse = raw.Data.mouse;
                uint flags = mouse.ulButtons;
                // ulButtons is compared as a whole value, so each pair of flags stands for down
                // then up of one button; two transitions in a single report match none of these
                // branches and are dropped.
                if (flags == 0x0001u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_1", out action))
                    {
                        processFrontendAction(action, true);
                    }
                }
                if (flags == 0x0002u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_1", out action))
                    {
                        processFrontendAction(action, false);
                    }
                }
                if (flags == 0x0004u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_2", out action))
                    {
                        processFrontendAction(action, true);
                    }
                }
                if (mouse.ulButtons == 0x0008u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_2", out action))
                    {
                        processFrontendAction(action, false);
                    }
                }
                if (mouse.ulButtons == 0x0010u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_3", out action))
                    {
                        processFrontendAction(action, true);
                    }
                }
                if (mouse.ulButtons == 0x0020u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_3", out action))
                    {
                        processFrontendAction(action, false);
                    }
                }
                if (mouse.ulButtons == 0x0040u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_4", out action))
                    {
                        processFrontendAction(action, true);
                    }
                }
                if (mouse.ulButtons == 0x0080u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_4", out action))
                    {
                        processFrontendAction(action, false);
                    }
                }
                if (flags == 0x0100u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_5", out action))
                    {
                        processFrontendAction(action, true);
                    }
                }
                if (flags == 0x0200u)
                {
                    String action = null;
                    if (mouseDevices[deviceHandle].TryGetValue("MOUSE_BUTTON_5", out action))
                    {
                        processFrontendAction(action, false);
                    }
                }
                // The wheel delta is read as signed 16 bits so that downward scrolls come out
                // negative.
                Int16 data = (Int16)mouse.buttonsStr.usButtonData;
                // A report with no wheel delta is treated as movement; only the sign of each axis
                // is used, and a diagonal move can fire both an X and a Y action.
                if (data == 0)
                {
                    String action = null;
                    if (mouse.lLastX < 0 && mouseDevices[deviceHandle].TryGetValue("MOUSE_X_LEFT", out action))
                    {
                        // Movement and wheel actions have no pressed or released state, so null is
                        // passed.
                        processFrontendAction(action, null);
                    }
                    if (mouse.lLastX > 0 && mouseDevices[deviceHandle].TryGetValue("MOUSE_X_RIGHT", out action))
                    {
                        processFrontendAction(action, null);
                    }
                    if (mouse.lLastY < 0 && mouseDevices[deviceHandle].TryGetValue("MOUSE_Y_UP", out action))
                    {
                        processFrontendAction(action, null);
                    }
                    if (mouse.lLastY > 0 && mouseDevices[deviceHandle].TryGetValue("MOUSE_Y_DOWN", out action))
                    {
                        processFrontendAction(action, null);
                    }
                }
                else
                {
                    String action = null;
                    if (data < 0 && mouseDevices[deviceHandle].TryGetValue("MOUSE_WHEEL_DOWN", out action))
                    {
                        processFrontendAction(action, null);
                    }
                    if (data > 0 && mouseDevices[deviceHandle].TryGetValue("MOUSE_WHEEL_UP", out action))
                    {
                        processFrontendAction(action, null);
                    }
                }
            }
        }
        /**
         * Method that resets the screensaver countdown on any input and
         * wakes the frontend up when the screensaver is showing. 
         */
        private void processScreenSaverInput()
        {
            // Any raw input restarts the idle countdown when a timeout is configured.
            if (screenSaverTimeInMinutes >= 1)
            {
                screenSaverTimer.Restart();
            }
            // Waking undoes what calculateScreenSaver did, but the frontend resumes only if no
            // menu is open.
            if (screenSaver)
            {
                calculateTime(true);
                chooseRampageCharacter(false);
                if (!menuOpen)
                {
                    resumeFrontend();
                }
                screenSaver = false;
                ScreensaverEndStoryboard.Begin();
            }
        }

        private bool interruptShutDownSequence()
        {
            // While a shutdown is in progress or pending, input is swallowed; the knife animation
            // plays at most once until canThrowKnife is set again elsewhere.
            if (shutdownSequenceActivated || haggarInDanger || shutdown)
            {
                // When the system has paused, input is not swallowed here, so the caller handles
                // it normally.
                if (!pausedBySystem)
                {
                    if (canThrowKnife)
                    {
                        KnifeStoryboard.Begin();
                        canThrowKnife = false;
                    }
                    return true;
                }
            }
            return false;
        }

        private bool interruptVersusScreen()
        {
            // The versus screen can be skipped only after its sound has played for at least one
            // second and no menu is open.
            if (versusSoundInstance != null && !menuOpen && versusSoundInstance.PlayPosition >= 1000)
            {
                versusSoundInstance.Stop();
                return true;
            }
            return false;
        }

        public void ProcessInputCommand(System.Windows.Forms.Message message)
        {
            // First call with a null buffer only asks for the needed size in dwSize; the second
            // call fills the buffer.
            uint dwSize = 0;

            //First for pins about checking received input device type
            GetRawInputData(
                    message.LParam,
                    0x10000003, //RID_INPUT
                    IntPtr.Zero, 
                    ref dwSize,
                    (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER))
                );

            IntPtr buffer = Marshal.AllocHGlobal((int)dwSize);
            try
            {
                // A read whose byte count differs from the reported size is ignored, and the
                // buffer is still freed.
                if (GetRawInputData(
                    message.LParam, 
                    0x10000003, 
                    buffer, 
                    ref dwSize,
                    (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER))) == dwSize)
                {
                    RAWINPUT raw = (RAWINPUT)Marshal.PtrToStructure(buffer, typeof(RAWINPUT));
                    //keyboard
                    if (raw.header.dwType == 1)
                    {
                        processRawKeyboardInputs(raw);
                    }
                    //mouse
                    if (raw.header.dwType == 0)
                    {
                        processRawMouseInputs(raw);
                    }
                    //hid, the XBOX360 controllers
                    if (raw.header.dwType == 2) 
                    {
                        // The HID report itself is not parsed; every mapped XInput pad is polled
                        // instead, so one pad's message also re-sends the state of all the others.
                        PlayerIndex index0 = PlayerIndex.One;
                        if (xInputDevices.ContainsKey(index0))
                        {
                            processXInputs(index0);
                        }
                        PlayerIndex index1 = PlayerIndex.Two;
                        if (xInputDevices.ContainsKey(index1))
                        {
                            processXInputs(index1);
                        }
                        PlayerIndex index2 = PlayerIndex.Three;
                        if (xInputDevices.ContainsKey(index2))
                        {
                            processXInputs(index2);
                        }
                        PlayerIndex index3 = PlayerIndex.Four;
                        if (xInputDevices.ContainsKey(index3))
                        {
                            processXInputs(index3);
                        }
                    }
                    // Runs for every raw input of any type, including mouse movement, so any input
                    // resets the idle timer.
                    processScreenSaverInput();
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        private static DeviceType GetDevice(int param)
        {
            // The high word of the parameter is masked to the device bits, and any value other
            // than the OEM or mouse bits counts as a key.
            int device = ((ushort)(param >> 16)) & FAPPCOMMAND_MASK;
            switch (device)
            {
                case 0x1000:
                    return DeviceType.OEM;
                case 0x8000:
                    return DeviceType.Mouse;
                default:
                    return DeviceType.Key;
            }
        }

        public void ProcessMessage(System.Windows.Forms.Message message)
        {
            //Since there is no window message specific for raw keyboard
            //input, we need to check through all the window messages
            //In out case we are only interested raw inputs.
            int param = message.Msg;
            // Every window message comes through here, and only WM_INPUT goes on to raw-input
            // parsing.
            if (param == WM_INPUT)
            {
                ProcessInputCommand(message);
            }
        }

        private static String GetDeviceType(int device)
        {
            switch (device)
            {
                case 0: return "MOUSE";
                case 1: return "KEYBOARD";
                case 2: return "HID";
                default: return "UNKNOWN";
            }
        }

        private void calculateScreenSaver()
        {
            // The elapsed milliseconds are compared straight against screenSaverTimeInMinutes with
            // no unit conversion.
            if (screenSaverTimer.ElapsedMilliseconds > screenSaverTimeInMinutes)
            {
                pauseFrontend();
                screenSaver = true;
                ScreensaverStartStoryboard.Begin();
            }
        }

        private ImageBrush getGameSnapshot(string screenThumbnailName, string displayType)
        {
            BitmapImage bitmapImage = new BitmapImage();
            ImageBrush gameBrush = new ImageBrush();

            try
            {
                bitmapImage.BeginInit();
                // A name with no colon is taken as relative to the application path; a colon marks
                // an absolute path with a drive letter.
                if (!screenThumbnailName.Contains(":"))
                {
                    bitmapImage.UriSource = new Uri(this.path + "\\"+screenThumbnailName);
                }
                else
                {
                    bitmapImage.UriSource = new Uri(screenThumbnailName);
                }
                // OnLoad reads the whole file during EndInit, so the file is not held open and the
                // image can be frozen.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                //Ignore color profiles is needed for include the latest graphic
                //designed there are some performance issues on large images.
                bitmapImage.CreateOptions |= BitmapCreateOptions.IgnoreColorProfile;
                // Decoding at the target width bounds memory use; other display types, including
                // the empty string, use the snapshot width.
                switch( displayType )
                {
                    case "marquee":
                        bitmapImage.DecodePixelWidth = Convert.ToInt32 (marqueeWindowWidth);
                        break;
                    case "flyer":
                        bitmapImage.DecodePixelWidth = Convert.ToInt32 (flyerWindowWidth);
                        break;
                    case "instruction":
                        bitmapImage.DecodePixelWidth = Convert.ToInt32 (instructionWindowWidth);
                        break;
                    default:
                        bitmapImage.DecodePixelWidth = Convert.ToInt32(snapShotWidth);
                        break;
                }
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            }
            catch (Exception ex)
            {
                // Any load failure, such as a missing file or a bad image, gives null, so callers
                // must accept a null brush.
                bitmapImage = null;
                gameBrush = null;
                return null;
            }

            gameBrush.ImageSource = bitmapImage;

            RenderOptions.SetCachingHint(gameBrush, CachingHint.Cache);

            // The brush is frozen, so it can no longer be changed and can be shared across
            // threads.
            gameBrush.Freeze();

            return gameBrush;
        }

        private void renderDecision()
        {
            // temporaryChampion: 0 and 1 mean a single winner, -1 a double KO, and -2 no KO when
            // time ran out.
            switch (this.temporaryChampion)
            {
                default:
                    return;
                case 0:
                    {
                        this.WinnerRectangle.Visibility = Visibility.Visible;
                        this.winnerTextTimer.Start();
                        this.showWinnerText = true;
                        return;
                    }
                case -1:
                    {
                        //Delay for giving a little more screen time for shown the animations
                        //before calling for rematch. 
                        if (victoryTimer.ElapsedMilliseconds <= 3500)
                        {
                            return;
                        }
                        victoryTimer.Stop();
                        victoryTimer.Reset();
                        // Clearing decidingWinner and setting decisionMade ends the decision phase
                        // so the caller does not run it again.
                        decidingWinner = false;
                        decisionMade = true;
                        RematchStartStoryboard.Begin();
                        return;
                    }
                case -2:
                    {
                        //Delay for giving a little more screen time for shown the animations
                        //before calling for rematch.
                        if (victoryTimer.ElapsedMilliseconds <= 3500)
                        {
                            return; 
                        }
                        victoryTimer.Stop();
                        victoryTimer.Reset();
                        decidingWinner = false;
                        decisionMade = true;
                        RematchStartStoryboard.Begin();
                        return;
                    }
                case 1:
                    {
                        this.WinnerRectangle.Visibility = Visibility.Visible;
                        this.winnerTextTimer.Start();
                        this.showWinnerText = true;
                        return;
                    }

            }
        }

        private void makeFightDecision()
        {
            // The decision waits at least 100 ms after decisionTimer starts so the states of both
            // fighters have settled.
            if (decisionTimer.ElapsedMilliseconds <= 100)
            {
                return;
            }
            decisionTimer.Stop();
            decisionTimer.Reset();
            // we use a temporaryChampion variable to wait for the 
            // character animations to finish. 
            if ((rtypeDestroyed || this.rtypeShipState == rtypeState.dead) &&
                (this.georgeState == rampageState.burning || this.georgeState == rampageState.falling
               || this.georgeState == rampageState.dead))
            {
                temporaryChampion = -1;
            }
            else if (rtypeDestroyed || this.rtypeShipState == rtypeState.dead)
            {
                temporaryChampion = 0;
                // champion is set only when there is one winner; a double KO or draw leaves the
                // previous champion in place.
                champion = 0;
            }
            else if ((georgeState == rampageState.dead || georgeState == rampageState.falling
                    || georgeState == rampageState.burning))
            {
                temporaryChampion = 1;
                champion = 1;
            }
            else
            {
                temporaryChampion = -2;
            }
            // Outcomes are applied only after waitForDeathAnimations sees the end states the
            // chosen outcome needs.
            waitingForDeathAnimations = true;
        }

        private void waitForDeathAnimations()
        {
            switch (this.temporaryChampion)
            {
                default:
                    return;
                case 0:
                    {
                        // Player 0 wins only after the ship has both reached the dead state and
                        // been destroyed.
                        if (this.rtypeShipState == rtypeState.dead && rtypeDestroyed)
                        {
                            this.waitingForDeathAnimations = false;
                            this.provisionDecision();
                            return;
                        }
                        return;
                    }
                case -1:
                    {
                        // A double KO also waits for the screen shake to stop so the banner does
                        // not appear during the shake.
                        if (georgeState == rampageState.dead &&
                            !screenShaking && this.rtypeShipState == rtypeState.dead && rtypeDestroyed
                            )
                        {
                            this.waitingForDeathAnimations = false;
                            // The visibility checks keep a repeated call from showing the banner
                            // again or, for a draw, from stopping sounds again.
                            if (DoubleKODecision.Visibility == System.Windows.Visibility.Hidden)
                            {
                                DoubleKODecision.Visibility = System.Windows.Visibility.Visible;
                            }
                            this.victoryTimer.Start();
                            this.provisionDecision();
                            return;
                        }
                        return;
                    }
                case -2:
                    {
                        // A draw goes ahead only while neither fighter is dying or dead; if one
                        // starts dying in the meantime, this case waits indefinitely.
                        if (georgeState != rampageState.dead && this.rtypeShipState != rtypeState.dead &&
                            !rtypeDestroyed &&
                            georgeState != rampageState.falling && georgeState != rampageState.burning)
                        {
                            this.waitingForDeathAnimations = false;
                            //The usual way of setting viewbox does not
                            //work for drawgames or we were not able to discern
                            //why it doesn't. 
                            FirstDigitImage.Viewbox = numberRects[0];
                            // Both digits show numberRects[0], so the timer reads 00 at a draw.
                            SecondDigitImage.Viewbox = numberRects[0];
                            if (DrawGameRectangle.Visibility == System.Windows.Visibility.Hidden)
                            {
                                this.engine.StopAllSounds();
                                DrawGameRectangle.Visibility = System.Windows.Visibility.Visible;
                            }
                            this.victoryTimer.Start();
                            this.provisionDecision();
                            return;
                        }
                        return;
                    }
                case 1:
                    {
                        if (this.georgeState == rampageState.dead && !this.screenShaking)
                        {
                            this.waitingForDeathAnimations = false;
                            this.provisionDecision();
                        }
                        return;
                    }
            }
        }

        private void provisionDecision()
        {
            // Pausing all sounds before stopping the music ensures nothing plays over the victory
            // ditty.
            this.engine.SetAllSoundsPaused(true);
            if (music)
            {
                if (guileMusicInstance != null)
                {
                    guileMusicInstance.Stop();
                    guileMusicInstance = null;
                }
                if (guileFastMusicInstance != null)
                {
                    guileFastMusicInstance.Stop();
                    guileFastMusicInstance = null;
                }
            }
            this.pauseFrontend();
            // Each rampage character has its own winner-text frame: 0, 2 or 4 for characters 0, 1,
            // 2; player 1 uses 6. Other character values keep the earlier frame.
            if (this.temporaryChampion == 0)
            {
                switch (rampageCharacterChoice)
                {
                    case 0:
                        winnerTextFrameToDisplay = 0;
                        break;
                    case 1:
                        winnerTextFrameToDisplay = 2;
                        break;
                    case 2:
                        winnerTextFrameToDisplay = 4;
                        break;
                }
                this.playVictoryDitty();
            }
            if (this.temporaryChampion == 1)
            {
                winnerTextFrameToDisplay = 6;
                this.playVictoryDitty();
            }
            this.celebratingVictory = true;
            // renderDecision is called once here, but for -1 and -2 it returns early until 3.5 s
            // have passed, so it must also be polled while celebratingVictory is set.
            this.renderDecision();
        }

        private void timeOverDecision()
        {
            Double oneWidth = One.Width;
            Double twoWidth = Two.Width;
            // Health bars of equal width count as a draw that must still be decided; otherwise the
            // player with the shorter bar is destroyed.
            if (twoWidth == oneWidth)
            {
                this.decidingWinner = true;
                decisionTimer.Start();
            }
            else if (oneWidth > twoWidth)
            {
                this.destroyRtype();
            }
            else
            {
                this.destroyGeorge("suicide");
            }
            FirstDigitImage.Viewbox = numberRects[0];
            SecondDigitImage.Viewbox = numberRects[0];
        }

        private void roundCountdown()
        {
            //If at least 800 milliseconds have elapsed
            //we decrease the timecount by one.
            if (roundTimer.ElapsedMilliseconds >= 800)
            {
                roundDuration--;
                string roundDurationString = roundDuration.ToString();
                string tensColumn = string.Empty;
                string unitsColumn = string.Empty;
                // Splits the count into two digits; for example 47 gives 4 and 7, and 7 gives 0
                // and 7.
                if (roundDuration >= 10)
                {
                    tensColumn = roundDurationString.Substring(0, 1);
                    unitsColumn = roundDurationString.Substring(1, 1);
                }
                else
                {
                    tensColumn = "0";
                    unitsColumn = roundDurationString;
                }
                // asign values to current display columns.
                currentDigitOne = Convert.ToInt32(tensColumn);
                currentDigitTwo = Convert.ToInt32(unitsColumn);
                //and set the viewbox coordinates for the specified digit.
                if (roundDuration >= 15)
                {
                    if (blueNumbers)
                    {
                        FirstDigitImage.Viewbox = altNumberRects[currentDigitOne];
                        SecondDigitImage.Viewbox = altNumberRects[currentDigitTwo];
                    }
                    else
                    {
                        FirstDigitImage.Viewbox = numberRects[currentDigitOne];
                        SecondDigitImage.Viewbox = numberRects[currentDigitTwo];
                    }
                }
                //When time reaches 0 in the round use the current life total
                //to declare a winner. 
                roundTimer.Reset();
                // The timer runs through 0 and acts at -1, so 0 stays on screen for a full tick.
                // The count is reset to 99 before the decision so a draw can restart cleanly.
                if (roundDuration == -1)
                {
                    //reset total time in case this was a draw.
                    roundDuration = 99;
                    this.timeOverDecision();
                }
                else
                {
                    //if there is more time continue with the game, 
                    roundTimer.Start();
                }
                return;
            }
        }

        private void styleGameListTextBlocks()
        {
            UIElementCollection children = GameList.Children;
            for (int i = 0; i < numberOfListItems; i++)
            {
                // Assumes GameList holds exactly numberOfListItems TextBlocks, as added by
                // addGameListTextBlocks, before anything else.
                TextBlock gameTitle = (TextBlock)children[i];
                if (i == menuHalfWayPoint)
                {
                    // timeCode chooses the colour scheme: 2 leaves backgrounds unset, and 0 gives
                    // blue text on the unselected rows.
                    if (timeCode == 2)
                    {
                        gameTitle.Background = null;
                        gameTitle.Foreground = yellowBrush;
                    }
                    else
                    {
                        gameTitle.Foreground = yellowBrush;
                        gameTitle.Background = transparentBlueBrush;
                    }

                }
                else
                {
                    if (timeCode != 2)
                    {
                        gameTitle.Background = transparentBrush;
                    }
                    if (timeCode != 0)
                    {
                        gameTitle.Foreground = whiteBrush;
                    }
                    else
                    {
                        gameTitle.Foreground = blueBrush;
                    }
                }
            }
        }

        private void addGameListTextBlocks()
        {
            // Rows after the selected middle row move down by the extra height of the selected
            // row. For example, selected 40 and unselected 30 with a margin of 2 put row 5 at
            // 5*30+10+5*2 = 170.
            Double extraSpaceInSelectedGame = this.selectedGameHeight - this.unselectedGameHeight;
            for (int i = 0; i < numberOfListItems; i++)
            {
                TextBlock gameTitle = new TextBlock();

                gameTitle.Width = GameList.Width;
                gameTitle.Text = string.Empty;
                gameTitle.FontFamily = this.gameListFont;
                gameTitle.FontWeight = System.Windows.FontWeights.Bold;
                gameTitle.TextAlignment = this.gameListAlignment;
                gameTitle.ClipToBounds = true;
                if (i == menuHalfWayPoint)
                {
                    gameTitle.Padding = this.selectedGamePadding;
                    gameTitle.FontSize = this.selectedGameFontSize;
                    Canvas.SetTop(gameTitle, i * this.unselectedGameHeight + i * this.individualExtraMargin);
                }
                else
                {
                    if (i > menuHalfWayPoint)
                    {
                        gameTitle.Padding = this.gamePadding;
                        gameTitle.FontSize = this.gameFontSize;
                        Canvas.SetTop(gameTitle, i * this.unselectedGameHeight + extraSpaceInSelectedGame +
                                                 i * this.individualExtraMargin);
                    }
                    else
                    {
                        gameTitle.Padding = this.gamePadding;
                        gameTitle.FontSize = this.gameFontSize;
                        Canvas.SetTop(gameTitle, i * this.unselectedGameHeight + i * this.individualExtraMargin);
                    }
                }
                GameList.Children.Add(gameTitle);
            }

        }

        private Uri validateUri(string xmlPath)
        {
            //uses a xml string to create a usable path for our
            //marquee and instruction thumbnails.
            if (String.IsNullOrWhiteSpace(xmlPath))
            {
                return null;
            }
            Uri uriPath = null;
            // Uses the same colon rule as getGameSnapshot: a name with no colon is relative to the
            // application path.
            if (!xmlPath.Contains(":"))
            {
                uriPath = new Uri(this.path + "\\" + xmlPath);
            }
            else
            {
                uriPath = new Uri(xmlPath);
            }
            if (!String.IsNullOrWhiteSpace(uriPath.LocalPath))
            {
                // Returns a URI only for an existing file; an empty entry or a missing file gives
                // null.
                if (File.Exists(uriPath.LocalPath))
                {
                    return uriPath;
                }
                return null;
            }
            return null;
        }

        private void populateCategories()
        {
            try
            {
                // A missing or malformed categories.xml, or a category with no title, list or
                // thumbnail element, throws and is swallowed below. The arrays may then already be
                // replaced and only partly filled.
                var categoryElements = XDocument
               .Load(this.path + "\\categories.xml")
               .Root
               .Elements("category")
               .ToArray();
                int size = categoryElements.Count();
                this.categories = new string[size];
                this.categoryLists = new string[size];
                this.categoryMarquees = new ImageBrush[size];
                this.categoryFlyers = new ImageBrush[size];
                this.categoryInstructions = new ImageBrush[size];
                this.categoryThumbnails = new ImageBrush[size];
                this.categoryVideoUrls = new Uri[size];
                for (int i = 0; i < size; i++)
                {
                    this.categories[i] = categoryElements[i].Element("title").Value;
                    this.categoryLists[i] = categoryElements[i].Element("list").Value;
                    this.categoryThumbnails[i] = getGameSnapshot(categoryElements[i].Element("thumbnail").Value, string.Empty);
                    var videoElement = categoryElements[i].Element("video");
                    if (videoElement != null)
                    {
                        this.categoryVideoUrls[i] = this.validateUri(videoElement.Value);
                    }
                    if (marqueeDisplay)
                    {
                        var marqueeElement = categoryElements[i].Element("marquee");
                        // An absent element leaves the array slot at its default of null, the same
                        // as an empty value.
                        if (marqueeElement != null)
                        {
                            if (!String.IsNullOrWhiteSpace(marqueeElement.Value))
                            {
                                this.categoryMarquees[i] = getGameSnapshot(marqueeElement.Value, "marquee");
                            }
                            else
                            {
                                this.categoryMarquees[i] = null;
                            }
                        }
                    }
                    if (flyerDisplay)
                    {
                        var flyerElement = categoryElements[i].Element("flyer");
                        if (flyerElement != null)
                        {
                            if (!String.IsNullOrWhiteSpace(flyerElement.Value))
                            {
                                this.categoryFlyers[i] = getGameSnapshot(flyerElement.Value, "flyer");
                            }
                            else
                            {
                                this.categoryFlyers[i] = null;
                            }
                        }
                    }
                    if (instructionDisplay)
                    {
                        var instructionElement = categoryElements[i].Element("instruction");
                        if (instructionElement != null)
                        {
                            if (!String.IsNullOrWhiteSpace(instructionElement.Value))
                            {
                                this.categoryInstructions[i] = getGameSnapshot(instructionElement.Value, "instruction");
                            }
                            else
                            {
                                this.categoryInstructions[i] = null;
                            }
                        }
                    }
                }
                // totalCategories holds the last valid index, not the count, so it is -1 when the
                // file has no categories.
                this.totalCategories = size - 1;
                this.totalList = this.totalCategories;
            }
            catch (Exception ex)
            {

            }

        }
    }
}
