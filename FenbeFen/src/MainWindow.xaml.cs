/*
 * Runs a full-screen arcade frontend in a WPF window: a list of games or categories shown over an
 * animated background scene in which a seat-one monster and a seat-two ship fight, with a
 * time-of-day sky, a shutdown sequence and a screensaver. The constructor reads config.xml, sizes
 * and rotates the content, loads art and sounds and builds the list rows; window_Loaded then loads
 * the categories and the first games list and attaches frontendLoop to every rendered frame. Raw
 * input from keyboards, mice and XInput pads arrives as WM_INPUT through windowMessageHook and is
 * mapped per device to action names. processFrontendAction records those actions in the shared
 * frontendInputs table. frontendLoop reads that table once per frame, hands the frame to one mode
 * (running game, menu, fight, shutdown, screensaver or list) and animates the scene. It then ages
 * every key state, so a press counts only in the first frame it is seen.
 */
using System;
using System.Collections.Generic;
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
        #region Fields
        // Program folder, sound engine and the root of config.xml; the constructor sets them.
        private string path;
        /// <summary>
        /// Every sound in this file is played, paused or stopped through this one engine, so
        /// StopAllSounds and SetAllSoundsPaused reach music, effects and victory ditties alike.
        /// </summary>
        private ISoundEngine engine;
        /// <summary>
        /// The root element of config.xml, kept after the constructor loads the document; the
        /// document itself is not kept.
        /// </summary>
        private System.Xml.XmlNode configNode;

        // Settings read by readConfigFile
        private FontFamily gameListFont = new FontFamily("Arial");
        /// <summary>
        /// The font and the alignment are applied only when addGameListTextBlocks builds the rows,
        /// after readConfigFile, so a later change does not reach rows that already exist.
        /// </summary>
        private TextAlignment gameListAlignment = TextAlignment.Center;
        /// <summary>
        /// When false, the constructor removes the window frame and turns off resizing.
        /// </summary>
        private bool displayWindowsBorder = false;
        /// <summary>
        /// Starts as the primary screen's size and may be replaced by readConfigFile. It becomes
        /// the window's outer size; width and height hold the same values, swapped for a 90 or 270
        /// degree rotation.
        /// </summary>
        private double configResolutionX;
        private double configResolutionY;
        private bool displayExitItemInMenu = true;
        /// <summary>
        /// Chooses RIDEV_INPUTSINK in OnSourceInitialized, so raw input keeps arriving while
        /// another window has the focus.
        /// </summary>
        private bool globalInputs = false;
        private double textScaleMultiplier = 1;
        /// <summary>
        /// When set, window_Loaded confines the system cursor to the window's bounds.
        /// </summary>
        private bool mouseCursorTrapped = false;
        private double videoVolume = 0.5;
        private double minimumVolume = 0;
        private string marqueeDisplayName = string.Empty;
        private string flyerDisplayName = string.Empty;
        private string instructionDisplayName = string.Empty;
        // readConfigFile multiplies the minutes of the setting by 60000; 0 means off.
        private double screenSaverTimeInMilliseconds = 0;
        /// <summary>
        /// The number of milliseconds after launchInputDelayTimer starts during which frontendLoop
        /// drops every press; 0 ends that period at once.
        /// </summary>
        private int launchInputDelay = 0;
        private bool stretch = false;
        private bool snapshotFlicker = false;
        /// <summary>
        /// The title of the category to open first; window_Loaded falls back to index 0 when no
        /// title equals it.
        /// </summary>
        private string defaultCategory = string.Empty;
        /// <summary>
        /// Hides the press-start art in the constructor. In frontendLoop it also keeps a falling or
        /// burning monster from holding back a chosen shutdown.
        /// </summary>
        private bool freeForAll = false;
        /// <summary>
        /// Degrees applied as a RotateTransform to the window content; only 90 and 270 swap the
        /// content's width and height.
        /// </summary>
        private int screenRotation = 0;
        private bool music = false;
        /// <summary>
        /// Picks the numbered press-start image, e.g. edition 2 loads pressstart2.png.
        /// </summary>
        private int streetFighterEdition = 1;
        private int streetFighterEditionAnimation = 1;
        private bool renderCategories = false;
        /// <summary>
        /// With letterbox, the window is maximised and the content keeps its configured size,
        /// centred inside it.
        /// </summary>
        private bool letterbox = false;
        /// <summary>
        /// When set, the constructor gives the window an empty cursor.
        /// </summary>
        private bool hideMouseCursor = false;
        // 0 landscape, 1 portrait; picks the art set by file name.
        private int portraitModeIndex = 0;

        // Screen size and scale (1920x1080 at multiplier 1)
        private double width = 1920;
        private double height = 1080;
        /// <summary>
        /// Content width divided by the design width, which is 1920 in landscape and 1080 in
        /// portrait. Example: 1280-wide landscape content gives 1280 / 1920 = 0.667. textMultiplier
        /// takes the same value.
        /// </summary>
        private double resolutionXMultiplier = 1;
        private double textMultiplier = 1;
        /// <summary>
        /// Passed to every ImageLoading.loadImageBrush call in this file.
        /// </summary>
        private int integerMultiplier = 1;
        private double baseFontSize = 40;

        // Inputs
        private Dictionary<IntPtr, Dictionary<ushort, string>> keyboardDictionary = new Dictionary<IntPtr, Dictionary<ushort, string>>();
        /// <summary>
        /// Maps a raw mouse handle to a map from input names such as MOUSE_BUTTON_1 or
        /// MOUSE_WHEEL_UP to action names.
        /// </summary>
        private Dictionary<IntPtr, Dictionary<string, string>> mouseDevices = new Dictionary<IntPtr, Dictionary<string, string>>();
        /// <summary>
        /// Maps an XInput player slot to a map from button names such as A_BUTTON or DPAD_UP to
        /// action names. ProcessInputCommand polls only the slots that are keys here.
        /// </summary>
        private Dictionary<PlayerIndex, Dictionary<string, string>> xInputDevices = new Dictionary<PlayerIndex, Dictionary<string, string>>();
        /// <summary>
        /// The one table that every device writes and frontendLoop reads. The constructor fills it
        /// with 16 entries, RAMPAGE_ and RTYPE_ each joined with eight actions;
        /// processFrontendAction ignores any other name.
        /// </summary>
        private Dictionary<string, frontendKeyState> frontendInputs = new Dictionary<string, frontendKeyState>();
        /// <summary>
        /// While this runs and shows less than launchInputDelay milliseconds, frontendLoop treats
        /// all input as dead.
        /// </summary>
        private System.Diagnostics.Stopwatch launchInputDelayTimer = new System.Diagnostics.Stopwatch();

        // Games list
        private string gamesListFile;
        /// <summary>
        /// Set before a games list loads; frontendLoop drops every press while it is true.
        /// </summary>
        private bool awaitingAsync = false;
        /// <summary>
        /// titles through postArgs are parallel arrays indexed by list position, with totalGames as
        /// the last valid index.
        /// </summary>
        private string[] titles;
        private ImageBrush[] snapShots;
        private ImageBrush[] marquees;
        private ImageBrush[] flyers;
        private ImageBrush[] instructions;
        private Uri[] videoUrls;
        private string[] directories;
        private string[] binaries;
        private string[] args;
        private bool[] killChoice;
        private string[] preDirectories;
        private string[] preBinaries;
        private string[] preArgs;
        private string[] postDirectories;
        private string[] postBinaries;
        private string[] postArgs;
        // Last valid index, not the count; -1 is an empty list.
        private int totalGames = -1;
        /// <summary>
        /// The last valid index of the list on screen. populateCategories sets it to the category
        /// count minus one, and frontendLoop skips manageGameList while it is -1.
        /// </summary>
        private int totalList = -1;
        /// <summary>
        /// Position of the highlighted entry in the current list.
        /// </summary>
        private int selectedGameIndex = 0;
        // -1 so that the first render is never taken for an unchanged index.
        private int lastGameIndex = -1;
        private bool gameListRendered = false;
        private System.Diagnostics.Stopwatch gameListTimer = new System.Diagnostics.Stopwatch();
        // List repeat delay in ms; it shrinks by timeToChangeScale while a move is held and goes
        // back to defaultTimeToChange when none is.
        private const int defaultTimeToChange = 300;
        private int timeToChange = defaultTimeToChange;
        private int timeToChangeScale = 40;
        private int defaultItemsToPage = 1;
        private int currentItemsToPage = 1;
        /// <summary>
        /// The number of TextBlocks that addGameListTextBlocks creates in GameList.
        /// styleGameListTextBlocks walks the same count and casts each child, so the two must
        /// agree.
        /// </summary>
        private int numberOfListItems;
        /// <summary>
        /// Index of the row that shows the selected game; that row gets the larger font, the larger
        /// padding and the highlight.
        /// </summary>
        private int menuHalfWayPoint;
        /// <summary>
        /// selectedGameHeight minus unselectedGameHeight is the extra space that moves every row
        /// below the selected one further down.
        /// </summary>
        private double selectedGameHeight;
        private double unselectedGameHeight;
        /// <summary>
        /// The gap added per row, so row i is offset by i times this value.
        /// </summary>
        private double individualExtraMargin;
        private double selectedGameFontSize;
        private double gameFontSize;
        private Thickness selectedGamePadding;
        private Thickness gamePadding;
        private ImageBrush versusThumbnailImage;

        // Categories
        private bool categorySelection = false;
        private string[] categories;
        private string[] categoryLists;
        private ImageBrush[] categoryThumbnails;
        private ImageBrush[] categoryMarquees;
        private ImageBrush[] categoryFlyers;
        private ImageBrush[] categoryInstructions;
        private Uri[] categoryVideoUrls;
        /// <summary>
        /// The last valid category index; it stays -1 until populateCategories finishes reading at
        /// least one category.
        /// </summary>
        private int totalCategories = -1;

        // Secondary displays
        private bool marqueeDisplay = false;
        private bool flyerDisplay = false;
        private bool instructionDisplay = false;
        private SecondaryWindow marqueeWindow;
        private SecondaryWindow flyerWindow;
        private SecondaryWindow instructionWindow;
        /// <summary>
        /// Used as DecodePixelWidth when getGameSnapshot loads marquee art, so the image is decoded
        /// at this width rather than at full size.
        /// </summary>
        private double marqueeWindowWidth;
        private double flyerWindowWidth;
        private double instructionWindowWidth;

        // Video preview (durations and length in ms)
        private bool isVideoPlaying = false;
        private bool videoFading = false;
        private bool videoMaterializing = false;
        // 0 while the length of the current video is not known.
        private double videoLength = 0;
        private int videoFadeInDuration = 1000;
        private int videoFadeOutDuration = 1000;
        private System.Diagnostics.Stopwatch videoFadeInStopwatch = new System.Diagnostics.Stopwatch();
        private System.Diagnostics.Stopwatch videoFadeOutStopwatch = new System.Diagnostics.Stopwatch();
        private Storyboard videoFadeInStoryboard = new Storyboard();
        private Storyboard videoFadeOutStoryboard = new Storyboard();
        /// <summary>
        /// The decode width for snapshots, and for any displayType other than marquee, flyer or
        /// instruction.
        /// </summary>
        private double snapShotWidth;
        private double snapShotHeight;

        // Frontend state
        private bool itsGoTime = false;
        /// <summary>
        /// Stops animateAttractScene in every frame, and makes interruptShutDownSequence return
        /// false.
        /// </summary>
        private bool pausedBySystem = false;
        /// <summary>
        /// While the menu is open, frontendLoop sends frames to manageMainMenu, and the menu action
        /// closes it.
        /// </summary>
        private bool menuOpen = false;
        private int selectedMenuIndex = 0;
        // Last menu index, not the count.
        private int totalMenuItems;
        /// <summary>
        /// Set by calculateScreenSaver; processScreenSaverInput clears it on the next parsed input.
        /// </summary>
        private bool screenSaver = false;
        /// <summary>
        /// Measures idle time. processScreenSaverInput restarts it on each input, and
        /// calculateScreenSaver starts the screensaver once it passes
        /// screenSaverTimeInMilliseconds.
        /// </summary>
        private System.Diagnostics.Stopwatch screenSaverTimer = new System.Diagnostics.Stopwatch();
        private SolidColorBrush yellowBrush = Brushes.Yellow;
        private SolidColorBrush whiteBrush = Brushes.White;
        private SolidColorBrush blueBrush = Brushes.Blue;
        private SolidColorBrush transparentBrush = Brushes.Transparent;
        /// <summary>
        /// Frozen, so the one shared brush cannot be changed through any row that uses it. Alpha
        /// 128 of 255 makes the highlight about half transparent.
        /// </summary>
        private SolidColorBrush transparentBlueBrush = (SolidColorBrush)new SolidColorBrush(Color.FromArgb(128, 0, 64, 192)).GetCurrentValueAsFrozen();

        // Time of day: 0 morning, 1 sunset, 2 night
        private int timeCode = 0;
        /// <summary>
        /// Each tick calls calculateTime(true); window_Loaded attaches the handler and starts the
        /// timer.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timeCodeTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMinutes(1) };
        private Color morningSkyColor1 = Color.FromRgb(66, 133, 214);
        private Color morningSkyColor2 = Color.FromRgb(90, 156, 226);
        private Color morningSkyColor3 = Color.FromRgb(118, 177, 235);
        private Color morningSkyColor4 = Color.FromRgb(150, 198, 242);
        private Color morningSkyColor5 = Color.FromRgb(182, 219, 248);
        private Color sunsetSkyColor1 = Color.FromRgb(72, 52, 120);
        private Color sunsetSkyColor2 = Color.FromRgb(128, 64, 132);
        private Color sunsetSkyColor3 = Color.FromRgb(196, 88, 110);
        private Color sunsetSkyColor4 = Color.FromRgb(236, 128, 72);
        private Color sunsetSkyColor5 = Color.FromRgb(250, 176, 80);
        private Color nightSkyColor1 = Color.FromRgb(8, 10, 32);
        private Color nightSkyColor2 = Color.FromRgb(14, 18, 48);
        private Color nightSkyColor3 = Color.FromRgb(20, 28, 64);
        private Color nightSkyColor4 = Color.FromRgb(28, 38, 80);
        private Color nightSkyColor5 = Color.FromRgb(38, 50, 96);
        // [timeCode][layer], sky colours 2 to 5
        private List<List<Color>> stippledLayerColors = new List<List<Color>>();
        private Storyboard SkyStoryBoard = new Storyboard();
        private Storyboard Sky2StoryBoard = new Storyboard();
        private Storyboard Sky3StoryBoard = new Storyboard();
        private Storyboard Sky4StoryBoard = new Storyboard();
        private Storyboard Cloud1StoryBoard = new Storyboard();
        private Storyboard Cloud2StoryBoard = new Storyboard();
        private Storyboard Cloud3StoryBoard = new Storyboard();
        private Storyboard Cloud4StoryBoard = new Storyboard();
        private Storyboard SkyGradientMorningStoryBoard1 = new Storyboard();
        private Storyboard SkyGradientMorningStoryBoard2 = new Storyboard();
        private Storyboard SkyGradientMorningStoryBoard3 = new Storyboard();
        private Storyboard SkyGradientMorningStoryBoard4 = new Storyboard();
        private Storyboard SkyGradientMorningStoryBoard5 = new Storyboard();
        private Storyboard SkyGradientSunsetStoryBoard1 = new Storyboard();
        private Storyboard SkyGradientSunsetStoryBoard2 = new Storyboard();
        private Storyboard SkyGradientSunsetStoryBoard3 = new Storyboard();
        private Storyboard SkyGradientSunsetStoryBoard4 = new Storyboard();
        private Storyboard SkyGradientSunsetStoryBoard5 = new Storyboard();
        private Storyboard SkyGradientNightStoryBoard1 = new Storyboard();
        private Storyboard SkyGradientNightStoryBoard2 = new Storyboard();
        private Storyboard SkyGradientNightStoryBoard3 = new Storyboard();
        private Storyboard SkyGradientNightStoryBoard4 = new Storyboard();
        private Storyboard SkyGradientNightStoryBoard5 = new Storyboard();
        private Storyboard Stippled1MorningStoryBoard = new Storyboard();
        private Storyboard Stippled2MorningStoryBoard = new Storyboard();
        private Storyboard Stippled3MorningStoryBoard = new Storyboard();
        private Storyboard Stippled4MorningStoryBoard = new Storyboard();
        private Storyboard Stippled1SunsetStoryBoard = new Storyboard();
        private Storyboard Stippled2SunsetStoryBoard = new Storyboard();
        private Storyboard Stippled3SunsetStoryBoard = new Storyboard();
        private Storyboard Stippled4SunsetStoryBoard = new Storyboard();
        private Storyboard Stippled1NightStoryBoard = new Storyboard();
        private Storyboard Stippled2NightStoryBoard = new Storyboard();
        private Storyboard Stippled3NightStoryBoard = new Storyboard();
        private Storyboard Stippled4NightStoryBoard = new Storyboard();

        // Scenery, [timeCode] or [timeCode][portraitModeIndex]
        private List<ImageBrush> bgBuildings = new List<ImageBrush>();
        private List<List<ImageBrush>> mainBuildingImages = new List<List<ImageBrush>>();
        private List<List<ImageBrush>> buildingSnapshotFrameImages = new List<List<ImageBrush>>();
        private List<List<ImageBrush>> buildingRoofImages = new List<List<ImageBrush>>();
        private List<ImageBrush> bushImageBrushes = new List<ImageBrush>();
        private List<System.Windows.Shapes.Rectangle> bushTiles = new List<System.Windows.Shapes.Rectangle>();
        private double bushHeight;
        private double screenBackgroundTopPosition;
        // At 1920x1080: setGameListDimensions reads it before the buildings are laid out.
        private double totalBuildingsWidth = 1000;
        // [edition][timeCode][frame]
        private List<List<List<ImageBrush>>> spectatorAnimations = new List<List<List<ImageBrush>>>();
        private List<System.Windows.Shapes.Rectangle> spectatorTiles = new List<System.Windows.Shapes.Rectangle>();
        private int spectatorsCurrentFrame = 0;
        private System.Diagnostics.Stopwatch spectateStopWatch = new System.Diagnostics.Stopwatch();
        private Rect[] fighterRects = new Rect[6];
        // [timeCode][frame]
        private List<List<ImageBrush>> fightersAnimationFrames = new List<List<ImageBrush>>();
        private int fighterCurrentFrame = 0;
        private List<Rect> bloodRects = new List<Rect>();
        private Storyboard blood1Storyboard = new Storyboard();
        private Storyboard blood2Storyboard = new Storyboard();
        private Storyboard blood3Storyboard = new Storyboard();
        private Storyboard blood4Storyboard = new Storyboard();
        private Storyboard ScreenStoryBoard = new Storyboard();

        // Building that George punches
        private List<Rect> buildingRects = new List<Rect>();
        private List<System.Windows.Shapes.Rectangle> buildingBlocks = new List<System.Windows.Shapes.Rectangle>();
        private List<System.Windows.Shapes.Rectangle> buildingBlockDecals = new List<System.Windows.Shapes.Rectangle>();
        private List<System.Windows.Shapes.Rectangle> buildingDebris = new List<System.Windows.Shapes.Rectangle>();
        // [timeCode][frame]
        private List<List<ImageBrush>> buildingBlockAnimationFrames = new List<List<ImageBrush>>();
        private List<List<ImageBrush>> buildingDebrisAnimationFrames = new List<List<ImageBrush>>();
        private List<Storyboard> debrisStoryboards = new List<Storyboard>();
        // Must equal buildingBlocks.Count.
        private int numberOfBuildingChunks = 4;
        private double chunkHeight;
        private System.Diagnostics.Stopwatch debrisTimer = System.Diagnostics.Stopwatch.StartNew();
        private System.Diagnostics.Stopwatch buildingTimer = System.Diagnostics.Stopwatch.StartNew();

        // Rampage monster (seat one)
        private rampageState georgeState = rampageState.climbing;
        // 0 George, 1 Lizzie, 2 Ralph
        private int rampageCharacterChoice = 0;
        // [character][timeCode][frame]
        private List<List<List<ImageBrush>>> rampageMonsterAnimationFrames = new List<List<List<ImageBrush>>>();
        private List<Rect> flamingRects = new List<Rect>();
        private Storyboard flamingStoryboard;
        private int rampageCurrentFrame = 0;
        private int rampageFrameToDisplay = 0;
        private bool climbingUp = true;
        private Storyboard GeorgeClimbingStoryBoard = new Storyboard();
        private Storyboard GeorgeFallingStoryBoard = new Storyboard();

        // R-Type ship (seat two)
        private rtypeState rtypeShipState = rtypeState.flying;
        /// <summary>
        /// destroyRtype sets rtypeShipState to dead at once; this flag becomes true only after the
        /// explosion frames have played, and the decision code waits for both.
        /// </summary>
        private bool rtypeDestroyed = false;
        // [timeCode][frame]
        private List<List<ImageBrush>> rtypeAnimationFrames = new List<List<ImageBrush>>();
        private int rtypeCurrentFrame = 0;
        private int rtypeFrameToDisplay = 0;
        private ImageBrush rtypeLaserBrush;
        private List<Rect> laserRects = new List<Rect>();
        private double rtypeLaserWidth;
        private double rtypeLaserHeight;
        private double rtypeLaserVerticalPosition;
        private double rtypeShipOnlyLength;
        /// <summary>
        /// Each beam rectangle is keyed by a Guid, with its storyboard under the same key in
        /// laserStoryboards.
        /// </summary>
        private Dictionary<Guid, System.Windows.Shapes.Rectangle> laserBeams = new Dictionary<Guid, System.Windows.Shapes.Rectangle>();
        private Dictionary<Guid, Storyboard> laserStoryboards = new Dictionary<Guid, Storyboard>();
        private List<Rect> plasmaRects = new List<Rect>();
        private Storyboard RtypeFlyingStoryboard = new Storyboard();

        // Fight: challenger, versus, round and decision
        private bool challengerJoined = false;
        private bool challengerIntroRunning = false;
        private bool roundInProgress = false;
        /// <summary>
        /// Seconds left on the round clock. roundCountdown counts it down and puts it back to 99 at
        /// time over.
        /// </summary>
        private int roundDuration = 99;
        /// <summary>
        /// roundCountdown takes one step when this reaches 800 ms and then resets it, so each clock
        /// second lasts 0.8 s.
        /// </summary>
        private System.Diagnostics.Stopwatch roundTimer = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// The tens and units of the clock, used as indexes into numberRects or altNumberRects.
        /// </summary>
        private int currentDigitOne;
        private int currentDigitTwo;
        /// <summary>
        /// Selects altNumberRects for the clock digits instead of numberRects.
        /// </summary>
        private bool blueNumbers = false;
        /// <summary>
        /// Digit source rectangles indexed 0 to 9. Index 0 is forced on both digits at time over
        /// and in a draw.
        /// </summary>
        private List<Rect> numberRects = new List<Rect>();
        private List<Rect> altNumberRects = new List<Rect>();
        private List<Rect> koRects = new List<Rect>();
        // [rampageCharacterChoice]
        private List<Rect> lifeBarNameRects = new List<Rect>();
        private List<ImageBrush> versusBgBrush = new List<ImageBrush>();
        private double lifeBarWidth;
        private double lowHealthWidth;
        /// <summary>
        /// Set when the first fighter goes down, or when time over finds a tie. The decision itself
        /// waits for decisionTimer.
        /// </summary>
        private bool decidingWinner = false;
        /// <summary>
        /// Set once a draw or double KO has held the screen for 3.5 s and the rematch storyboard
        /// starts.
        /// </summary>
        private bool decisionMade = false;
        /// <summary>
        /// makeFightDecision does nothing until more than 100 ms have passed. A second fighter that
        /// goes down within that window is therefore counted in a double KO.
        /// </summary>
        private System.Diagnostics.Stopwatch decisionTimer = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Set by makeFightDecision; waitForDeathAnimations clears it once the animations that the
        /// outcome depends on have reached their end state.
        /// </summary>
        private bool waitingForDeathAnimations = false;
        // Outcomes are 0 and 1 (that seat wins), -1 (double KO) and -2 (time over, no KO); 2 is no
        // outcome yet.
        private int temporaryChampion = 2;
        private int champion = 2;
        private bool celebratingVictory = false;
        /// <summary>
        /// Started for draws and double KOs; renderDecision waits for it to pass 3500 ms before the
        /// rematch.
        /// </summary>
        private System.Diagnostics.Stopwatch victoryTimer = new System.Diagnostics.Stopwatch();
        private bool showWinnerText = false;
        /// <summary>
        /// Started when a seat wins; its ticks step the winner text.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer winnerTextTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
        private List<Rect> winnerTextRects = new List<Rect>();
        /// <summary>
        /// The frame of winner text: 0, 2 or 4 for the seat-one character, chosen by
        /// rampageCharacterChoice, and 6 for seat two.
        /// </summary>
        private int winnerTextFrameToDisplay = 0;
        private bool screenShaking = false;
        private System.Windows.Threading.DispatcherTimer screenShakeTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(33) };
        private int screenShakeStartRange;
        private int screenShakeEndRange;
        private Storyboard ShowVersusStoryboard = new Storyboard();
        private Storyboard HideVersusStoryboard = new Storyboard();
        private Storyboard RematchStartStoryboard = new Storyboard();
        private Storyboard RematchEndStoryboard = new Storyboard();
        private Storyboard ShowFrontEndStoryboard = new Storyboard();
        private Storyboard ScreensaverStartStoryboard = new Storyboard();
        private Storyboard ScreensaverEndStoryboard = new Storyboard();

        // Shutdown sequence: Haggar, the fuse and the knife
        private bool shutdown = false;
        /// <summary>
        /// shutdownSequenceActivated, haggarInDanger and shutdown together send frontendLoop into
        /// its shutdown branch; any one of them being set makes interruptShutDownSequence act.
        /// </summary>
        private bool shutdownSequenceActivated = false;
        private bool haggarInDanger = false;
        /// <summary>
        /// Allows one knife throw. interruptShutDownSequence clears it after starting
        /// KnifeStoryboard.
        /// </summary>
        private bool canThrowKnife = false;
        private Storyboard shutdownStoryboard = new Storyboard();
        private Storyboard regularlyScheduledProgrammingStoryboard = new Storyboard();
        private Storyboard staticAfterExplosionStoryboard = new Storyboard();
        private Storyboard KnifeStoryboard = new Storyboard();
        private List<ImageBrush> haggarAnimationFrames = new List<ImageBrush>();
        private int haggarFrameToDisplay = 0;
        private int haggarTicks = 0;
        private List<Rect> igniteRects = new List<Rect>();
        private int igniteFrameToDisplay = 0;
        private BitmapImage igniteImage;
        private BitmapImage knifeImage;
        private double knifeHeight;
        private double knifeTableOffset;
        private List<System.Windows.Point> fusePoints = new List<System.Windows.Point>();
        private int fuseFrameToDisplay = 0;
        private System.Windows.Point fuseCollisionOffset = new System.Windows.Point(0, 0);
        private System.Diagnostics.Stopwatch fuseTimer = System.Diagnostics.Stopwatch.StartNew();
        private ImageBrush[] staticBrushes = new ImageBrush[2];
        // Viewbox and viewport value that ImageLoading takes as "none".
        private Rect nullRect = Rect.Empty;

        // Sounds
        private ISoundSource georgeScreamSource;
        private ISoundSource georgeCrashSource;
        private ISoundSource georgeVictorySource;
        private ISoundSource rtypeVictorySource;
        private ISoundSource fightSource;
        private ISoundSource georgeSwingSource;
        private ISoundSource challengerSource;
        private ISoundSource versusSource;
        private ISoundSource cursorSource;
        private ISoundSource selectGameSoundSource;
        private ISoundSource backSoundSource;
        private ISoundSource selectCategorySoundSource;
        private ISoundSource rampageSlipSource;
        private ISoundSource warpSource;
        private ISoundSource punchSource;
        private ISoundSource lightPunchSource;
        private ISoundSource bustedSource;
        private ISoundSource explosionSource;
        private ISoundSource laserSource;
        private ISoundSource fuseSoundSource;
        private ISoundSource knifeSoundSource;
        private ISoundSource backgroundSource;
        private ISoundSource guileMusicSource;
        private ISoundSource guileFastMusicSource;
        private ISound backgroundMusicInstance;
        /// <summary>
        /// When music is on, both Guile instances are stopped and set to null as soon as a decision
        /// is shown.
        /// </summary>
        private ISound guileMusicInstance;
        private ISound guileFastMusicInstance;
        private ISound georgeVictorySoundInstance;
        private ISound rtypeVictorySoundInstance;
        private ISound challengerSoundInstance;
        /// <summary>
        /// Kept so that interruptVersusScreen can stop the sound once at least 1000 ms of it have
        /// played.
        /// </summary>
        private ISound versusSoundInstance;
        private ISound fightSoundInstance;
        private ISound fuseSoundInstance;
        /// <summary>
        /// Index into categories and categoryLists of the category that is open.
        /// </summary>
        private int currentCategoryIndex = 0;
        private System.Diagnostics.Process gameProcess = null;
        // The main menu's choice: RESTART restarts the machine after the explosion, SHUTDOWN powers it off.
        private bool restartAfterShutdown = false;
        // Snapshot flicker during the screensaver: the index shown and the time since the last change.
        private int snapShotFlickerIndex = 0;
        private System.Diagnostics.Stopwatch snapShotFlickerTimer = System.Diagnostics.Stopwatch.StartNew();
        // The screen shake's ticks so far; random shake offsets and building crack sounds.
        private int screenShakeTicks = 0;
        private Random sceneRandom = new Random();
        #endregion

        /**
         * Unified method that parses the polled values from current
         * connected device - XBOX360 controllers - on RawInput calls.
         * Auxiliary method for determining buttons changes for each player.
         * @param player is the object unique identifier of each controller.
         */
        private void processXInputs(PlayerIndex index)
        {
            // Polls the pad's current state instead of reading it from the raw input report, so
            // any HID report leads to a full read of every configured pad. index must be a key of
            // xInputDevices; ProcessInputCommand checks this before the call.
            GamePadState state = GamePad.GetState(index);
            // A disconnected slot is skipped, and nothing is forwarded for it.
            if (state.IsConnected)
            {
                GamePadButtons buttons = state.Buttons;
                GamePadDPad dpad = state.DPad;
                // Each mapped button passes on its present state at every poll, whether it changed
                // or not. processFrontendAction turns a repeated true into no new press, and turns
                // false into a release. A button with no entry in the pad's map is ignored.
                if(buttons.LeftShoulder == ButtonState.Pressed || buttons.LeftShoulder == ButtonState.Released)
                {
                    string action = null;
                    if (this.xInputDevices[index].TryGetValue("LEFT_SHOULDER_BUTTON", out action))
                    {
                        this.processFrontendAction(action, buttons.LeftShoulder == ButtonState.Pressed);
                    }
                }
                if(buttons.RightShoulder == ButtonState.Pressed || buttons.RightShoulder == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("RIGHT_SHOULDER_BUTTON", out action))
                    {
                        this.processFrontendAction(action, buttons.RightShoulder == ButtonState.Pressed);
                    }
                }
                if(buttons.Guide == ButtonState.Pressed || buttons.Guide == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("GUIDE_BUTTON", out action))
                    {
                        this.processFrontendAction(action, buttons.Guide == ButtonState.Pressed);
                    }
                }
                if(buttons.Start == ButtonState.Pressed || buttons.Start == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("START_BUTTON", out action))
                    {
                        this.processFrontendAction(action, buttons.Start == ButtonState.Pressed);
                    }
                }
                if(buttons.Back == ButtonState.Pressed || buttons.Back == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("BACK_BUTTON", out action))
                    {
                        this.processFrontendAction(action, buttons.Back == ButtonState.Pressed);
                    }
                }
                if(buttons.A == ButtonState.Pressed || buttons.A == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("A_BUTTON", out action))
                    {
                        this.processFrontendAction(action, buttons.A == ButtonState.Pressed);
                    }
                }
                if(buttons.B == ButtonState.Pressed || buttons.B == ButtonState.Released)
                {
                    string action = null;
                    if (this.xInputDevices[index].TryGetValue("B_BUTTON", out action))
                    {
                        this.processFrontendAction(action, buttons.B == ButtonState.Pressed);
                    }
                }
                if(buttons.X == ButtonState.Pressed || buttons.X == ButtonState.Released)
                {
                    string action = null;
                    if (this.xInputDevices[index].TryGetValue("X_BUTTON", out action))
                    {
                        this.processFrontendAction(action, buttons.X == ButtonState.Pressed);
                    }
                }
                if(buttons.Y == ButtonState.Pressed || buttons.Y == ButtonState.Released)
                {
                    string action = null;
                    if (this.xInputDevices[index].TryGetValue("Y_BUTTON", out action))
                    {
                        this.processFrontendAction(action, buttons.Y == ButtonState.Pressed);
                    }
                }
                // The D-pad directions follow the same rule as the buttons, under the names
                // DPAD_UP, DPAD_DOWN, DPAD_LEFT and DPAD_RIGHT.
                if(dpad.Up == ButtonState.Pressed || dpad.Up == ButtonState.Released)
                {
                    string action = null;
                    if (this.xInputDevices[index].TryGetValue("DPAD_UP", out action))
                    {
                        this.processFrontendAction(action, dpad.Up == ButtonState.Pressed);
                    }
                }
                if(dpad.Down == ButtonState.Pressed || dpad.Down == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("DPAD_DOWN", out action))
                    {
                        this.processFrontendAction(action, dpad.Down == ButtonState.Pressed);
                    }
                }
                if(dpad.Left == ButtonState.Pressed || dpad.Left == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("DPAD_LEFT", out action))
                    {
                        this.processFrontendAction(action, dpad.Left == ButtonState.Pressed);
                    }
                }
                if(dpad.Right == ButtonState.Pressed || dpad.Right == ButtonState.Released)
                {
                    string action = null;
                    if(this.xInputDevices[index].TryGetValue("DPAD_RIGHT", out action))
                    {
                        this.processFrontendAction(action, dpad.Right == ButtonState.Pressed);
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
            // A report from a keyboard handle that provisionRawInputs did not map is dropped here.
            // ProcessInputCommand still counts it as activity for the screensaver.
            IntPtr deviceHandle = raw.header.hDevice;
            if (keyboardDictionary.ContainsKey(deviceHandle))
            {
                RAWKEYBOARD keyboard = raw.Data.Keyboard;
                ushort virtualKey = keyboard.VKey;
                // true when the key goes down and false on release, judged by the break flag.
                bool state = getKeyboardInputState(virtualKey, keyboard.Flags);
                // The screensaver countdown is started only on key release and only when a timeout
                // is configured.
                if (!state && screenSaverTimeInMilliseconds >= 1)
                {
                    screenSaverTimer.Start();
                }
                String action;
                // A key that has no entry on a mapped keyboard does nothing more.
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
            // Mouse reports are handled only for handles that provisionRawInputs mapped.
            IntPtr deviceHandle = raw.header.hDevice;
            if (mouseDevices.ContainsKey(deviceHandle))
            {
                RAWMOUSE mouse = raw.Data.mouse;
                uint flags = mouse.ulButtons;
                // The button tests use the raw input down and up flags for buttons 1 to 5, from
                // 0x0001/0x0002 for button 1 up to 0x0100/0x0200 for button 5. Each test compares
                // the whole value, so a test matches only when its flag is the only value present.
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
                // The wheel amount is signed. Reading it as Int16 turns 0xFF88 into -120, which is
                // one notch toward the user and maps to MOUSE_WHEEL_DOWN.
                Int16 wheelDelta = (Int16)mouse.buttonsStr.usButtonData;
                // With no wheel movement, any nonzero X or Y in the report fires the matching
                // direction as a one-frame press (null state). A diagonal move can fire two
                // directions in the same report.
                if (wheelDelta == 0)
                {
                    String action = null;
                    if (mouse.lLastX < 0 && mouseDevices[deviceHandle].TryGetValue("MOUSE_X_LEFT", out action))
                    {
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
                    // When the wheel moves, the pointer axes are not checked at all.
                    String action = null;
                    if (wheelDelta < 0 && mouseDevices[deviceHandle].TryGetValue("MOUSE_WHEEL_DOWN", out action))
                    {
                        processFrontendAction(action, null);
                    }
                    if (wheelDelta > 0 && mouseDevices[deviceHandle].TryGetValue("MOUSE_WHEEL_UP", out action))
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
            // The idle countdown restarts on every raw input report that ProcessInputCommand
            // parses, from any device, whether it is mapped or not.
            if (screenSaverTimeInMilliseconds >= 1)
            {
                screenSaverTimer.Restart();
            }
            // Waking up recalculates the time of day and the rampage character before the scene
            // continues; the frontend is resumed only when the menu is closed. ignoreHeldInputs
            // then drops the press that woke the frontend, so that press does not also act on the
            // list.
            if (screenSaver)
            {
                calculateTime(true);
                chooseRampageCharacter(false);
                if (!menuOpen)
                {
                    resumeFrontend();
                }
                screenSaver = false;
                ignoreHeldInputs();
                ScreensaverEndStoryboard.Begin();
            }
        }

        /// <summary>
        /// Returns true while a shutdown state is active and the scene is not paused, which means
        /// the sequence has taken the input. The first such call while canThrowKnife is set starts
        /// the knife throw and uses it up; later calls only take the input. frontendLoop discards
        /// the result.
        /// </summary>
        private bool interruptShutDownSequence()
        {
            if (shutdownSequenceActivated || haggarInDanger || shutdown)
            {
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

        /// <summary>
        /// Cuts the versus sound short once 1000 ms of it have played and the menu is closed, and
        /// reports whether it did so. Before that point, or when there is no versus sound, it
        /// returns false.
        /// </summary>
        private bool interruptVersusScreen()
        {
            if (versusSoundInstance != null && !menuOpen && versusSoundInstance.PlayPosition >= 1000)
            {
                versusSoundInstance.Stop();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads one WM_INPUT payload in two calls. The first call, with a null buffer, only writes
        /// the size that is needed into dwSize; the second fills a buffer of that size. The data is
        /// used only when the second call returns that same size; any other return skips both the
        /// parsing and the screensaver reset. The buffer is unmanaged memory and is freed in
        /// finally, even when a handler throws.
        /// </summary>
        public void ProcessInputCommand(System.Windows.Forms.Message message)
        {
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
                if (GetRawInputData(
                    message.LParam, 
                    0x10000003, 
                    buffer, 
                    ref dwSize,
                    (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER))) == dwSize)
                {
                    // dwType 0, 1 and 2 are the raw input types for mouse, keyboard and HID; no
                    // other value is handled.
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
                        // A HID report does not tell which pad sent it, so every configured XInput
                        // slot is polled, in order from player one to player four.
                        if (xInputDevices.ContainsKey(PlayerIndex.One))
                        {
                            processXInputs(PlayerIndex.One);
                        }
                        if (xInputDevices.ContainsKey(PlayerIndex.Two))
                        {
                            processXInputs(PlayerIndex.Two);
                        }
                        if (xInputDevices.ContainsKey(PlayerIndex.Three))
                        {
                            processXInputs(PlayerIndex.Three);
                        }
                        if (xInputDevices.ContainsKey(PlayerIndex.Four))
                        {
                            processXInputs(PlayerIndex.Four);
                        }
                    }
                    // Every parsed report counts as activity for the screensaver, whatever device
                    // sent it.
                    processScreenSaverInput();
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Takes the high word of param and keeps its top four bits. Example: 0x80000000 shifts and
        /// casts to 0x8000, which is Mouse; 0x1000 is OEM; any other value, including 0, is Key.
        /// </summary>
        private static DeviceType GetDevice(int param)
        {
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
            // Every window message comes through here, and only WM_INPUT goes on to raw-input
            // parsing.
            if (message.Msg == WM_INPUT)
            {
                ProcessInputCommand(message);
            }
        }

        /// <summary>
        /// Names the raw input dwType values that ProcessInputCommand branches on.
        /// </summary>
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

        /// <summary>
        /// Starts the screensaver once the idle stopwatch passes the configured number of
        /// milliseconds. frontendLoop calls this only in the list mode, when no menu action started
        /// and a timeout is set.
        /// </summary>
        private void calculateScreenSaver()
        {
            if (screenSaverTimer.ElapsedMilliseconds > screenSaverTimeInMilliseconds)
            {
                pauseFrontend();
                screenSaver = true;
                ScreensaverStartStoryboard.Begin();
            }
        }

        /// <summary>
        /// Loads one image file into a frozen ImageBrush, or returns null when anything during
        /// decoding throws, such as a missing or unreadable file. A name without a colon is taken
        /// as relative to the program folder, e.g. snaps\a.png becomes path + \snaps\a.png; a name
        /// with a colon is used as an absolute path or URI. displayType chooses the decode width.
        /// </summary>
        private ImageBrush getGameSnapshot(string screenThumbnailName, string displayType)
        {
            BitmapImage bitmapImage = new BitmapImage();
            ImageBrush gameBrush = new ImageBrush();

            try
            {
                bitmapImage.BeginInit();
                if (!screenThumbnailName.Contains(":"))
                {
                    bitmapImage.UriSource = new Uri(this.path + "\\"+screenThumbnailName);
                }
                else
                {
                    bitmapImage.UriSource = new Uri(screenThumbnailName);
                }
                // OnLoad reads the whole file during EndInit. The file is not held open
                // afterwards, and decoding errors are raised inside this try.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                //Ignore color profiles is needed for include the latest graphic
                //designed there are some performance issues on large images.
                bitmapImage.CreateOptions |= BitmapCreateOptions.IgnoreColorProfile;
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
                        // Any other displayType, including the empty one used for snapshots and
                        // thumbnails, decodes at snapShotWidth. Only the width is set, so the
                        // decoded height follows the image's own ratio.
                        bitmapImage.DecodePixelWidth = Convert.ToInt32(snapShotWidth);
                        break;
                }
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            }
            catch (Exception ex)
            {
                // The caller gets null and must treat the art as missing; populateCategories
                // stores that null as it is.
                bitmapImage = null;
                gameBrush = null;
                return null;
            }

            gameBrush.ImageSource = bitmapImage;
            // With stretch a snapshot fills the 4:3 screen; without, it keeps its own ratio.
            if (!stretch && displayType == string.Empty)
            {
                gameBrush.Stretch = Stretch.Uniform;
            }

            // Asks the renderer to cache the brush's content rather than draw it again in each
            // frame.
            RenderOptions.SetCachingHint(gameBrush, CachingHint.Cache);

            gameBrush.Freeze();

            return gameBrush;
        }

        /// <summary>
        /// Acts on temporaryChampion. A seat win (0 or 1) shows the winner text at once. A double
        /// KO (-1) or a time over (-2) returns early on each call until victoryTimer passes 3500
        /// ms; it then ends the decision, sets decisionMade and starts the rematch storyboard. The
        /// value 2, no outcome yet, does nothing.
        /// </summary>
        private void renderDecision()
        {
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

        /// <summary>
        /// Runs only once decisionTimer exceeds 100 ms, and then stops the timer; earlier calls
        /// return at once. Example: the ship is destroyed and the monster is still climbing, which
        /// gives 0 and sets champion to 0. Both down gives -1; neither down, as after a tied time
        /// over, gives -2. For -1 and -2, champion keeps its old value.
        /// </summary>
        private void makeFightDecision()
        {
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
            // The result is not shown yet; waitForDeathAnimations holds it until the loser's
            // animation has ended.
            waitingForDeathAnimations = true;
        }

        /// <summary>
        /// On each call, checks whether the animations the outcome depends on have ended, and then
        /// hands over to provisionDecision. A seat-one win waits for the ship to be dead and its
        /// explosion finished. A seat-two win waits for the monster to be dead and the screen to
        /// stop shaking. A double KO waits for all of these, and a draw goes ahead only while
        /// nobody is down.
        /// </summary>
        private void waitForDeathAnimations()
        {
            switch (this.temporaryChampion)
            {
                default:
                    return;
                case 0:
                    {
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
                        if (georgeState == rampageState.dead &&
                            !screenShaking && this.rtypeShipState == rtypeState.dead && rtypeDestroyed
                            )
                        {
                            this.waitingForDeathAnimations = false;
                            // The double KO art is made visible only if it is still hidden.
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
                        if (georgeState != rampageState.dead && this.rtypeShipState != rtypeState.dead &&
                            !rtypeDestroyed &&
                            georgeState != rampageState.falling && georgeState != rampageState.burning)
                        {
                            this.waitingForDeathAnimations = false;
                            //The usual way of setting viewbox does not
                            //work for drawgames or we were not able to discern
                            //why it doesn't. 
                            FirstDigitImage.Viewbox = numberRects[0];
                            SecondDigitImage.Viewbox = numberRects[0];
                            // All sounds are stopped only when the draw art is first shown, so the
                            // draw screen starts silent.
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

        /// <summary>
        /// Freezes the scene for the result: it pauses every sound, drops both Guile music
        /// instances when music is on, and pauses the frontend. For a seat-one win, the winner text
        /// frame comes from rampageCharacterChoice (0, 1 and 2 give frames 0, 2 and 4); for seat
        /// two it is 6. Draws and double KOs choose no frame and play no ditty.
        /// </summary>
        private void provisionDecision()
        {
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
            this.renderDecision();
        }

        /// <summary>
        /// Compares the two widths at time over. Equal widths start the 100 ms decision with nobody
        /// down, which makeFightDecision records as -2. A wider One destroys the ship, and a wider
        /// Two makes the monster fall with the slip sound. Both clock digits are then set to the
        /// zero rectangle.
        /// </summary>
        private void timeOverDecision()
        {
            Double oneWidth = One.Width;
            Double twoWidth = Two.Width;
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

        /// <summary>
        /// "laser": George burns where he hangs, then falls (flaming_Completed); any other reason
        /// ("suicide" at time over, with a slip, or "building" when it comes down) lets him fall.
        /// In a round the first fighter down starts the decision, which waits 100 ms for the other.
        /// </summary>
        private void destroyGeorge(string reason)
        {
            // Only the first fighter down starts the timer. The second one finds decidingWinner
            // already set and only plays its own fall or explosion.
            if (roundInProgress && !decidingWinner)
            {
                decidingWinner = true;
                decisionTimer.Start();
            }
            if (reason == "laser")
            {
                georgeState = rampageState.burning;
                GeorgeClimbingStoryBoard.Pause();
                engine.Play2D(georgeScreamSource, false, false, false);
                // The flame is moved to the monster's current height before it is shown.
                Canvas.SetTop(RampageMonsterFlameRectangle, Canvas.GetTop(RampageMonsterRectangle));
                RampageMonsterFlameRectangle.Visibility = Visibility.Visible;
                flamingStoryboard.Begin(this, true);
            }
            else
            {
                georgeState = rampageState.falling;
                // The slip sound goes with a time-over loss; any other reason that is not laser
                // plays the scream.
                engine.Play2D(reason == "suicide" ? rampageSlipSource : georgeScreamSource, false, false, false);
                GeorgeFallingStoryBoard.Begin();
            }
        }

        /// <summary>
        /// The ship stops where it is and blows up through the plasma frames; animateAttractScene
        /// sets rtypeDestroyed once they have played.
        /// </summary>
        private void destroyRtype()
        {
            if (roundInProgress && !decidingWinner)
            {
                decidingWinner = true;
                decisionTimer.Start();
            }
            rtypeShipState = rtypeState.dead;
            rtypeCurrentFrame = 11;
            rtypeFrameToDisplay = -1;
            // Pause rather than Stop keeps the ship at the position the storyboard had reached.
            RtypeFlyingStoryboard.Pause();
            engine.Play2D(explosionSource, false, false, false);
        }

        /// <summary>
        /// Plays the seat-one ditty for 0; any other value plays the seat-two ditty. The returned
        /// instance is kept in the matching field.
        /// </summary>
        private void playVictoryDitty()
        {
            if (temporaryChampion == 0)
            {
                georgeVictorySoundInstance = engine.Play2D(georgeVictorySource, false, false, false);
            }
            else
            {
                rtypeVictorySoundInstance = engine.Play2D(rtypeVictorySource, false, false, false);
            }
        }

        /// <summary>
        /// Runs the round clock from 99 to 0 in steps of 0.8 s, 100 steps in all, so a full round
        /// lasts 80 s before time over. Each step splits the new value into digits: 57 gives tens 5
        /// and units 7, and 7 gives 0 and 7.
        /// </summary>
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
                    // Reached only while the clock shows 15 or more; below that, the digit images
                    // keep the values this method last set.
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
                // -1 is one step past zero. The clock goes back to 99 before the decision, and
                // Reset leaves the stopwatch stopped, so no further steps run until something
                // starts it again.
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

        /// <summary>
        /// Restyles every row for the time of day. The selected row has yellow text and a
        /// half-transparent blue band, with no band at night. The other rows have blue text in the
        /// morning and white at sunset and at night; their background is cleared except at night,
        /// when it is left as it was.
        /// </summary>
        private void styleGameListTextBlocks()
        {
            for (int i = 0; i < numberOfListItems; i++)
            {
                TextBlock gameTitle = (TextBlock)GameList.Children[i];
                if (i == menuHalfWayPoint)
                {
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

        /// <summary>
        /// Creates numberOfListItems empty rows once and stacks them on the GameList canvas. Rows
        /// up to and including the selected one sit at i × (unselectedGameHeight +
        /// individualExtraMargin); rows below it are also pushed down by the selected row's extra
        /// height. Example with heights 50 and 70, margin 5 and menuHalfWayPoint 2: the rows sit at
        /// 0, 55, 110 and then 3 × 55 + 20 = 185.
        /// </summary>
        private void addGameListTextBlocks()
        {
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

        /// <summary>
        /// Turns a path read from XML into a Uri only when it names an existing local file; a blank
        /// path, a missing file or a URI that is not a file gives null. A path without a colon is
        /// taken as relative to the program folder.
        /// </summary>
        private Uri validateUri(string xmlPath)
        {
            //uses a xml string to create a usable path for our
            //marquee and instruction thumbnails.
            if (String.IsNullOrWhiteSpace(xmlPath))
            {
                return null;
            }
            Uri uriPath = null;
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
                if (File.Exists(uriPath.LocalPath))
                {
                    return uriPath;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Reads categories.xml into parallel arrays, one slot per category element, in file order.
        /// Marquee, flyer and instruction art is loaded only for the displays that are enabled, and
        /// a category without a video element leaves a null URL.
        /// </summary>
        private void populateCategories()
        {
            try
            {
                // A missing or malformed categories.xml, or a category with no title, list or
                // thumbnail element, throws and is swallowed below. The arrays may then already be
                // replaced and only partly filled, and the categories read before it are listed.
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
                    // Advanced after each category is read in full, so if a later category throws,
                    // totalCategories still covers the ones that were completed.
                    this.totalCategories = i;
                }
                this.totalCategories = size - 1;
                this.totalList = this.totalCategories;
            }
            catch (Exception ex)
            {

            }

        }
    

        #region Start, Input and Loop
        /// <summary>
        /// WM_INPUT, the message Windows sends for each raw input report.
        /// </summary>
        private const int WM_INPUT = 0x00FF;
        /// <summary>
        /// The top four bits of the device word that GetDevice keeps.
        /// </summary>
        private const int FAPPCOMMAND_MASK = 0xF000;
        /// <summary>
        /// Registration flag that keeps raw input coming while the window is in the background.
        /// </summary>
        private const uint RIDEV_INPUTSINK = 0x00000100;
        /// <summary>
        /// GetRawInputDeviceInfo command that returns the device's interface name.
        /// </summary>
        private const uint RIDI_DEVICENAME = 0x20000007;

        /// <summary>
        /// Copies one raw input report, or, given a null buffer, only reports its size.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, uint cbSizeHeader);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterRawInputDevices(RAWINPUTDEVICE[] pRawInputDevices, uint uiNumDevices, uint cbSize);

        /// <summary>
        /// With a null array it only writes the device count.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint GetRawInputDeviceList([Out] RAWINPUTDEVICELIST[] pRawInputDeviceList, ref uint puiNumDevices, uint cbSize);

        /// <summary>
        /// getRawInputDevices calls it twice: first for the length of the name in characters, then
        /// for the name itself.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern uint GetRawInputDeviceInfo(IntPtr hDevice, uint uiCommand, System.Text.StringBuilder pData, ref uint pcbSize);

        /// <summary>
        /// Builds everything before the window shows. frontendInputs is filled first, so any action
        /// name from the config has an entry to land in. readConfigFile runs before the window is
        /// sized and before any art is loaded, since both read its settings. The art, storyboards
        /// and list rows are then provisioned, and the scene is started in the current time of day.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            engine = new ISoundEngine();
            System.Xml.XmlDocument configDocument = new System.Xml.XmlDocument();
            // A missing or malformed config.xml throws here, and the window is not built.
            configDocument.Load(path + "\\config.xml");
            configNode = configDocument.DocumentElement;

            foreach (string seat in new string[] { "RAMPAGE_", "RTYPE_" })
            {
                foreach (string action in new string[] { "NEXT_ITEM", "PREVIOUS_ITEM", "NEXT_PAGE", "PREVIOUS_PAGE", "SELECT", "BACK", "MENU", "START" })
                {
                    // 16 entries in all: every action for each of the two seats.
                    frontendInputs.Add(seat + action, new frontendKeyState(false, false, false));
                }
            }

            // Defaults from the primary screen, which readConfigFile may replace.
            configResolutionX = SystemParameters.PrimaryScreenWidth;
            configResolutionY = SystemParameters.PrimaryScreenHeight;
            readConfigFile();

            // The window takes the configured resolution; rotation and letterbox apply to its content.
            if (!displayWindowsBorder)
            {
                WindowStyle = WindowStyle.None;
                ResizeMode = ResizeMode.NoResize;
            }
            Left = 0;
            Top = 0;
            Width = configResolutionX;
            Height = configResolutionY;
            width = configResolutionX;
            height = configResolutionY;
            // Turned a quarter of the way round, the content is laid out taller than it is wide.
            // Example: a 1920x1080 window at 90 degrees gets 1080x1920 content, which the
            // transform turns to fill the window.
            if (screenRotation == 90 || screenRotation == 270)
            {
                width = configResolutionY;
                height = configResolutionX;
            }
            FrameworkElement view = (FrameworkElement)Content;
            view.Width = width;
            view.Height = height;
            view.LayoutTransform = new RotateTransform(screenRotation);
            if (letterbox)
            {
                WindowState = WindowState.Maximized;
                view.HorizontalAlignment = HorizontalAlignment.Center;
                view.VerticalAlignment = VerticalAlignment.Center;
            }
            if (freeForAll)
            {
                PressStartRectangle.Visibility = Visibility.Hidden;
            }
            if (hideMouseCursor)
            {
                Cursor = System.Windows.Input.Cursors.None;
            }

            // Portrait content is scaled against 1080 rather than 1920, so portrait content 1080
            // wide gets a multiplier of 1.
            resolutionXMultiplier = width / (portraitModeIndex == 1 ? 1080.0 : 1920.0);
            textMultiplier = resolutionXMultiplier;

            initializeSounds();
            PressStartRectangle.Fill = BigBlue.ImageLoading.loadImageBrush("pressstart" + streetFighterEdition + ".png", TileMode.None, AlignmentX.Center, AlignmentY.Center,
                nullRect, BrushMappingMode.Absolute, nullRect, BrushMappingMode.Absolute, true, integerMultiplier);
            // Shown wherever an entry has no art of its own.
            versusThumbnailImage = BigBlue.ImageLoading.loadImageBrush("versusthumbnail.png", TileMode.None, AlignmentX.Center, AlignmentY.Center,
                nullRect, BrushMappingMode.Absolute, nullRect, BrushMappingMode.Absolute, true, integerMultiplier);
            provisionSky();
            provisionNumbers();
            provisionRtype();
            provisionRampageMonsters();
            provisionFighters();
            provisionBuildings();
            provisionLaser();
            provisionWinnerText();
            provisionKnockOut();
            provisionPlasma();
            setResolutionSpecificDimensions();
            provisionFightStoryboards();
            provisionClouds();
            provisionHaggar();
            provisionVideo();
            provisionShutdownSequence();
            provisionScreenSaver();
            provisionFighterBlood();
            addGameListTextBlocks();
            RenderTimeBasedOnCalculation(false);
            animateSky();
            chooseRampageCharacter(false);
            spawnRampageMonster(true);
            respawnBuilding();

            Loaded += new RoutedEventHandler(window_Loaded);
        }

        /// <summary>
        /// Finishes start-up once the window exists, because the cursor clip needs the window's
        /// final position and size. frontendLoop is attached last, so its first frame finds the
        /// categories and the first games list already loaded. The method is async void, so an
        /// exception thrown after the await is raised on the dispatcher.
        /// </summary>
        private async void window_Loaded(object sender, RoutedEventArgs e)
        {
            if (mouseCursorTrapped)
            {
                // The clip is in screen pixels, built from the window's left and top and its
                // actual size.
                Forms.Cursor.Clip = new System.Drawing.Rectangle((int)Left, (int)Top, (int)ActualWidth, (int)ActualHeight);
            }
            provisionSecondaryWindows();
            populateCategories();

            // The default category is the one whose title is defaultcategory, else the first.
            currentCategoryIndex = Math.Max(0, Array.IndexOf(categories, defaultCategory));
            // frontendLoop treats all input as dead while this is set.
            awaitingAsync = true;
            await asyncPopulateGamesList(path + "\\" + categoryLists[currentCategoryIndex]);
            renderGameList(false);

            timeCodeTimer.Tick += new EventHandler(timeCodeTimer_Tick);
            timeCodeTimer.Start();
            if (screenSaverTimeInMilliseconds >= 1)
            {
                screenSaverTimer.Start();
            }
            // Rendering fires once for each frame WPF draws, which makes frontendLoop the frame
            // loop.
            CompositionTarget.Rendering += new EventHandler(frontendLoop);
        }

        private void timeCodeTimer_Tick(object sender, EventArgs e)
        {
            calculateTime(true);
        }

        /// <summary>
        /// As soon as the window handle exists, and before the window shows, this routes every
        /// window message through windowMessageHook and registers for raw input.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            IntPtr handle = new WindowInteropHelper(this).Handle;
            HwndSource.FromHwnd(handle).AddHook(new HwndSourceHook(windowMessageHook));

            // Keyboards, mice, pads and joysticks; with globalinputs they reach the window when it is not in front.
            uint flags = globalInputs ? RIDEV_INPUTSINK : 0;
            RAWINPUTDEVICE[] devices = new RAWINPUTDEVICE[4];
            // HID usages on the generic desktop page (1): 6 is keyboard, 2 is mouse, 5 is game pad
            // and 4 is joystick.
            ushort[] usages = { 6, 2, 5, 4 };
            for (int i = 0; i < devices.Length; i++)
            {
                devices[i].usUsagePage = 1;
                devices[i].usUsage = usages[i];
                devices[i].dwFlags = flags;
                // The target is this window, so the reports arrive here as WM_INPUT.
                devices[i].hwndTarget = handle;
            }
            RegisterRawInputDevices(devices, (uint)devices.Length, (uint)Marshal.SizeOf(typeof(RAWINPUTDEVICE)));
        }

        /// <summary>
        /// Passes every message on and leaves handled false, so WPF still processes each message as
        /// usual.
        /// </summary>
        private IntPtr windowMessageHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            ProcessMessage(Forms.Message.Create(hwnd, msg, wParam, lParam));
            return IntPtr.Zero;
        }

        /// <summary>
        /// Fills keyboardDictionary, mouseDevices and xInputDevices from the inputs element. A keyboard or
        /// mouse element without a name maps every raw device of its kind.
        /// </summary>
        private void provisionRawInputs(System.Xml.XmlNode config)
        {
            // Each child element is one device. Keyboard elements map their key elements' vkey
            // attributes to actions; mouse and xinput elements map their button elements' input
            // attributes to actions. A later element for the same handle or player replaces the
            // earlier mapping, and a key or button without the needed attribute throws.
            foreach (System.Xml.XmlNode device in config["inputs"].ChildNodes)
            {
                if (device.NodeType != System.Xml.XmlNodeType.Element)
                {
                    continue;
                }
                System.Xml.XmlAttribute name = device.Attributes["name"];
                switch (device.Name)
                {
                    case "keyboard":
                        Dictionary<ushort, string> keys = new Dictionary<ushort, string>();
                        foreach (System.Xml.XmlNode key in device.SelectNodes("key"))
                        {
                            // vkey is read as a decimal number, e.g. 13 for the Enter key; a
                            // repeated vkey keeps its last action.
                            keys[Convert.ToUInt16(key.Attributes["vkey"].Value)] = key.Attributes["action"].Value;
                        }
                        foreach (IntPtr handle in getRawInputDevices(1, name))
                        {
                            // Every matching keyboard shares this same map object.
                            keyboardDictionary[handle] = keys;
                        }
                        break;
                    case "mouse":
                        Dictionary<string, string> buttons = readButtonMap(device);
                        foreach (IntPtr handle in getRawInputDevices(0, name))
                        {
                            mouseDevices[handle] = buttons;
                        }
                        break;
                    case "xinput":
                        // player must be a PlayerIndex name such as One or Two; any other value
                        // throws.
                        PlayerIndex player = (PlayerIndex)Enum.Parse(typeof(PlayerIndex), device.Attributes["player"].Value);
                        xInputDevices[player] = readButtonMap(device);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the map from input name to action out of button child elements; an input that
        /// appears twice keeps its last action.
        /// </summary>
        private static Dictionary<string, string> readButtonMap(System.Xml.XmlNode device)
        {
            Dictionary<string, string> buttons = new Dictionary<string, string>();
            foreach (System.Xml.XmlNode button in device.SelectNodes("button"))
            {
                buttons[button.Attributes["input"].Value] = button.Attributes["action"].Value;
            }
            return buttons;
        }

        /// <summary>
        /// The handles of the raw devices of one type (0 mouse, 1 keyboard) whose name matches, or all of
        /// them when no name is given.
        /// </summary>
        private static List<IntPtr> getRawInputDevices(uint type, System.Xml.XmlAttribute name)
        {
            List<IntPtr> handles = new List<IntPtr>();
            uint count = 0;
            uint size = (uint)Marshal.SizeOf(typeof(RAWINPUTDEVICELIST));
            // The first call only fills count; the second fills the array that is sized from it.
            GetRawInputDeviceList(null, ref count, size);
            RAWINPUTDEVICELIST[] list = new RAWINPUTDEVICELIST[count];
            GetRawInputDeviceList(list, ref count, size);
            foreach (RAWINPUTDEVICELIST device in list)
            {
                if (device.dwType != type)
                {
                    continue;
                }
                if (name != null)
                {
                    uint length = 0;
                    GetRawInputDeviceInfo(device.hDevice, RIDI_DEVICENAME, null, ref length);
                    // length is counted in characters, so the builder is given room for the whole
                    // name.
                    System.Text.StringBuilder deviceName = new System.Text.StringBuilder((int)length);
                    GetRawInputDeviceInfo(device.hDevice, RIDI_DEVICENAME, deviceName, ref length);
                    // Names are matched without regard to case.
                    if (!String.Equals(deviceName.ToString(), name.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                }
                handles.Add(device.hDevice);
            }
            return handles;
        }

        /// <summary>
        /// Only bit 0 of flags decides the result. Example: flags 0 gives true (key down), and 1
        /// gives false (key up).
        /// </summary>
        private static bool getKeyboardInputState(ushort virtualKey, ushort flags)
        {
            // RI_KEY_BREAK marks a key release.
            return (flags & 0x01) == 0;
        }

        /// <summary>
        /// true presses and holds the action, false lets it go, and null (mouse move, wheel) is a press
        /// that ends at once. The loop clears what is no longer held after each frame.
        /// </summary>
        private void processFrontendAction(string action, bool? state)
        {
            // Example: a key goes down. The first report finds isPressed false, so it sets
            // wasPressed and isPressed, and actionStarted is true in that frame. Autorepeat
            // reports find isPressed already true and change nothing. The release sets isPressed
            // to false, and frontendLoop clears wasPressed at the end of that frame.
            frontendKeyState keyState;
            if (!frontendInputs.TryGetValue(action, out keyState))
            {
                return;
            }
            if (state == false)
            {
                keyState.isPressed = false;
                return;
            }
            // Only a new press counts: a key's repeats, or a pad's reports, while it is held
            // leave wasPressed as it is, so a press that ignoreHeldInputs dropped stays dropped.
            if (!keyState.isPressed)
            {
                keyState.isRepeating = false;
                keyState.wasPressed = true;
            }
            // For null this leaves isPressed false, so frontendLoop's pass at the end of the frame
            // clears wasPressed, and the press lasts a single frame.
            keyState.isPressed = state == true;
        }

        /// <summary>
        /// True only in the frame in which a press is first seen, because frontendLoop marks held
        /// actions as repeating after each frame. The action must be one of the 16 names, or the
        /// lookup throws.
        /// </summary>
        private bool actionStarted(string action)
        {
            frontendKeyState keyState = frontendInputs[action];
            return keyState.wasPressed && !keyState.isRepeating;
        }

        private bool anyActionStarted()
        {
            // True if any of the 16 actions, from either seat, started in this frame.
            return frontendInputs.Keys.Any(actionStarted);
        }

        /// <summary>
        /// Clears every action, as if all of them had been let go and none had been pressed.
        /// </summary>
        private void releaseAllInputs()
        {
            foreach (frontendKeyState keyState in frontendInputs.Values)
            {
                keyState.isPressed = false;
                keyState.wasPressed = false;
                keyState.isRepeating = false;
            }
        }

        /// <summary>
        /// Drops every press made so far: one that is still held acts no more until it is let go
        /// and pressed again.
        /// </summary>
        private void ignoreHeldInputs()
        {
            // isPressed is kept, so processFrontendAction will not set wasPressed again for a held
            // action until a release has come first.
            foreach (frontendKeyState keyState in frontendInputs.Values)
            {
                keyState.wasPressed = false;
            }
        }

        /// <summary>
        /// Runs once per rendered frame. It first decides whether input counts at all, then hands
        /// the frame to exactly one mode, in priority order: running game, dead input, menu, fight,
        /// shutdown, screensaver, game list. The scene animates unless the system has paused it,
        /// and the closing pass ages every key state for the next frame.
        /// </summary>
        private void frontendLoop(object sender, EventArgs e)
        {
            bool inputsLive = !awaitingAsync &&
                !(launchInputDelayTimer.IsRunning && launchInputDelayTimer.ElapsedMilliseconds < launchInputDelay);
            // The menu action of either seat opens or closes the menu. It is read once before the
            // branches, so every branch sees the same value.
            bool menuPressed = actionStarted("RAMPAGE_MENU") || actionStarted("RTYPE_MENU");
            if (itsGoTime)
            {
                manageRunningGame();
            }
            else if (!inputsLive)
            {
                // The list shows meanwhile, so its preview goes on.
                ignoreHeldInputs();
                manageVideo();
            }
            else if (menuOpen)
            {
                if (menuPressed)
                {
                    toggleMenu();
                }
                else
                {
                    manageMainMenu();
                }
            }
            else if (manageFight())
            {
                // A shutdown chosen during a fight waits for it to end.
                if (menuPressed)
                {
                    toggleMenu();
                }
            }
            else if (shutdownSequenceActivated || haggarInDanger || shutdown)
            {
                // A chosen shutdown begins once the fight above is over and nothing here holds it,
                // so that nothing of it covers them. Outside free-for-all, a falling or burning
                // george also holds it.
                bool held = challengerIntroRunning || showWinnerText || decidingWinner || waitingForDeathAnimations || celebratingVictory || ((!freeForAll && (georgeState == rampageState.falling || georgeState == rampageState.burning)));
                // The shutdown storyboard is begun only while no animation is driving
                // StaticRectangle's visibility, and again only after that has stopped.
                if (!held && !DependencyPropertyHelper.GetValueSource(StaticRectangle, UIElement.VisibilityProperty).IsAnimated)
                {
                    rtypeDropWarp();
                    shutdownStoryboard.Begin();
                }
                // In the shutdown branch, any fresh press from either seat goes to
                // interruptShutDownSequence instead of the list.
                if (anyActionStarted())
                {
                    interruptShutDownSequence();
                }
                manageShutdownSequence();
            }
            else if (screenSaver)
            {
                manageScreenSaver();
            }
            else
            {
                if (menuPressed)
                {
                    toggleMenu();
                }
                else
                {
                    // An empty list has nothing to move to.
                    if (totalList > -1)
                    {
                        manageGameList();
                    }
                    manageListSelection();
                    manageChallenger();
                    if (screenSaverTimeInMilliseconds >= 1)
                    {
                        calculateScreenSaver();
                    }
                }
                manageVideo();
            }

            // A paused scene stops moving, but the input handling above still runs.
            if (!pausedBySystem)
            {
                animateAttractScene();
            }

            // The list's repeat delay goes back to its default whenever neither seat had a move
            // action pressed in this frame, so each new hold starts at the slow rate.
            if (!new string[] { "NEXT_ITEM", "PREVIOUS_ITEM", "NEXT_PAGE", "PREVIOUS_PAGE" }
                .Any(move => frontendInputs["RAMPAGE_" + move].wasPressed || frontendInputs["RTYPE_" + move].wasPressed))
            {
                timeToChange = defaultTimeToChange;
            }

            // Held actions become repeating, so actionStarted is false for them from the next
            // frame on; released actions are cleared entirely. This is what makes each press count
            // only once.
            foreach (frontendKeyState keyState in frontendInputs.Values)
            {
                if (keyState.isPressed)
                {
                    keyState.isRepeating = true;
                }
                else
                {
                    keyState.wasPressed = false;
                    keyState.isRepeating = false;
                }
            }
        }
        #endregion
    }
}
