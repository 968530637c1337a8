/*
 * Loads a games-list XML file into per-game arrays, reads display, input, sound and art options
 * from the config node, and pauses or resumes the front end's animations, video fades, timers and
 * sounds when the main menu opens or closes. populateGamesList can run on a worker task and
 * reports back through totalList, totalGames, currentItemsToPage and awaitingAsync. Every array it
 * fills uses one index per game, which selectedGameIndex later reads. toggleMenu opens the menu
 * through pauseFrontend and closes it through resumeFrontend or a narrower resume of the
 * challenger or victory sequences. Both pause and resume mostly ask WPF whether a target property
 * is animated before touching its storyboards, and both end with the time-of-day storyboards
 * chosen by timeCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using IrrKlang;
namespace FenbeFen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region File Management Methods
        /// <summary>
        /// Returns the same path it was given, so the value only tells a caller which file the call
        /// ran for; the results land in fields. A file equal to gamesListFile is not read again,
        /// and only totalList is refreshed from the cached totalGames. totalGames ends as the last
        /// valid index, so a five-game file gives 4 and a file whose root has no game elements
        /// gives -1.
        /// </summary>
        private string populateGamesList(string xmlFile)
        {
            try
            {
                // Passing true makes GetTotalMemory wait for a full garbage collection before any
                // loading; this runs on every call, cache hits included, and the returned byte
                // count is unused.
                GC.GetTotalMemory(true);
                if (gamesListFile != xmlFile)
                {
                    // Read the file's games into an array
                    var gamesArray = XDocument.Load(xmlFile).Root.Elements("game").ToArray();

                    // Count that array to find out how many items we have for our lists
                    int gamesArrayLength = gamesArray.Count();

                    // The page size drops to 1 when the list is shorter than the configured
                    // default. With defaultItemsToPage 10, a 4-game file pages by 1, a 12-game
                    // file pages by 10, and a file of exactly 10 games keeps 10.
                    if (defaultItemsToPage > gamesArrayLength)
                    {
                        currentItemsToPage = 1;
                    }
                    else
                    {
                        currentItemsToPage = defaultItemsToPage;
                    }
                    // All arrays are created at the new length before any game is read. After a
                    // failure mid-loop they keep that length, but entries from the failing game
                    // onward may be partly or wholly left at their defaults of null or false.
                    titles = new string[gamesArrayLength];
                    snapShots = new ImageBrush[gamesArrayLength];
                    marquees = new ImageBrush[gamesArrayLength];
                    flyers = new ImageBrush[gamesArrayLength];
                    instructions = new ImageBrush[gamesArrayLength];
                    videoUrls = new Uri[gamesArrayLength];
                    directories = new string[gamesArrayLength];
                    binaries = new string[gamesArrayLength];
                    args = new string[gamesArrayLength];
                    killChoice = new bool[gamesArrayLength];

                    // The pre and post arrays take the same three-part shape as the main launch
                    // fields, read from the preexe, predir, preargs, postexe, postdir and postargs
                    // elements.
                    preDirectories = new string[gamesArrayLength];
                    preBinaries = new string[gamesArrayLength];
                    preArgs = new string[gamesArrayLength];
                    postDirectories = new string[gamesArrayLength];
                    postBinaries = new string[gamesArrayLength];
                    postArgs = new string[gamesArrayLength];

                    // Until the loop ends, the list holds the games read so far, and the file is
                    // read again when it is next asked for.
                    totalGames = -1;
                    gamesListFile = null;
                    for (int i = 0; i < gamesArrayLength; i++)
                    {
                        // title, exe, dir, args and the pre and post elements are read without a
                        // null check. A game missing any of them throws, and the list ends before
                        // that game.
                        titles[i] = gamesArray[i].Element("title").Value;
                        // A game without a thumbnail element, or with an empty one, keeps a null
                        // snapshot. Only non-empty text reaches getGameSnapshot, and here its
                        // second argument is empty, where the marquee, flyer and instruction
                        // images pass their own kind name.
                        var thumbnailElem = gamesArray[i].Element("thumbnail");
                        if (thumbnailElem != null)
                        {
                            snapShots[i] = !string.IsNullOrEmpty(thumbnailElem.Value) ?
                                getGameSnapshot(thumbnailElem.Value, string.Empty) :
                                null;
                        }

                        var vidElem = gamesArray[i].Element("video");
                        // A missing video element stores null, which pauseFrontend and resumeVideo
                        // test to decide whether the selected entry has a video. A present element
                        // goes through validateUri, and its result is stored as returned.
                        if (vidElem != null) { videoUrls[i] = validateUri(vidElem.Value); } else { videoUrls[i] = null; }

                        // Marquee, flyer and instruction images are loaded only when their display
                        // flag is on. When a flag is off, that array stays all null for this list.
                        if (marqueeDisplay)
                        {
                            var marqueeElem = gamesArray[i].Element("marquee");
                            if (marqueeElem != null)
                            {
                                marquees[i] = !string.IsNullOrEmpty(marqueeElem.Value) ?
                                    getGameSnapshot(marqueeElem.Value, "marquee") :
                                    null;
                            }
                        }
                        if (flyerDisplay)
                        {
                            var flyerElem = gamesArray[i].Element("flyer");
                            if (flyerElem != null)
                            {
                                flyers[i] = !string.IsNullOrEmpty(flyerElem.Value) ?
                                    getGameSnapshot(flyerElem.Value, "flyer") :
                                    null;
                            }
                        }
                        if (instructionDisplay)
                        {
                            var instructionElem = gamesArray[i].Element("instruction");
                            if (instructionElem != null)
                            {
                                instructions[i] = !string.IsNullOrEmpty(instructionElem.Value) ?
                                    getGameSnapshot(instructionElem.Value, "instruction") :
                                    null;
                            }
                        }

                        // Executable and directory text passes through cleanUpPath, while args is
                        // stored exactly as written, so quotes inside the arguments survive.
                        binaries[i] = cleanUpPath(gamesArray[i].Element("exe").Value);
                        directories[i] = cleanUpPath(gamesArray[i].Element("dir").Value);
                        args[i] = gamesArray[i].Element("args").Value;
                        // The kill attribute is optional and defaults to false. Convert.ToBoolean
                        // accepts only true or false, in any letter case and with surrounding
                        // spaces, so text such as yes throws and ends the list before this game.
                        if (gamesArray[i].Attribute("kill") != null)
                        {
                            killChoice[i] = Convert.ToBoolean(gamesArray[i].Attribute("kill").Value);
                        }
                        else
                        {
                            killChoice[i] = false;
                        }

                        preBinaries[i] = cleanUpPath(gamesArray[i].Element("preexe").Value);
                        preDirectories[i] = cleanUpPath(gamesArray[i].Element("predir").Value);
                        preArgs[i] = gamesArray[i].Element("preargs").Value;

                        postBinaries[i] = cleanUpPath(gamesArray[i].Element("postexe").Value);
                        postDirectories[i] = cleanUpPath(gamesArray[i].Element("postdir").Value);
                        postArgs[i] = gamesArray[i].Element("postargs").Value;
                        // Raising totalGames after each fully read game keeps it equal to the last
                        // complete index, which the catch relies on. If the third game fails,
                        // totalGames stays 1 and two games are shown.
                        totalGames = i;
                    }
                    totalGames = gamesArrayLength - 1;
                    // Recording the file name only after the loop means a list that failed part
                    // way is never taken for a cached, complete one.
                    gamesListFile = xmlFile;
                }
                // Reached on a full load and on a cache hit. On a cache hit it sets totalList to
                // the cached list's last index without touching the arrays.
                totalList = totalGames;
            }
            catch (Exception e)
            {
                // A failed load shows the games read before the failure, paged as such a list.
                totalList = totalGames;
                // Worked case: with defaultItemsToPage 10 and a failure on the third game,
                // totalGames is 1, and 10 is greater than 2, so paging falls to 1. If
                // XDocument.Load itself fails, no field has been replaced yet, so the previous
                // list's arrays, totalGames and gamesListFile remain, and totalList points back at
                // that list.
                if (defaultItemsToPage > totalGames + 1)
                {
                    currentItemsToPage = 1;
                }
            }
            // awaitingAsync is cleared after a full load, a cache hit and a failure alike, because
            // it sits after both the try and the catch.
            awaitingAsync = false;
            return xmlFile;
        }

        /// <summary>
        /// Runs the whole load on a thread-pool thread, and the task completes with the same path
        /// once populateGamesList has cleared awaitingAsync. Exceptions from the load are caught
        /// inside that method, so bad XML does not fault the task.
        /// </summary>
        private Task<string> asyncPopulateGamesList(string xmlFile)
        {
            return Task.Run(() => populateGamesList(xmlFile));
        }

        /// <summary>
        /// Whitespace is trimmed before quotes, so only quotes at the outer ends are removed. A
        /// value written as "x y" with spaces around it becomes x y, while a value written as " x "
        /// keeps the spaces that were inside the quotes.
        /// </summary>
        private string cleanUpPath(string xmlPath)
        {
            // Paths may be written with spaces or quotes around them; an empty value stays empty.
            return xmlPath.Trim().Trim('"');
        }

        /// <summary>
        /// Each option is read in its own try block, so a missing element or unparsable text only
        /// affects that option. Some catches set a default, while the empty catches leave the field
        /// as it was before the call. screensavertime is read in minutes and stored in
        /// milliseconds, so 2.5 becomes 150000. portrait is parsed as a boolean and stored as 1 for
        /// true and 0 for false.
        /// </summary>
        private void readConfigFile()
        {
            try
            {
                // Raw input setup runs first, and any exception from it is swallowed, so the
                // display options below are still read when it fails.
                provisionRawInputs(configNode);
            }
            catch (Exception iEx)
            {
            }

            #region File-Driven Program options

            // reads the name of the designated font from the configuration file
            try { gameListFont = new FontFamily(configNode["font"].InnerText); }
            catch (Exception fEx)
            {
                gameListFont = new FontFamily("Arial"); // Default Font Family Name
            }

            try
            {
                // Matching is exact and case-sensitive, so center, any other text and a missing
                // element all end as Center.
                switch (configNode["listalignment"].InnerText)
                {
                    case "Center":
                        gameListAlignment = TextAlignment.Center;
                        break;
                    case "Left":
                        gameListAlignment = TextAlignment.Left;
                        break;
                    case "Right":
                        gameListAlignment = TextAlignment.Right;
                        break;
                    default:
                        gameListAlignment = TextAlignment.Center;
                        break;
                }
            }
            catch (Exception la)
            {
                gameListAlignment = TextAlignment.Center;
            }

            // reads boolean that determines if the program should display using a windows border
            try { displayWindowsBorder = Convert.ToBoolean(configNode["windowborder"].InnerText); }
            catch (Exception wbEx)
            {
            }

            // reads the default screen resolution from the configuration file
            try
            {
                // Width and height share one try block, so if the width parses and the height
                // fails, the new width is kept alongside the previous height.
                configResolutionX = Convert.ToDouble(configNode["width"].InnerText);
                configResolutionY = Convert.ToDouble(configNode["height"].InnerText);
            }
            catch (Exception resEx)
            {
                Console.WriteLine(resEx.Message);
            }

            // Reads a value that determines if GameFred resolution is default or rotated.
            try { portraitModeIndex = Convert.ToInt32(Convert.ToBoolean(configNode["portrait"].InnerText)); }
            catch (Exception prEx)
            {
                Console.WriteLine(prEx.Message);
            }

            // A missing or invalid exitoption shows the exit item in the menu.
            try
            {
                displayExitItemInMenu = Convert.ToBoolean(configNode["exitoption"].InnerText);
            }
            catch (Exception exIt)
            {
                displayExitItemInMenu = true;
            }

            // A missing or invalid globalinputs value turns global inputs off.
            try
            {
                globalInputs = Convert.ToBoolean(configNode["globalinputs"].InnerText);
            }
            catch (Exception gi)
            {
                globalInputs = false;
            }

            // Reads the visual effect for scaling text based on selection time.
            try { textScaleMultiplier = Convert.ToDouble(configNode["textscale"].InnerText); }
            catch (Exception txts)
            {
            }

            // INI file informs us whether to restrict the users mouse to the window, or not
            try { mouseCursorTrapped = Convert.ToBoolean(configNode["trapcursor"].InnerText); }
            catch (Exception mTrap)
            {
            }

            // The engine-wide sound volume falls back to 1 when the value is missing or not a
            // number.
            try {
                engine.SoundVolume = Convert.ToSingle(configNode["minigamevolume"].InnerText);
            }
            catch (Exception mvEx)
            {
                engine.SoundVolume = 1f;
            }

            // Reads the designated volume level of the attract mode video manifestations
            try
            {
                videoVolume = Convert.ToDouble(configNode["videovolume"].InnerText);
                // The configured level is only stored here. Playback starts at minimumVolume and
                // fades up to it. The catch also starts muted but keeps the previous videoVolume.
                VideoElement.Volume = minimumVolume; // consistent start with muted volume. fades into proper volume level
            }
            catch (Exception wmpEx)
            {
                VideoElement.Volume = minimumVolume;
            }

            // Determines the directories to search for marquee files
            try { marqueeDisplayName = configNode["marqueedisplay"].InnerText; }
            catch (Exception mdEx)
            {
            }

            // Determines the directories to search for flyer files
            try { flyerDisplayName = configNode["flyerdisplay"].InnerText; }
            catch (Exception mdEx)
            {
            }

            // Determines the directories to search for instruction files
            try { instructionDisplayName = configNode["instructiondisplay"].InnerText; }
            catch (Exception mdEx)
            {
            }

            // Reads the time into GameFred that should elapse before the program displays the screen saver
            try { screenSaverTimeInMilliseconds = Convert.ToDouble(configNode["screensavertime"].InnerText) * 60000; }
            catch (Exception ssEx)
            {
            }

            // Determine the time in milliseconds that GameFred should ignore inputs after returning from an external program launch
            // This will also help prevent the screensaver from activating just after termination of any external program. 
            try { launchInputDelay = Convert.ToInt32(configNode["inputdelayonlaunch"].InnerText); }
            catch (Exception wEx)
            {
            }

            // INI file informs us whether to use the physical screen ratio or the hardcoded 4:3 whenever a snapshot file is present
            try { stretch = Convert.ToBoolean(configNode["stretch"].InnerText); }
            catch (Exception wxEx)
            {
            }

            // INI file informs us whether to to iterate the snapshots while using the screen saver feature
            try { snapshotFlicker = Convert.ToBoolean(configNode["snapshotflicker"].InnerText); }
            catch (Exception wxxEx)
            {
            }

            // INI file informs us what, if any, the default category should be.  On first launch, or relaunch after termination, we need to know what category to default to.
            try { defaultCategory = configNode["defaultcategory"].InnerText; }
            catch (Exception dcEx)
            {
                // The empty default category is used only when the element is absent.
                defaultCategory = string.Empty;
            }

            // INI file informs us whether joysticks will be mapped to designated cabinet seats
            try { freeForAll = Convert.ToBoolean(configNode["freeforall"].InnerText); }
            catch
            {
                // freeForAll also decides whether pauseFrontend pauses the versus and front-end
                // storyboards, and whether resumeFrontend brings back the press-start prompt.
                freeForAll = false;
            }

            // INI file informs us (somewhat) how many degrees to rotate the screen.  This value needs to be set if the screen is rotated.
            try { screenRotation = Convert.ToInt32(configNode["rotate"].InnerText); }
            catch (Exception rEx)
            {
            }

            // INI file informs us whether we play music
            try { music = Convert.ToBoolean(configNode["music"].InnerText); }
            catch (Exception ax)
            {
            }

            // INI file informs us which edition of the Street Fighter II Title images to animate and display on front-end boot
            try
            {
                // Each code sets an edition index and an animation index: ww gives 0 and 0, ce
                // gives 1 and 0, and hf gives 2 and 1. Matching is case-sensitive.
                switch (configNode["sf2art"].InnerText)
                {
                    case "ww":
                        streetFighterEdition = 0;
                        streetFighterEditionAnimation = 0;
                        break;
                    case "ce":
                        streetFighterEdition = 1;
                        streetFighterEditionAnimation = 0;
                        break;
                    case "hf":
                        streetFighterEdition = 2;
                        streetFighterEditionAnimation = 1;
                        break;
                    default:
                        // Unknown text and a missing element both give edition 1 with animation 1,
                        // a pair that none of the three codes produces.
                        streetFighterEdition = 1;
                        streetFighterEditionAnimation = 1;
                        break;
                }
            }
            catch (Exception sf2Ex)
            {
                streetFighterEdition = 1;
                streetFighterEditionAnimation = 1;
            }

            // INI file informs us whether to allow gamepad users to divert display output from Game List to including Category List adjacent to Game List
            try { renderCategories = Convert.ToBoolean(configNode["categories"].InnerText); }
            catch (Exception rx)
            {
            }

            // INI file informs us whether to configure the screen for letterbox for oddball resolutions.
            try { letterbox = Convert.ToBoolean(configNode["letterbox"].InnerText); }
            catch (Exception rx)
            {
            }

            // INI file informs us if the mouse cursor will be visible or hidden during GameFred execution
            try { hideMouseCursor = Convert.ToBoolean(configNode["hidemousecursor"].InnerText); }
            catch (Exception x)
            {
            }
            #endregion


        }

    

        #endregion

        #region Screen Transition Methods
        /// <summary>
        /// Freezes the front end in place while the main menu is shown. Video fades, storyboards,
        /// timers and some sounds are paused rather than stopped, so resumeFrontend can continue
        /// them from the same point. pausedBySystem is set here, and the game list and press-start
        /// prompt are hidden.
        /// </summary>
        private void pauseFrontend()
        {
            // The video branch runs only when the selected entry has a URL in the array for the
            // active mode. That array must exist and selectedGameIndex must be inside it, or this
            // test throws.
            if ((!categorySelection && videoUrls[selectedGameIndex] != null) || (categorySelection && categoryVideoUrls[selectedGameIndex] != null))
            {
                // Mute any start/step/stop count on the visibility timers
                if (videoFadeInStopwatch.IsRunning) { videoFadeInStopwatch.Stop(); }
                // Stopping a Stopwatch keeps its elapsed time, which resumeVideo reads to decide
                // whether the stopwatch should run again.
                if (videoFadeOutStopwatch.IsRunning) { videoFadeOutStopwatch.Stop(); }
                // Each fade storyboard is paused only while the video opacity is animated and its
                // own flag, videoFading or videoMaterializing, is set.
                if (DependencyPropertyHelper.GetValueSource(Video, UIElement.OpacityProperty).IsAnimated)
                {
                    if (videoFading) { videoFadeOutStoryboard.Pause(); }
                    if (videoMaterializing) { videoFadeInStoryboard.Pause(); }
                }
                VideoElement.Pause();
            }

            // timeCodeTimer is stopped in every case, and resumeFrontend restarts it in every
            // case.
            timeCodeTimer.Stop();
            pausedBySystem = true;

            GameList.Visibility = Visibility.Hidden;
            PressStartRectangle.Visibility = Visibility.Hidden;
            // The victory timer is stopped only during a celebration; toggleMenu decides whether
            // it restarts.
            if (celebratingVictory) { victoryTimer.Stop(); }

            // Find Stoyboards or aninmations and stop them
            if (!freeForAll)
            {
                // In free-for-all mode this block is skipped, so the rematch, versus and front-end
                // storyboards are not paused there.
                if (DependencyPropertyHelper.GetValueSource(FrontEndContainer, UIElement.OpacityProperty).IsAnimated)
                {
                    RematchEndStoryboard.Pause();
                    RematchStartStoryboard.Pause();
                    ShowFrontEndStoryboard.Pause();
                }
                if (DependencyPropertyHelper.GetValueSource(VsOverlay, UIElement.OpacityProperty).IsAnimated)
                {
                    ShowVersusStoryboard.Pause();
                    HideVersusStoryboard.Pause();
                }
            }
            // Storyboards that can drive the same property are paused together, because the value
            // source only says that the property is animated, not which storyboard animates it.
            if (DependencyPropertyHelper.GetValueSource(RampageMonsterRectangle, Canvas.TopProperty).IsAnimated)
            {
                GeorgeClimbingStoryBoard.Pause();
                GeorgeFallingStoryBoard.Pause();
            }
            if (DependencyPropertyHelper.GetValueSource(Rtype, Canvas.LeftProperty).IsAnimated) { RtypeFlyingStoryboard.Pause(); }
            if (DependencyPropertyHelper.GetValueSource(SkyGradient1, Canvas.LeftProperty).IsAnimated) { SkyStoryBoard.Pause(); }
            if (DependencyPropertyHelper.GetValueSource(SkyGradient2, Canvas.LeftProperty).IsAnimated) { Sky2StoryBoard.Pause(); }
            if (DependencyPropertyHelper.GetValueSource(SkyGradient3, Canvas.LeftProperty).IsAnimated) { Sky3StoryBoard.Pause(); }
            if (DependencyPropertyHelper.GetValueSource(SkyGradient4, Canvas.LeftProperty).IsAnimated) { Sky4StoryBoard.Pause(); }
            if (DependencyPropertyHelper.GetValueSource(ScreenDoor, UIElement.OpacityProperty).IsAnimated) { ScreenStoryBoard.Pause(); }
            if (DependencyPropertyHelper.GetValueSource(KnifeRectangle, Canvas.TopProperty).IsAnimated) { KnifeStoryboard.Pause(); }
            if (DependencyPropertyHelper.GetValueSource(StaticRectangle, UIElement.VisibilityProperty).IsAnimated)
            {
                shutdownStoryboard.Pause();
                regularlyScheduledProgrammingStoryboard.Pause();
            }
            // The blood and flame storyboards use the Pause overload that takes this window, which
            // addresses the clocks begun with the window as their containing object.
            // flamingStoryboard is also checked for null before use.
            if (DependencyPropertyHelper.GetValueSource(Blood.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated) { blood1Storyboard.Pause(this); }
            if (DependencyPropertyHelper.GetValueSource(Blood2.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated) { blood2Storyboard.Pause(this); }
            if (DependencyPropertyHelper.GetValueSource(Blood3.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated) { blood3Storyboard.Pause(this); }
            if (DependencyPropertyHelper.GetValueSource(Blood4.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated) { blood4Storyboard.Pause(this); }
            if (DependencyPropertyHelper.GetValueSource(RampageMonsterFlameRectangle.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated && flamingStoryboard != null) { flamingStoryboard.Pause(this); }
            // The shake timer is stopped only while screenShaking is set, and resumeFrontend
            // restarts it under the same test.
            if (screenShaking) { screenShakeTimer.Stop(); }

            // Stop all clouds

            if (timeCode == 0)
            {
                // Morning
                if (DependencyPropertyHelper.GetValueSource(Cloud1Rectangle, Canvas.LeftProperty).IsAnimated) { Cloud1StoryBoard.Pause(); }
                // Only the clouds of the current timeCode are checked: 0 covers the first two
                // clouds, 1 the third, and any other value the fourth. pauseTimeTransition, by
                // contrast, does nothing for values other than 0, 1 and 2.
                if (DependencyPropertyHelper.GetValueSource(Cloud2Rectangle, Canvas.LeftProperty).IsAnimated) { Cloud2StoryBoard.Pause(); }
            }
            else if (timeCode == 1)
            {
                // Sunset
                if (DependencyPropertyHelper.GetValueSource(Cloud3Rectangle, Canvas.LeftProperty).IsAnimated) { Cloud3StoryBoard.Pause(); }
            }
            else
            {
                // Night
                if (DependencyPropertyHelper.GetValueSource(Cloud4Rectangle, Canvas.LeftProperty).IsAnimated) { Cloud4StoryBoard.Pause(); }
            }
            // Laser storyboards are paused without an animation check. cleanUpLaserBeams empties
            // this collection.
            foreach (var laser in laserStoryboards) { laser.Value.Pause(); }

            // The loop count comes from buildingBlocks, but the loop indexes buildingDebris and
            // debrisStoryboards, so both must hold at least as many entries as buildingBlocks.
            for (int k = 0; k < buildingBlocks.Count(); k++)
            {
                if (DependencyPropertyHelper.GetValueSource(buildingDebris[k], Canvas.TopProperty).IsAnimated) { debrisStoryboards[k].Pause(); }
            }

            // Round music is paused only when music is on and a round is in progress, and null
            // instances are skipped. The fuse sound is paused in any state.
            if (music && roundInProgress)
            {
                if (guileFastMusicInstance != null) { guileFastMusicInstance.Paused = true; }
                if (backgroundMusicInstance != null) { backgroundMusicInstance.Paused = true; }
                if (guileMusicInstance != null) { guileMusicInstance.Paused = true; }
            }

            if (fuseSoundInstance != null) { fuseSoundInstance.Paused = true; }

            // Must stay paired with resumeTimeTransition under the same timeCode. If timeCode
            // changes between the two calls, the storyboards paused here stay paused.
            pauseTimeTransition();
        }

        /// <summary>
        /// Continues the video and its fades only when no round, challenger intro or shutdown is
        /// running; otherwise it does nothing.
        /// </summary>
        private void resumeVideo()
        {
            if (!roundInProgress && !challengerIntroRunning && !shutdownSequenceActivated)
            {
                // A stopwatch with elapsed time, for example 800 ms, starts again from that point.
                // One at 0 ms stays stopped.
                if (videoFadeInStopwatch.ElapsedMilliseconds > 0) { videoFadeInStopwatch.Start(); }

                if (VideoElement.Source != null)
                {
                    // The fade-out stopwatch restarts only when the element has a source, unlike
                    // the fade-in stopwatch above.
                    if (videoFadeOutStopwatch.ElapsedMilliseconds > 0) { videoFadeOutStopwatch.Start(); }

                    // Only a Stopped fade-in storyboard leads to Play and playMediaElement, and
                    // only when isVideoPlaying is set. Active, Filling and any other state take no
                    // action in this switch.
                    switch (videoFadeInStoryboard.GetCurrentState())
                    {
                        case ClockState.Stopped:
                            // The video has successfully loaded...but is playback allowed?
                            if (isVideoPlaying)
                            {
                                VideoElement.Play();

                                playMediaElement();
                            }
                            break;
                        case ClockState.Active:
                            break;
                        case ClockState.Filling:
                            break;
                        default:
                            break;
                    }

                    // Mirrors pauseFrontend: a fade storyboard is resumed only when its flag is
                    // set and it is currently paused.
                    if (DependencyPropertyHelper.GetValueSource(Video, UIElement.OpacityProperty).IsAnimated)
                    {
                        if (videoMaterializing && videoFadeInStoryboard.GetIsPaused()) { videoFadeInStoryboard.Resume(); }
                        if (videoFading && videoFadeOutStoryboard.GetIsPaused()) { videoFadeOutStoryboard.Resume(); }
                    }
                    // The null check on the active array guards the index below. With no array
                    // loaded, the final Play is skipped instead of throwing.
                    if ((!categorySelection && videoUrls != null) || (categorySelection && categoryVideoUrls != null))
                    {
                        // && binds tighter than || and stops at a false mode test, so each array is
                        // indexed only when its selection mode is active.
                        if (!categorySelection && videoUrls[selectedGameIndex] != null || categorySelection && categoryVideoUrls[selectedGameIndex] != null)
                        {
                            // Effects are designed to get the video to set to Play so I don't think the other checks here matter
                            VideoElement.Play();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes pauseFrontend step by step and clears pausedBySystem. Extra state tests, such as
        /// rtypeDestroyed, challengerIntroRunning and temporaryChampion, keep some storyboards
        /// paused and the game list hidden. It finishes by resuming the time-of-day storyboards.
        /// </summary>
        private void resumeFrontend()
        {
            // resumeVideo repeats the shutdown and round tests itself, so this outer test only
            // spares the call.
            if (!shutdownSequenceActivated && !roundInProgress) { resumeVideo(); }

            timeCodeTimer.Start();

            pausedBySystem = false;

            // Resume storyboards or video / animations
            if (DependencyPropertyHelper.GetValueSource(FrontEndContainer, UIElement.OpacityProperty).IsAnimated)
            {
                RematchEndStoryboard.Resume();
                RematchStartStoryboard.Resume();
                ShowFrontEndStoryboard.Resume();
            }
            if (DependencyPropertyHelper.GetValueSource(VsOverlay, UIElement.OpacityProperty).IsAnimated)
            {
                ShowVersusStoryboard.Resume();
                HideVersusStoryboard.Resume();
            }

            if (DependencyPropertyHelper.GetValueSource(RampageMonsterRectangle, Canvas.TopProperty).IsAnimated)
            {
                GeorgeClimbingStoryBoard.Resume();
                GeorgeFallingStoryBoard.Resume();
            }

            // The Rtype storyboard stays paused once rtypeDestroyed is set, even while its
            // property still reports as animated.
            if (!rtypeDestroyed)
            {
                if (DependencyPropertyHelper.GetValueSource(Rtype, Canvas.LeftProperty).IsAnimated) { RtypeFlyingStoryboard.Resume(); }
            }

            if (DependencyPropertyHelper.GetValueSource(SkyGradient1, Canvas.LeftProperty).IsAnimated) { SkyStoryBoard.Resume(); }
            if (DependencyPropertyHelper.GetValueSource(SkyGradient2, Canvas.LeftProperty).IsAnimated) { Sky2StoryBoard.Resume(); }
            if (DependencyPropertyHelper.GetValueSource(SkyGradient3, Canvas.LeftProperty).IsAnimated) { Sky3StoryBoard.Resume(); }
            if (DependencyPropertyHelper.GetValueSource(SkyGradient4, Canvas.LeftProperty).IsAnimated) { Sky4StoryBoard.Resume(); }
            if (DependencyPropertyHelper.GetValueSource(ScreenDoor, UIElement.OpacityProperty).IsAnimated) { ScreenStoryBoard.Resume(); }
            if (DependencyPropertyHelper.GetValueSource(KnifeRectangle, Canvas.TopProperty).IsAnimated) { KnifeStoryboard.Resume(); }

            if (DependencyPropertyHelper.GetValueSource(Blood.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated) { blood1Storyboard.Resume(this); }
            if (DependencyPropertyHelper.GetValueSource(Blood2.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated) { blood2Storyboard.Resume(this); }
            if (DependencyPropertyHelper.GetValueSource(Blood3.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated) { blood3Storyboard.Resume(this); }
            if (DependencyPropertyHelper.GetValueSource(Blood4.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated) { blood4Storyboard.Resume(this); }
            if (DependencyPropertyHelper.GetValueSource(RampageMonsterFlameRectangle.RenderTransform, MatrixTransform.MatrixProperty).IsAnimated && flamingStoryboard != null) { flamingStoryboard.Resume(this); }
            if (DependencyPropertyHelper.GetValueSource(StaticRectangle, UIElement.VisibilityProperty).IsAnimated)
            {
                // While a challenger intro runs, shutdownStoryboard stays paused, but the other
                // StaticRectangle storyboard resumes.
                if (!challengerIntroRunning) { shutdownStoryboard.Resume(); }
                regularlyScheduledProgrammingStoryboard.Resume();
            }
            if (screenShaking) { screenShakeTimer.Start(); }

            // Resume animations for clouds
            if (timeCode == 0)
            {
                // Morning
                if (DependencyPropertyHelper.GetValueSource(Cloud1Rectangle, Canvas.LeftProperty).IsAnimated) { Cloud1StoryBoard.Resume(); }
                if (DependencyPropertyHelper.GetValueSource(Cloud2Rectangle, Canvas.LeftProperty).IsAnimated) { Cloud2StoryBoard.Resume(); }
            }
            else if (timeCode == 1)
            {
                // Sunset
                if (DependencyPropertyHelper.GetValueSource(Cloud3Rectangle, Canvas.LeftProperty).IsAnimated) { Cloud3StoryBoard.Resume(); }
            }
            else
            {
                // Night
                if (DependencyPropertyHelper.GetValueSource(Cloud4Rectangle, Canvas.LeftProperty).IsAnimated) { Cloud4StoryBoard.Resume(); }
            }

            // Same rule as in pauseFrontend: buildingDebris and debrisStoryboards must be at least
            // as long as buildingBlocks.
            for (int k = 0; k < buildingBlocks.Count(); k++)
            {
                if (DependencyPropertyHelper.GetValueSource(buildingDebris[k], Canvas.TopProperty).IsAnimated) { debrisStoryboards[k].Resume(); }
            }

            foreach (var laser in laserStoryboards) { laser.Value.Resume(); }

            // The game list returns only when no celebration, shutdown, round or challenger intro
            // is running and temporaryChampion is neither -1 nor -2.
            if (!celebratingVictory && !shutdownSequenceActivated && !roundInProgress && !challengerIntroRunning && temporaryChampion != -1 && temporaryChampion != -2)
            {
                GameList.Visibility = Visibility.Visible;
                // In free-for-all mode the press-start prompt stays hidden even when the list
                // returns.
                if (!freeForAll) { PressStartRectangle.Visibility = Visibility.Visible; }
            }

            if (music && roundInProgress)
            {
                if (guileFastMusicInstance != null) { guileFastMusicInstance.Paused = false; }
                if (backgroundMusicInstance != null) { backgroundMusicInstance.Paused = false; }
                if (guileMusicInstance != null) { guileMusicInstance.Paused = false; }
            }

            if (fuseSoundInstance != null) { fuseSoundInstance.Paused = false; }

            // Uses the timeCode current at this moment, which must match the one
            // pauseTimeTransition saw.
            resumeTimeTransition();
        }

        /// <summary>
        /// Each timeCode of 0, 1 or 2 resumes nine storyboards as a set: five SkyGradient and four
        /// Stippled. pauseTimeTransition holds the same nine per case, so a storyboard added to one
        /// switch must be added to the other.
        /// </summary>
        private void resumeTimeTransition()
        {
            switch (timeCode)
            {
                case 0:
                    SkyGradientMorningStoryBoard1.Resume();
                    SkyGradientMorningStoryBoard2.Resume();
                    SkyGradientMorningStoryBoard3.Resume();
                    SkyGradientMorningStoryBoard4.Resume();
                    SkyGradientMorningStoryBoard5.Resume();

                    Stippled1MorningStoryBoard.Resume();
                    Stippled2MorningStoryBoard.Resume();
                    Stippled3MorningStoryBoard.Resume();
                    Stippled4MorningStoryBoard.Resume();
                    break;
                case 1:
                    SkyGradientSunsetStoryBoard1.Resume();
                    SkyGradientSunsetStoryBoard2.Resume();
                    SkyGradientSunsetStoryBoard3.Resume();
                    SkyGradientSunsetStoryBoard4.Resume();
                    SkyGradientSunsetStoryBoard5.Resume();

                    Stippled1SunsetStoryBoard.Resume();
                    Stippled2SunsetStoryBoard.Resume();
                    Stippled3SunsetStoryBoard.Resume();
                    Stippled4SunsetStoryBoard.Resume();
                    break;
                case 2:
                    SkyGradientNightStoryBoard1.Resume();
                    SkyGradientNightStoryBoard2.Resume();
                    SkyGradientNightStoryBoard3.Resume();
                    SkyGradientNightStoryBoard4.Resume();
                    SkyGradientNightStoryBoard5.Resume();

                    Stippled1NightStoryBoard.Resume();
                    Stippled2NightStoryBoard.Resume();
                    Stippled3NightStoryBoard.Resume();
                    Stippled4NightStoryBoard.Resume();
                    break;
                // Any timeCode other than 0, 1 or 2 resumes nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// Pauses the same nine storyboards per timeCode that resumeTimeTransition resumes;
        /// pauseFrontend calls it last.
        /// </summary>
        private void pauseTimeTransition()
        {
            switch (timeCode)
            {
                case 0:
                    SkyGradientMorningStoryBoard1.Pause();
                    SkyGradientMorningStoryBoard2.Pause();
                    SkyGradientMorningStoryBoard3.Pause();
                    SkyGradientMorningStoryBoard4.Pause();
                    SkyGradientMorningStoryBoard5.Pause();

                    Stippled1MorningStoryBoard.Pause();
                    Stippled2MorningStoryBoard.Pause();
                    Stippled3MorningStoryBoard.Pause();
                    Stippled4MorningStoryBoard.Pause();
                    break;
                case 1:
                    SkyGradientSunsetStoryBoard1.Pause();
                    SkyGradientSunsetStoryBoard2.Pause();
                    SkyGradientSunsetStoryBoard3.Pause();
                    SkyGradientSunsetStoryBoard4.Pause();
                    SkyGradientSunsetStoryBoard5.Pause();

                    Stippled1SunsetStoryBoard.Pause();
                    Stippled2SunsetStoryBoard.Pause();
                    Stippled3SunsetStoryBoard.Pause();
                    Stippled4SunsetStoryBoard.Pause();
                    break;
                case 2:
                    SkyGradientNightStoryBoard1.Pause();
                    SkyGradientNightStoryBoard2.Pause();
                    SkyGradientNightStoryBoard3.Pause();
                    SkyGradientNightStoryBoard4.Pause();
                    SkyGradientNightStoryBoard5.Pause();

                    Stippled1NightStoryBoard.Pause();
                    Stippled2NightStoryBoard.Pause();
                    Stippled3NightStoryBoard.Pause();
                    Stippled4NightStoryBoard.Pause();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes each beam visual from FrontEndContainer and then empties both laser collections.
        /// The clears come after the loop because clearing laserBeams while it is being enumerated
        /// would throw.
        /// </summary>
        private void cleanUpLaserBeams()
        {
            foreach (var laserBeam in laserBeams)
            {
                FrontEndContainer.Children.Remove(laserBeam.Value);
            }
            // Once dropped from laserStoryboards, these storyboards are no longer reached by
            // pauseFrontend or resumeFrontend.
            laserStoryboards.Clear();
            laserBeams.Clear();
        }
        #endregion

        #region Top Level Menu Logic
        /// <summary>
        /// Opens or closes the main menu depending on its current visibility, and resets
        /// selectedMenuIndex to 0 on both paths. Closing picks one of three resumes: the victory
        /// celebration, the challenger sequence, or the full resumeFrontend.
        /// </summary>
        private void toggleMenu()
        {
            // Ensure cursor position ends up on Cancel if the Menu is opened...
            selectedMenuIndex = 0;

            if (MainMenu.Visibility == Visibility.Hidden)
            {
                menuOpen = true;
                // Pauses all sounds the irrKlang engine is playing before the menu is drawn, so
                // sounds started after this call are not paused by it.
                engine.SetAllSoundsPaused(true);
                renderMainMenu();
                MainMenu.Visibility = Visibility.Visible;
                // pauseFrontend runs after the menu is visible and sets pausedBySystem. On
                // closing, only the challenger branch and resumeFrontend clear that flag again.
                pauseFrontend();
            }
            else
            {
                menuOpen = false;
                MainMenu.Visibility = Visibility.Hidden;
                // This branch skips the engine-wide unpause, so only the two victory sounds are
                // unpaused, and other sounds paused on opening stay paused.
                if (celebratingVictory)
                {
                    if (georgeVictorySoundInstance != null) { georgeVictorySoundInstance.Paused = false; }
                    if (rtypeVictorySoundInstance != null) { rtypeVictorySoundInstance.Paused = false; }
                    // The victory timer restarts only for the -1 and -2 champion values, the same
                    // values that stop resumeFrontend from showing the game list.
                    if (temporaryChampion == -1 || temporaryChampion == -2) { victoryTimer.Start(); }
                    RematchEndStoryboard.Resume();
                    RematchStartStoryboard.Resume();
                }
                else if (challengerJoined || challengerIntroRunning)
                {
                    // The challenger branch resumes the rematch, versus and front-end storyboards
                    // without checking whether they are animated. It unpauses only the challenger,
                    // versus and fight sound instances that exist.
                    RematchEndStoryboard.Resume();
                    RematchStartStoryboard.Resume();
                    ShowVersusStoryboard.Resume();
                    HideVersusStoryboard.Resume();
                    ShowFrontEndStoryboard.Resume();
                    pausedBySystem = false;
                    if (challengerSoundInstance != null) { challengerSoundInstance.Paused = false; }
                    if (versusSoundInstance != null) { versusSoundInstance.Paused = false; }
                    if (fightSoundInstance != null) { fightSoundInstance.Paused = false; }
                }
                else
                {
                    // Only this branch unpauses every paused engine sound before resumeFrontend
                    // restores the rest of the front end.
                    engine.SetAllSoundsPaused(false);
                    resumeFrontend();
                }
            }
        }


        #endregion
    }
}
