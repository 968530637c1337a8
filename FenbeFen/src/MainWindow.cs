/*
 * Runs a frontend's main window frame by frame. It moves through a game or category list, plays
 * each selection's preview video with timed fades whose volume follows the video's opacity, and
 * launches the chosen game with its pre and post programs on a worker thread while the frontend is
 * paused. Behind the list an attract scene plays: a monster climbs and punches a tower of building
 * blocks whose Tag values carry each block's, decal's and debris's animation state, a ship fires
 * beams, fighters spill blood and a crowd bobs. Either seat's START turns the scene into a timed
 * fight, driven by per-frame checks in manageFight and by storyboard Completed handlers that hand
 * each phase to the next: intro, FIGHT, round, decision and the rematch fade. A main menu can
 * return, exit, or start a shutdown or restart sequence that also animates any secondary windows,
 * and the sizing methods scale the scene's 1920x1080 measures by resolutionXMultiplier.
 */
using System;
using System.Dynamic;
using System.IO.Pipes;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using Color = System.Windows.Media.Color;
using Control = System.Windows.Forms.Control;
using Cursors = System.Windows.Input.Cursors;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;
using Panel = System.Windows.Controls.Panel;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Size = System.Windows.Size;
using Timer = System.Windows.Forms.Timer;
using ToolTip = System.Windows.Controls.ToolTip;

namespace FenbeFen
{
    public partial class MainWindow : Window
    {


        /// <summary>
        /// Repaints every menu entry from index 0 through totalMenuItems inclusive, so
        /// totalMenuItems must be the last child index of MainMenu; the selected entry turns
        /// yellowBrush and every other one whiteBrush, which also clears the previous highlight.
        /// </summary>
        void renderMainMenu()
        {

            for (int s = 0; s <= totalMenuItems; s++)
            {
                // Each child up to totalMenuItems has to be a TextBlock, or this cast throws.
                TextBlock menuItem = (TextBlock)MainMenu.Children[s];

                if (s == selectedMenuIndex)
                {
                    menuItem.Foreground = yellowBrush;

                }
                else
                {
                    menuItem.Foreground = whiteBrush;
                }
            }


        }
        /// <summary>
        /// Handles at most one menu action per call, tested in the order next, previous, select;
        /// because of the else chain, a next and a previous started in the same frame move the
        /// selection forward only.
        /// </summary>
        void manageMainMenu()
        {
            // One step per press, wrapping over 0 to totalMenuItems (the last index).
            if (actionStarted("RAMPAGE_NEXT_ITEM") || actionStarted("RTYPE_NEXT_ITEM"))
            {
                // With totalMenuItems 3, index 2 becomes 3 and index 3 wraps to 0.
                selectedMenuIndex = selectedMenuIndex < totalMenuItems ? selectedMenuIndex + 1 : 0;
                // Only a change of selection repaints the menu, and renderMainMenu recolors every
                // entry from the new index.
                renderMainMenu();
                playMenuSound();
            }
            else if (actionStarted("RAMPAGE_PREVIOUS_ITEM") || actionStarted("RTYPE_PREVIOUS_ITEM"))
            {
                // With totalMenuItems 3, index 0 wraps to 3.
                selectedMenuIndex = selectedMenuIndex > 0 ? selectedMenuIndex - 1 : totalMenuItems;
                renderMainMenu();
                playMenuSound();
            }
            else if (actionStarted("RAMPAGE_SELECT") || actionStarted("RTYPE_SELECT"))
            {
                // Items are told apart by their text, since EXIT shifts the positions of the others.
                switch (((TextBlock)MainMenu.Children[selectedMenuIndex]).Text)
                {
                    // RETURN only toggles the menu, the same call startShutdown makes as its last
                    // step; an entry whose text matches none of the four cases does nothing when
                    // selected.
                    case "RETURN":
                        toggleMenu();
                        break;
                    case "EXIT":
                        // The secondary windows would keep the program alive after Close alone.
                        System.Windows.Application.Current.Shutdown();
                        break;
                    // SHUTDOWN and RESTART run the same sequence and differ only in
                    // restartAfterShutdown, which is set before startShutdown so it is in place
                    // when that sequence begins.
                    case "SHUTDOWN":
                        restartAfterShutdown = false;
                        startShutdown();
                        break;
                    case "RESTART":
                        restartAfterShutdown = true;
                        startShutdown();
                        break;
                }
            }
        }
        /// <summary>
        /// Puts the scene into its shutdown state: inputs released, the regular and knife
        /// storyboards stopped, the knife scene reset to rest, shutdownSequenceActivated raised,
        /// and each present secondary window's animation timer running before the menu is toggled.
        /// </summary>
        void startShutdown()
        {
            releaseAllInputs();//if we don't do this here the game will send a final button sequence to the game and throw up the launch the game;
            // Running storyboards are stopped before frontendLoop begins shutdownStoryboard again,
            // so restarting it always plays from the start.
            shutdownStoryboard.Stop();
            // Stopping a storyboard takes its animated values off the elements, so the base values
            // set below are what shows.
            regularlyScheduledProgrammingStoryboard.Stop();
            KnifeStoryboard.Stop();
            // The knife scene restarts from rest: no danger, no throw allowed, and every frame
            // counter back to 0.
            haggarInDanger = false;
            canThrowKnife = false;

            // A top of -knifeHeight puts the knife's bottom edge at the canvas top, just out of
            // view.
            Canvas.SetTop(KnifeRectangle, -knifeHeight);
            haggarFrameToDisplay = 0;
            haggarTicks = 0;
            fuseFrameToDisplay = 0;
            igniteFrameToDisplay = 0;
            // IgniteRectangle starts fully opaque for the new sequence.
            IgniteRectangle.Opacity = 1;

            // manageVideo tests this flag and starts no video while it is set.
            shutdownSequenceActivated = true;

            // marqueeDisplay is set in provisionSecondaryWindows in the same step that creates
            // marqueeWindow.
            if (marqueeDisplay)
            {
                // Detached first, so a shutdown chosen again while one is pending adds no second
                // handler.
                marqueeWindow.damndAnimationTimer.Tick -= new EventHandler(marqueeWindow.animateSecondaryDisplay);
                marqueeWindow.damndAnimationTimer.Tick += new EventHandler(marqueeWindow.animateSecondaryDisplay);
                marqueeWindow.damndAnimationTimer.Start();
            }

            // The flyer and instruction windows get the same detach-then-attach, so each timer
            // keeps a single handler.
            if (flyerDisplay)
            {
                flyerWindow.damndAnimationTimer.Tick -= new EventHandler(flyerWindow.animateSecondaryDisplay);
                flyerWindow.damndAnimationTimer.Tick += new EventHandler(flyerWindow.animateSecondaryDisplay);
                flyerWindow.damndAnimationTimer.Start();
            }

            if (instructionDisplay)
            {
                instructionWindow.damndAnimationTimer.Tick -= new EventHandler(instructionWindow.animateSecondaryDisplay);
                instructionWindow.damndAnimationTimer.Tick += new EventHandler(instructionWindow.animateSecondaryDisplay);
                instructionWindow.damndAnimationTimer.Start();
            }

            // As with RETURN, the menu is toggled, here only after every reset above.
            toggleMenu();
        }
        void rtypeDropWarp()
        {
            // The ship leaves the scene: it speeds off past the right edge from where it is drawn
            // and stays there until knifeAnimation_Completed starts it flying again.
            engine.Play2D(warpSource, false, false, false);
            // The position is read before the flying storyboard is stopped, because Stop removes
            // its animated value and Canvas.GetLeft would then return the base value instead of
            // where the ship is drawn.
            double shipLeft = Canvas.GetLeft(Rtype);
            RtypeFlyingStoryboard.Stop();

            DoubleAnimation warpAnimation = new DoubleAnimation();
            warpAnimation.From = shipLeft;
            // Ending at width puts the ship's left edge on the canvas's right edge, so it finishes
            // fully out of view.
            warpAnimation.To = width;
            // An AccelerationRatio of 1 speeds up over the whole half second, so the ship starts
            // slowly and leaves at its fastest.
            warpAnimation.AccelerationRatio = 1;
            warpAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.5));
            Storyboard.SetTarget(warpAnimation, Rtype);
            Storyboard.SetTargetProperty(warpAnimation, new PropertyPath("(Canvas.Left)"));

            // A new storyboard is built on each call, and pathAnimationStoryboard_Completed is
            // attached to that one only.
            Storyboard pathAnimationStoryboard = new Storyboard();
            pathAnimationStoryboard.Children.Add(warpAnimation);
            pathAnimationStoryboard.Completed += new EventHandler(pathAnimationStoryboard_Completed);
            pathAnimationStoryboard.Begin();
        }
        void manageScreenSaver()
        {
            // With snapshotflicker on, the snapshot shown steps through the list that is showing
            // about once a second, with the paused video hidden from over it;
            // ScreensaverEndStoryboard's Completed handler puts the selected entry back.
            if (snapshotFlicker && totalList > -1 && snapShotFlickerTimer.ElapsedMilliseconds > 1000)
            {
                // Restarting at each step makes the next one wait over 1000 ms again; the check
                // runs once per call, so steps land on the first frame after each second.
                snapShotFlickerTimer.Restart();
                // With totalList 4 the index runs 0 to 4 and then wraps to 0; an empty list is -1,
                // which the condition above rules out.
                snapShotFlickerIndex = snapShotFlickerIndex < totalList ? snapShotFlickerIndex + 1 : 0;
                // categoryThumbnails in the category view, snapShots in a game list; both are
                // indexed up to totalList.
                ImageBrush snapShot = categorySelection ? categoryThumbnails[snapShotFlickerIndex] : snapShots[snapShotFlickerIndex];
                // An entry with no art shows versusThumbnailImage instead.
                if (snapShot == null)
                {
                    SnapShotRectangle.Fill = versusThumbnailImage;
                }
                else
                {
                    SnapShotRectangle.Fill = snapShot;
                }
                Video.Visibility = Visibility.Hidden;
            }
        }
        void provisionSecondaryWindows()
        {
            // A display whose configured name matches no screen stays off. The flags and widths
            // must be set before the lists load, which read them for the art.
            foreach (Screen screen in Screen.AllScreens)
            {
                // The three checks are independent, so a screen whose DeviceName matches two
                // configured names gets two windows.
                if (screen.DeviceName == marqueeDisplayName)
                {
                    marqueeWindow = new SecondaryWindow(screen);
                    // The width comes from the screen's Bounds, not from the new window.
                    marqueeWindowWidth = screen.Bounds.Width;
                    marqueeDisplay = true;
                    marqueeWindow.Show();
                }
                if (screen.DeviceName == flyerDisplayName)
                {
                    flyerWindow = new SecondaryWindow(screen);
                    flyerWindowWidth = screen.Bounds.Width;
                    flyerDisplay = true;
                    flyerWindow.Show();
                }
                if (screen.DeviceName == instructionDisplayName)
                {
                    instructionWindow = new SecondaryWindow(screen);
                    instructionWindowWidth = screen.Bounds.Width;
                    instructionDisplay = true;
                    instructionWindow.Show();
                }
            }
        }
        /// <summary>
        /// Called each frame: once media has opened it begins the fade-out in time to end with the
        /// video; outside a launch it makes the volume follow the opacity; and once the start wait
        /// has passed it gives the selection its source or rewinds the video that just ended.
        /// </summary>
        void manageVideo()
        {
            if (!awaitingAsync)//we don't want to manage video and stuff whilst awaiting async;
            {


                // The fade-out starts videoFadeOutDuration before the end: with videoLength 30000
                // and videoFadeOutDuration 1000 it begins once 29000 ms have passed since
                // playMediaElement restarted the stopwatch; videoLength stays 0 until
                // VideoElement_MediaOpened sets it.
                if (videoLength > 0 && videoFadeOutStopwatch.ElapsedMilliseconds >= (videoLength - videoFadeOutDuration))
                {
                    videoFadeOutStoryboard.Begin();
                    // Stopping and resetting keeps the fade-out from starting again on later
                    // frames until playMediaElement restarts the stopwatch.
                    videoFadeOutStopwatch.Stop();
                    videoFadeOutStopwatch.Reset();
                    videoFading = true;




                }

                // While a game is launched the volume is left as it is.
                if (!itsGoTime)
                {
                    AdjustVideoVolume();
                }
                // videoFadeInStopwatch times the wait before a video starts; resetVideo and
                // VideoElement_MediaEnded restart it.
                if (videoFadeInStopwatch.ElapsedMilliseconds >= videoFadeInDuration)
                {
                    // Nothing starts when the current entry has no video in the list on show, and
                    // the stopwatch keeps running.
                    if ((categorySelection && categoryVideoUrls[selectedGameIndex] != null) || (!categorySelection && videoUrls[selectedGameIndex] != null))
                    {
                        if (!shutdownSequenceActivated && !isVideoPlaying)
                        {
                            // videoLength 0 means no media has opened since resetVideo, so the
                            // entry's source is assigned; otherwise the ended video is replayed
                            // from its start.
                            if (videoLength == 0)
                            {
                                if (!categorySelection)
                                {
                                    if (videoUrls[selectedGameIndex] != null)
                                        VideoElement.Source = videoUrls[selectedGameIndex];
                                }
                                else
                                {
                                    if (categoryVideoUrls[selectedGameIndex] != null)
                                        VideoElement.Source = categoryVideoUrls[selectedGameIndex];
                                }
                            }
                            // Stopped and reset, the stopwatch reads 0, which keeps this block
                            // from running again until it is restarted.
                            videoFadeInStopwatch.Stop();
                            videoFadeInStopwatch.Reset();

                            if (videoLength != 0)
                            {
                                // A replay rewinds, plays and starts the fade-in itself through
                                // playMediaElement.
                                VideoElement.Position = TimeSpan.FromSeconds(0);
                                VideoElement.Play();
                                playMediaElement();
                            }
                            else
                            {
                                // For a new source, isVideoPlaying is set before Play so that
                                // VideoElement_MediaOpened, which returns early while it is false,
                                // goes on to measure the video and start the fade-in.
                                isVideoPlaying = true;
                                VideoElement.Play();



                            }

                        }
                    }
                }

            }
        }
        /// <summary>
        /// Builds the two video fade storyboards, matches the video's stretch to the snapshots,
        /// hooks the media events and starts the first wait; each call adds another animation and
        /// handler to the same storyboards.
        /// </summary>
        void provisionVideo()
        {
            // Video starts hidden (the view's Opacity 0); both fades run from the current opacity.
            DoubleAnimation fadeIn = new DoubleAnimation(1, TimeSpan.FromMilliseconds(videoFadeInDuration));
            Storyboard.SetTarget(fadeIn, Video);
            Storyboard.SetTargetProperty(fadeIn, new PropertyPath(UIElement.OpacityProperty));
            videoFadeInStoryboard.Children.Add(fadeIn);
            // The fade-in's Completed clears videoMaterializing, the fade-out's clears
            // videoFading.
            videoFadeInStoryboard.Completed += new EventHandler(videoFadeInStoryboard_Completed);

            DoubleAnimation fadeOut = new DoubleAnimation(0, TimeSpan.FromMilliseconds(videoFadeOutDuration));
            Storyboard.SetTarget(fadeOut, Video);
            Storyboard.SetTargetProperty(fadeOut, new PropertyPath(UIElement.OpacityProperty));
            videoFadeOutStoryboard.Children.Add(fadeOut);
            videoFadeOutStoryboard.Completed += new EventHandler(videoFadeOutStoryboard_Completed);

            // The video follows the stretch setting like the snapshots.
            VideoElement.Stretch = stretch ? Stretch.Fill : Stretch.Uniform;

            // MediaOpened measures a new source and fades it in; MediaEnded stops the video and
            // starts the wait before a replay.
            VideoElement.MediaOpened += new RoutedEventHandler(VideoElement_MediaOpened);
            VideoElement.MediaEnded += new RoutedEventHandler(VideoElement_MediaEnded);

            // The first video of the start list waits for videoFadeInDuration like any other.
            videoFadeInStopwatch.Start();
        }
        /// <summary>
        /// Ends the materializing phase that playMediaElement starts.
        /// </summary>
        void videoFadeInStoryboard_Completed(object sender, EventArgs e)
        {
            videoMaterializing = false;
        }
        /// <summary>
        /// Ends the fading phase begun in manageVideo; stopVideo clears both flags itself when it
        /// stops the storyboards early.
        /// </summary>
        void videoFadeOutStoryboard_Completed(object sender, EventArgs e)
        {
            videoFading = false;
        }
        void VideoElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            // A source that opens after stopVideo and resetVideo belongs to an old selection.
            if (!isVideoPlaying)
                return;

            // Media with no known duration leaves videoLength at 0, so manageVideo schedules no
            // fade-out for it.
            if (VideoElement.NaturalDuration.HasTimeSpan)
            {
                // Kept in milliseconds, the unit manageVideo compares with videoFadeOutStopwatch.
                videoLength = VideoElement.NaturalDuration.TimeSpan.TotalMilliseconds;
            }
            // While the frontend is paused, resumeVideo starts the fade-in instead.
            if (!pausedBySystem)
            {
                playMediaElement();
            }
        }
        void VideoElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            // The video has faded out by now; manageVideo plays it again from the start after
            // the fade-in delay.
            VideoElement.Stop();
            // isVideoPlaying false with videoLength kept is what sends manageVideo down the replay
            // branch instead of assigning the source again.
            isVideoPlaying = false;
            videoFadeInStopwatch.Restart();
        }
        /// <summary>
        /// Marks the video as playing and begins the fade-in; the caller must already have called
        /// VideoElement.Play. Restarting videoFadeOutStopwatch here makes the fade-out lead in
        /// manageVideo count from the start of playback.
        /// </summary>
        void playMediaElement()
        {
            isVideoPlaying = true;
            videoFading = false;
            videoMaterializing = true;
            videoFadeInStoryboard.Begin();
            videoFadeOutStopwatch.Restart();
        }
        /// <summary>
        /// Stopping the storyboards takes their animated opacity off Video, so it drops back to its
        /// base value at once; the flags their Completed handlers would clear are cleared here
        /// instead. isVideoPlaying is left for resetVideo, which the callers here run next.
        /// </summary>
        void stopVideo()
        {
            videoFadeInStoryboard.Stop();
            videoFadeOutStoryboard.Stop();
            videoMaterializing = false;
            videoFading = false;
            VideoElement.Stop();
        }
        void resetVideo()
        {
            // Source is cleared so that manageVideo assigns the new selection's video, even when
            // it is the same file.
            VideoElement.Source = null;
            // videoLength 0 sends manageVideo down the new-source branch, and isVideoPlaying false
            // makes a late MediaOpened from the old source return early.
            videoLength = 0;
            isVideoPlaying = false;
            // Reset without a start, so the fade-out timing stays at 0 until playMediaElement.
            videoFadeOutStopwatch.Reset();
            videoFadeInStopwatch.Restart();
        }
        void AdjustVideoVolume()
        {
            // The volume follows the fades: minimumVolume while hidden, videoVolume when fully shown.
            VideoElement.Volume = minimumVolume + (videoVolume - minimumVolume) * Video.Opacity;
        }
        /// <summary>
        /// The directions are checked in a fixed order with no else; the first accepted one
        /// restarts gameListTimer, so later ones in the same call fall inside timeToChange and are
        /// dropped while it stays above 0. Pages move by currentItemsToPage, items by one.
        /// </summary>
        void manageGameList()
        {
            if (frontendInputs["RAMPAGE_NEXT_PAGE"].wasPressed || frontendInputs["RTYPE_NEXT_PAGE"].wasPressed)
            {


                changeListItem(currentItemsToPage);
            }
            if (frontendInputs["RAMPAGE_PREVIOUS_PAGE"].wasPressed || frontendInputs["RTYPE_PREVIOUS_PAGE"].wasPressed)
            {

                changeListItem(-currentItemsToPage);

            }
            if (frontendInputs["RAMPAGE_NEXT_ITEM"].wasPressed || frontendInputs["RTYPE_NEXT_ITEM"].wasPressed)
            {
                changeListItem(1);

            }
            if (frontendInputs["RAMPAGE_PREVIOUS_ITEM"].wasPressed || frontendInputs["RTYPE_PREVIOUS_ITEM"].wasPressed)
            {
                changeListItem(-1);

            }
        }
        /// <summary>
        /// Runs each frame in the list: it grows the selected title, then handles at most one of
        /// select or back, select first.
        /// </summary>
        void manageListSelection()
        {
            scaleSelectedTitle();

            // An empty list has nothing to open or launch.
            if (totalList > -1 && (actionStarted("RAMPAGE_SELECT") || actionStarted("RTYPE_SELECT")))
            {
                // In the category view select opens the category; in a game list it launches the
                // game.
                if (categorySelection)
                {
                    selectCategory();
                }
                else
                {
                    launchGame();
                }
            }
            else if (actionStarted("RAMPAGE_BACK") || actionStarted("RTYPE_BACK"))
            {
                // Back reaches the categories only from a game list with categories enabled; in
                // the category view it does nothing.
                if (renderCategories && !categorySelection)
                {
                    showCategories();
                }
            }
        }
        void scaleSelectedTitle()
        {
            // The selected title grows from its size toward textScaleMultiplier times it over
            // the first second it is selected; gameListTimer restarts with each render.
            double progress = Math.Min(gameListTimer.ElapsedMilliseconds / 1000.0, 1);
            // The selected title sits at menuHalfWayPoint, the middle child: with 9 list items
            // that is index 4.
            TextBlock selectedTitle = (TextBlock)GameList.Children[menuHalfWayPoint];
            // With selectedGameFontSize 40 and textScaleMultiplier 1.5, half a second in gives 40
            // × (1 + 0.5 × 0.5) = 50, and from one second on 60.
            selectedTitle.FontSize = selectedGameFontSize * (1 + (textScaleMultiplier - 1) * progress);
        }
        /// <summary>
        /// Switches to the category list with the open category selected, so leaving a game list
        /// comes back to the category it came from.
        /// </summary>
        void showCategories()
        {
            engine.Play2D(backSoundSource, false, false, false);
            categorySelection = true;
            totalList = totalCategories;
            selectedGameIndex = currentCategoryIndex;
            // The index may be unchanged while the list is another, so the video is reset here
            // rather than through renderGameListCheck.
            stopVideo();
            resetVideo();
            renderGameList(false);
        }
        /// <summary>
        /// Opens the selected category: it is kept in currentCategoryIndex for showCategories, the
        /// category view is left, and that category's game list is loaded asynchronously and
        /// rendered from its first entry.
        /// </summary>
        async void selectCategory()
        {
            engine.Play2D(selectCategorySoundSource, false, false, false);
            currentCategoryIndex = selectedGameIndex;
            categorySelection = false;
            stopVideo();
            resetVideo();
            // The index is set before the load: populateGamesList clears awaitingAsync on its own
            // thread, and a frame may run before this method resumes.
            selectedGameIndex = 0;
            awaitingAsync = true;
            // The list file's name comes from categoryLists and is joined to path with a
            // backslash.
            await asyncPopulateGamesList(path + "\\" + categoryLists[currentCategoryIndex]);
            // The await resumes on the UI thread here, so the list is rendered on the thread that
            // owns the window.
            renderGameList(false);
        }
        /// <summary>
        /// Runs the selected game's pre program, the game and its post program in turn with the
        /// frontend paused, then resumes the frontend and restarts the launch input delay.
        /// </summary>
        async void launchGame()
        {
            // Copied before the await so the programs come from the entry selected at launch, even
            // if selectedGameIndex changes meanwhile.
            int game = selectedGameIndex;
            engine.Play2D(selectGameSoundSource, false, false, false);
            // itsGoTime keeps manageVideo from adjusting the volume until the programs have ended.
            itsGoTime = true;
            pauseFrontend();
            releaseAllInputs();

            // The processes are waited for off the UI thread, so the window keeps drawing and
            // manageRunningGame can kill the game.
            await System.Threading.Tasks.Task.Run(() =>
            {
                // runProcess skips an empty binary, so an entry without pre or post programs runs
                // just the game.
                runProcess(preBinaries[game], preArgs[game], preDirectories[game], false);
                // Only the game itself is stored in gameProcess (isGame true), so only it can be
                // ended from manageRunningGame.
                runProcess(binaries[game], args[game], directories[game], true);
                runProcess(postBinaries[game], postArgs[game], postDirectories[game], false);
            });

            // These run after all three programs have ended or failed to start, back on the UI
            // thread.
            resumeFrontend();
            itsGoTime = false;
            launchInputDelayTimer.Restart();
            // The screensaver's idle time counts from the game's end.
            if (screenSaverTimeInMilliseconds >= 1)
            {
                screenSaverTimer.Restart();
            }
        }
        /// <summary>
        /// Starts one program and blocks the calling thread until it exits; an empty binary starts
        /// nothing.
        /// </summary>
        void runProcess(string binary, string arguments, string directory, bool isGame)
        {
            if (binary == string.Empty)
                return;

            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            // The binary is looked up in directory; Path.Combine returns binary alone when it is a
            // rooted path.
            startInfo.FileName = System.IO.Path.Combine(directory, binary);
            startInfo.Arguments = arguments;
            startInfo.WorkingDirectory = directory;
            // Without the shell the file is started directly as a program, in WorkingDirectory.
            startInfo.UseShellExecute = false;
            try
            {
                using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo))
                {
                    if (isGame)
                    {
                        // gameProcess is written on the worker thread and read by
                        // manageRunningGame on the UI thread.
                        gameProcess = process;
                    }
                    process.WaitForExit();
                    // Cleared once each program exits, so an ended process is not left to kill.
                    gameProcess = null;
                }
            }
            catch (Exception)
            {
                // A program that can't be started is skipped, so the frontend still resumes.
                gameProcess = null;
            }
        }
        /// <summary>
        /// A menu press during a game ends it, but only when killChoice is set for the entry at
        /// selectedGameIndex.
        /// </summary>
        void manageRunningGame()
        {
            if ((actionStarted("RAMPAGE_MENU") || actionStarted("RTYPE_MENU")) && killChoice[selectedGameIndex])
            {
                // Copied first because the worker thread may clear gameProcess between the null
                // check and Kill.
                System.Diagnostics.Process process = gameProcess;
                if (process != null)
                {
                    try
                    {
                        // Ending the game makes WaitForExit return in runProcess, so the post
                        // program still runs and launchGame then resumes the frontend.
                        process.Kill();
                    }
                    catch (Exception)
                    {
                        // The game ended on its own meanwhile.
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the selection moved since the last render, after stopping and
        /// resetting the video so the new entry's video starts after the usual wait; lastGameIndex
        /// is not updated here.
        /// </summary>
        bool renderGameListCheck()
        {
            if (lastGameIndex == selectedGameIndex) //check if the selected game index has changed. if not, stop execution;
                return false;
            //we need to stop the existing video before drawing the new list;
            stopVideo();
            resetVideo();

            return true;
        }
        /// <summary>
        /// Moves the selection by change with a single wrap at either end, then renders only if the
        /// index really changed.
        /// </summary>
        void calculateGame(int change)
        {
            int newIndex = selectedGameIndex + change;
            if (newIndex > totalList)
            {
                // With totalList 9 (ten entries), index 8 plus 5 is 13, which becomes 13 − 9 − 1 =
                // 3.
                newIndex = newIndex - (totalList) - 1;
            }
            else if (newIndex < 0)
            {

                // Index 2 minus 5 is −3, which becomes 9 − 3 + 1 = 7.
                newIndex = totalList + newIndex + 1;
            }
            // One wrap lands in range as long as the size of change is at most totalList + 1, the
            // number of entries.
            selectedGameIndex = newIndex;

            // With a single entry (totalList 0), a step of 1 gives 1, wraps to 0, and the
            // unchanged index means no render.
            if (renderGameListCheck())
                renderGameList(true);

        }
        /// <summary>
        /// Accepts a change only after more than timeToChange milliseconds on gameListTimer, and
        /// each accepted change shortens that wait by timeToChangeScale while the wait is above the
        /// step.
        /// </summary>
        void changeListItem(int change)
        {
            if (gameListTimer.ElapsedMilliseconds > timeToChange)
            {
                // With timeToChange 300 and timeToChangeScale 50 the waits go 300, 250, 200, 150,
                // 100, 50 and then stay at 50.
                if (timeToChange > timeToChangeScale)
                    timeToChange -= timeToChangeScale;

                // This restart also starts the title growth in scaleSelectedTitle.
                gameListTimer.Restart();
                calculateGame(change);

            }
        }
        /// <summary>
        /// Rebuilds the tower as untouched: each block, its decal and its debris at index i take
        /// the block's row, frame 0 and tag 0, with the debris hidden. buildingDebris and
        /// buildingBlockDecals are indexed alongside buildingBlocks, so the three lists must keep
        /// the same order and length.
        /// </summary>
        void respawnBuilding()
        {
            int i = 0;
            foreach (Rectangle building in buildingBlocks)
            {
                building.SetValue(TagProperty, 0);
                // Blocks stack from the top: with chunkHeight 103, block 3 starts at 309.
                double blockTop = chunkHeight * i;
                Canvas.SetTop(building, blockTop);

                // timeCode selects the sheets loaded for one of the three times (plain, _sunset,
                // _night).
                building.Fill = buildingBlockAnimationFrames[timeCode][0];


                Rectangle debris = buildingDebris[i];
                debris.Fill = buildingDebrisAnimationFrames[timeCode][0];
                // Clearing the decal and its tag stops animateBuildingChunkDecal from drawing over
                // the fresh block.
                buildingBlockDecals[i].Fill = null;

                buildingBlockDecals[i].SetValue(TagProperty, 0);

                debris.SetValue(TagProperty, 0);


                // With tag 0 animateDebris leaves it alone, and hidden it no longer shows where
                // its fall ended.
                debris.Visibility = Visibility.Hidden;


                // Back at the top of its block, where its fall animation starts.
                Canvas.SetTop(debris, blockTop);


                i++;
            }
        }

        /// <summary>
        /// Builds four blood drop storyboards, each a 0.3 s flight along its own cubic Bézier from
        /// a common start near the fighters to just below ForegroundObjects, turning with the
        /// curve. The transforms are registered by name on this window, and RegisterName throws for
        /// a name already taken, so this can run only once.
        /// </summary>
        void provisionFighterBlood()
        {

            // Three 19 by 10 source rectangles, 23 apart.
            bloodRects.Add(new Rect(0, 0, 19, 10));
            bloodRects.Add(new Rect(23, 0, 19, 10));
            bloodRects.Add(new Rect(46, 0, 19, 10));
            // Both sides are scaled by resolutionXMultiplier and rounded up: at 2 the drops are 38
            // by 20.
            double bloodWidth = Math.Ceiling(19 * resolutionXMultiplier);
            double bloodHeight = Math.Ceiling(10 * resolutionXMultiplier);
            Blood.Width = bloodWidth;
            Blood.Height = bloodHeight;

            Blood2.Width = bloodWidth;
            Blood2.Height = bloodHeight;
            Blood3.Width = bloodWidth;
            Blood3.Height = bloodHeight;
            Blood4.Width = bloodWidth;
            Blood4.Height = bloodHeight;
            // FightersRectangle's left edge is width − Right − Width, so the start lies 82 scaled
            // units inside it; its Width and Canvas.Right must be set before this runs.
            double startX = width - (FightersRectangle.Width + Canvas.GetRight(FightersRectangle) - 82 * resolutionXMultiplier);
            double startY = 392 * resolutionXMultiplier;

            double fightersHeight =
                FightersRectangle.Height;
            // Two units past ForegroundObjects' height, so each drop finishes just below its
            // bottom edge.
            double endY = ForegroundObjects.Height + 2;
            MatrixTransform bloodOneTransform = new MatrixTransform();
            Blood.RenderTransform = bloodOneTransform;
            // The storyboards find this transform by name through the window that spillBlood
            // passes to Begin.
            RegisterName("Blood1MatrixTransform", bloodOneTransform);



            // Create a MatrixAnimationUsingPath to move the
            // blood along the path by animating
            // its MatrixTransform property.
            PathGeometry bloodPath = new PathGeometry();
            PathFigure pFigure = new PathFigure();
            pFigure.StartPoint = new Point(startX, startY);
            // Three points make one cubic Bézier, two control points then the end; with
            // FightersRectangle 694 high the first control point is 370 down, shared by all four
            // drops.
            PolyBezierSegment pBezierSegment = new PolyBezierSegment();
            pBezierSegment.Points.Add(new Point(startX - 16 * resolutionXMultiplier, fightersHeight * 0.5331412103746398));
            // At width 1920 with a 694-high fighters rectangle, this control point is at (315, 50)
            // and the end at x 135; the other drops move them to (375, 70) and 210, (435, 90) and
            // 285, (495, 110) and 360.
            pBezierSegment.Points.Add(new Point(width * 0.1640625, fightersHeight * 0.0720461095100865));
            pBezierSegment.Points.Add(new Point(width * 0.0703125, endY));

            pFigure.Segments.Add(pBezierSegment);
            // Frozen, the figure, path and animation are read-only once built.
            pFigure.Freeze();
            bloodPath.Figures.Add(pFigure);
            bloodPath.Freeze();

            MatrixAnimationUsingPath moveAnimation = new MatrixAnimationUsingPath();
            moveAnimation.PathGeometry = bloodPath;
            moveAnimation.Duration = TimeSpan.FromSeconds(.3);
            // The drop turns to follow the curve's direction as it flies.
            moveAnimation.DoesRotateWithTangent = true;
            Storyboard.SetTargetName(moveAnimation, "Blood1MatrixTransform");
            Storyboard.SetTargetProperty(moveAnimation, new PropertyPath(MatrixTransform.MatrixProperty));
            moveAnimation.Freeze();

            blood1Storyboard = new Storyboard();

            blood1Storyboard.Children.Add(moveAnimation);
            blood1Storyboard.Freeze();

            // The second to fourth drops repeat the first with their own transform name, second
            // control point and end point.
            MatrixTransform bloodTwoTransform = new MatrixTransform();
            Blood2.RenderTransform = bloodTwoTransform;
            RegisterName("blood2MatrixTransform", bloodTwoTransform);



            // Create a MatrixAnimationUsingPath to move the
            // blood along the path by animating
            // its MatrixTransform property.
            PathGeometry bloodPath2 = new PathGeometry();
            PathFigure pFigure2 = new PathFigure();
            pFigure2.StartPoint = new Point(startX, startY);

            PolyBezierSegment pBezierSegment2 = new PolyBezierSegment();
            pBezierSegment2.Points.Add(new Point(startX - 16 * resolutionXMultiplier, fightersHeight * 0.5331412103746398));
            pBezierSegment2.Points.Add(new Point(width * 0.1953125, fightersHeight * 0.100864553314121));
            pBezierSegment2.Points.Add(new Point(width * 0.109375, endY));
            pFigure2.Segments.Add(pBezierSegment2);
            pFigure2.Freeze();
            bloodPath2.Figures.Add(pFigure2);
            bloodPath2.Freeze();

            MatrixAnimationUsingPath moveAnimation2 = new MatrixAnimationUsingPath();
            moveAnimation2.PathGeometry = bloodPath2;
            moveAnimation2.Duration = TimeSpan.FromSeconds(.3);
            moveAnimation2.DoesRotateWithTangent = true;
            Storyboard.SetTargetName(moveAnimation2, "blood2MatrixTransform");//renderTransform inside our storyboard;
            Storyboard.SetTargetProperty(moveAnimation2, new PropertyPath(MatrixTransform.MatrixProperty));
            moveAnimation2.Freeze();
            blood2Storyboard = new Storyboard();

            blood2Storyboard.Children.Add(moveAnimation2);
            blood2Storyboard.Freeze();


            MatrixTransform bloodThreeTransform = new MatrixTransform();
            Blood3.RenderTransform = bloodThreeTransform;
            RegisterName("blood3MatrixTransform", bloodThreeTransform);



            // Create a MatrixAnimationUsingPath to move the
            // blood along the path by animating
            // its MatrixTransform property.
            PathGeometry bloodPath3 = new PathGeometry();
            PathFigure pFigure3 = new PathFigure();
            pFigure3.StartPoint = new Point(startX, startY);

            PolyBezierSegment pBezierSegment3 = new PolyBezierSegment();
            pBezierSegment3.Points.Add(new Point(startX - 16 * resolutionXMultiplier, fightersHeight * 0.5331412103746398));
            pBezierSegment3.Points.Add(new Point(width * 0.2265625, fightersHeight * 0.1296829971181556));
            pBezierSegment3.Points.Add(new Point(width * 0.1484375, endY));
            pFigure3.Segments.Add(pBezierSegment3);
            pFigure3.Freeze();
            bloodPath3.Figures.Add(pFigure3);
            bloodPath3.Freeze();

            MatrixAnimationUsingPath moveAnimation3 = new MatrixAnimationUsingPath();
            moveAnimation3.PathGeometry = bloodPath3;
            moveAnimation3.Duration = TimeSpan.FromSeconds(.3);
            moveAnimation3.DoesRotateWithTangent = true;
            Storyboard.SetTargetName(moveAnimation3, "blood3MatrixTransform");//renderTransform inside our storyboard;
            Storyboard.SetTargetProperty(moveAnimation3, new PropertyPath(MatrixTransform.MatrixProperty));
            moveAnimation3.Freeze();
            blood3Storyboard = new Storyboard();

            blood3Storyboard.Children.Add(moveAnimation3);
            blood3Storyboard.Freeze();



            MatrixTransform bloodFourTransform = new MatrixTransform();
            Blood4.RenderTransform = bloodFourTransform;
            RegisterName("blood4MatrixTransform", bloodFourTransform);



            // Create a MatrixAnimationUsingPath to move the
            // blood along the path by animating
            // its MatrixTransform property.
            PathGeometry bloodPath4 = new PathGeometry();
            PathFigure pFigure4 = new PathFigure();
            pFigure4.StartPoint = new Point(startX, startY);

            PolyBezierSegment pBezierSegment4 = new PolyBezierSegment();
            pBezierSegment4.Points.Add(new Point(startX - 16 * resolutionXMultiplier, fightersHeight * 0.5331412103746398));
            pBezierSegment4.Points.Add(new Point(width * 0.2578125, fightersHeight * 0.1585014409221902));
            pBezierSegment4.Points.Add(new Point(width * 0.1875, endY));
            pFigure4.Segments.Add(pBezierSegment4);
            pFigure4.Freeze();
            bloodPath4.Figures.Add(pFigure4);
            bloodPath4.Freeze();

            MatrixAnimationUsingPath moveAnimation4 = new MatrixAnimationUsingPath();
            moveAnimation4.PathGeometry = bloodPath4;
            moveAnimation4.Duration = TimeSpan.FromSeconds(.3);
            moveAnimation4.DoesRotateWithTangent = true;
            Storyboard.SetTargetName(moveAnimation4, "blood4MatrixTransform");//renderTransform inside our storyboard;
            Storyboard.SetTargetProperty(moveAnimation4, new PropertyPath(MatrixTransform.MatrixProperty));
            moveAnimation4.Freeze();
            blood4Storyboard = new Storyboard();

            blood4Storyboard.Children.Add(moveAnimation4);
            blood4Storyboard.Freeze();
        }
        /// <summary>
        /// Fires one beam: the ship shows its firing frame, and a new beam rectangle is added to
        /// the scene and sent right in one second. The beam and its storyboard are stored under the
        /// same Guid in laserBeams and laserStoryboards.
        /// </summary>
        void rtypeShootLaser()
        {
            playRtypeLaserSound();
            Rtype.Fill = rtypeAnimationFrames[timeCode][1];
            rtypeCurrentFrame = 1;

            // Restarts the count animateAttractScene uses to bring the ship back to frame 0.
            rtypeFrameToDisplay = 0;

            System.Windows.Shapes.Rectangle laserRect = new System.Windows.Shapes.Rectangle();
            laserRect.IsHitTestVisible = false;
            laserRect.Width = rtypeLaserWidth;
            laserRect.Height = rtypeLaserHeight;
            laserRect.Fill = rtypeLaserBrush;
            // Every beam flies at the fixed height set in setCharacterDimensions; only its start
            // follows the ship.
            Canvas.SetTop(laserRect, rtypeLaserVerticalPosition);
            Panel.SetZIndex(laserRect, 60);


            Guid laserGuid = Guid.NewGuid();

            FrontEndContainer.Children.Add(laserRect);
            laserBeams.Add(laserGuid, laserRect);

            Storyboard laserStoryboard = new Storyboard();
            // The beam starts at the ship's nose: the ship's animated left plus
            // rtypeShipOnlyLength.
            double rtypeRight = Canvas.GetLeft(Rtype) + rtypeShipOnlyLength;
            DoubleAnimation laserAnimation = new DoubleAnimation();
            laserAnimation.From = rtypeRight;
            // It travels one screen width and holds there; with the ship on screen it ends past
            // width, where manageFight treats the beam as gone.
            laserAnimation.To = width + rtypeRight;
            laserAnimation.SpeedRatio = 1.0;
            laserAnimation.Duration = new Duration(TimeSpan.FromSeconds(1));
            laserAnimation.AutoReverse = false;
            Storyboard.SetTarget(laserAnimation, laserRect);
            Storyboard.SetTargetProperty(laserAnimation, new PropertyPath("(Canvas.Left)"));
            laserAnimation.Freeze();
            laserStoryboard.Children.Add(laserAnimation);
            laserStoryboard.Freeze();
            laserStoryboards.Add(laserGuid, laserStoryboard);

            // Begun without a containing element, unlike the blood storyboards.
            laserStoryboard.Begin();
        }

        /// <summary>
        /// Sends the crowd off: each spectator tile bobs on Canvas.Bottom forever while sliding off
        /// its nearer side over seven seconds. The storyboards are not kept;
        /// RematchStartStoryboard_Completed removes both animations from each tile.
        /// </summary>
        void makeCrowdFlee()
        {

            // Z-indexes count down from 110 in spectatorTiles order, the same values
            // setBackgroundDimensions gives the tiles.
            int zIndex = 110;

            foreach (Rectangle spectator in spectatorTiles)
            {
                Panel.SetZIndex(spectator, zIndex);
                zIndex--;

                Storyboard bounceStoryboard = new Storyboard();


                DoubleAnimation hop = new DoubleAnimation();
                hop.From = 0;
                // Canvas.Bottom swings from 0 to −16 scaled units and back.
                hop.To = -Math.Ceiling(16 * resolutionXMultiplier);

                // SpeedRatio 6 runs the 1 s animation in 1/6 s, so each bob down and back takes
                // 1/3 s.
                hop.SpeedRatio = 6;
                hop.Duration = new Duration(TimeSpan.FromSeconds(1));
                hop.AutoReverse = true;
                hop.RepeatBehavior = RepeatBehavior.Forever;
                Storyboard.SetTarget(hop, spectator);//the target is actually the elemnt=t generated in code.;
                Storyboard.SetTargetProperty(hop, new PropertyPath("(Canvas.Bottom)"));
                hop.Freeze();

                bounceStoryboard.Children.Add(hop);
                bounceStoryboard.Freeze();
                bounceStoryboard.Begin();
                Storyboard fleeStoryboard = new Storyboard();
                DoubleAnimation flee = new DoubleAnimation();
                double currentPosition = Canvas.GetRight(spectator);
                flee.From = currentPosition;
                // A Canvas.Right of at most half the width puts the tile on the right half, and it
                // exits right.
                if (currentPosition <= width / 2)
                {
                    // With width 1920 and 480-wide tiles, Right −2400 puts the tile's left edge at
                    // 1920 + 2400 − 480 = 3840.
                    flee.To = -(Math.Ceiling(480 * resolutionXMultiplier) + width);
                }
                else
                {
                    // Right 3360 puts the left edge at 1920 − 3360 − 480 = −1920, a screen's width
                    // off the left.
                    flee.To = (width * 2) - Math.Ceiling(480 * resolutionXMultiplier);

                }

                flee.SpeedRatio = 1;
                flee.Duration = new Duration(TimeSpan.FromSeconds(7));
                flee.AutoReverse = false;
                Storyboard.SetTarget(flee, spectator);//the target is actually the elemnt=t generated in code.;
                Storyboard.SetTargetProperty(flee, new PropertyPath("(Canvas.Right)"));
                flee.Freeze();

                fleeStoryboard.Children.Add(flee);
                fleeStoryboard.Freeze();
                fleeStoryboard.Begin();

            }

        }
        /// <summary>
        /// One punch at the building with the fist box for George's current pose: an untouched
        /// block it touches cracks (frame 1, tag 1), and a cracked block that holds the whole fist
        /// breaks.
        /// </summary>
        void georgePunchBuilding()
        {
            Rect fistBox;
            double fistTop;
            double fistBottom;
            bool playPunchSound;

            // climbingUp picks George2CollisionBox, otherwise George3CollisionBox, both sized in
            // setCharacterDimensions.
            if (climbingUp)
            {
                fistTop = Canvas.GetTop(George2CollisionBox);
                double fistHeight = George2CollisionBox.Height;
                fistBottom = fistTop + fistHeight;
                fistBox = new Rect(Canvas.GetLeft(George2CollisionBox), fistTop, George2CollisionBox.Width, fistHeight);
            }
            else
            {
                fistTop = Canvas.GetTop(George3CollisionBox);
                double fistHeight = George3CollisionBox.Height;
                fistBottom = fistTop + fistHeight;
                fistBox = new Rect(Canvas.GetLeft(George3CollisionBox), fistTop, George3CollisionBox.Width, fistHeight);

            }
            // playPunchSound is overwritten for each block the fist touches, so the last touched
            // block decides; with no block touched the punch sound plays.
            playPunchSound = true;

            for (int i = 0; i < numberOfBuildingChunks; i++)
            {
                var building = buildingBlocks[i];

                int hit = (int)building.GetValue(TagProperty);


                double blockTop = Canvas.GetTop(building);
                double blockBottom = blockTop + building.Height;
                Rect block = new Rect(Canvas.GetLeft(building), Canvas.GetTop(building), building.Width, building.Height);
                if (fistBox.IntersectsWith(block))
                {

                    // Breaking needs the block already cracked and the fist wholly inside it
                    // vertically, its top at or below the block's top and its bottom at or above
                    // the block's bottom.
                    if (hit == 1 && fistTop >= blockTop && fistBottom <= blockBottom)
                    {
                        playTruckedBuildingSound();
                        Rectangle debris = buildingDebris[i];
                        // Tag 1 starts the debris on its first frame in animateDebris while the
                        // fall storyboard drops it.
                        debris.SetValue(TagProperty, 1);
                        debris.Visibility = Visibility.Visible;
                        // Next(5, 15) gives 5 to 14, and any tag from 5 up counts as broken in
                        // animateAttractScene.
                        int randomAnimPosition = new Random().Next(5, 15);
                        // Tag 2 starts animateBuildingChunkDecal's run over frames 2 to 4.
                        buildingBlockDecals[i].SetValue(TagProperty, 2);
                        building.SetValue(TagProperty, randomAnimPosition);
                        // The break shows block frame randomAnimPosition, one of the 16 block
                        // frames.
                        buildingBlocks[i].Fill = buildingBlockAnimationFrames[timeCode][randomAnimPosition];
                        debrisStoryboards[i].Begin();
                        playPunchSound = false;

                    }
                    else
                    {
                        playPunchSound = true;
                        // A cracked or broken block that doesn't hold the fist only plays the
                        // punch sound.
                        if (hit == 0)
                        {
                            buildingBlocks[i].Fill = buildingBlockAnimationFrames[timeCode][1];

                            building.SetValue(TagProperty, 1);
                        }
                    }

                }

            }
            if (playPunchSound)
                playGeorgePunchSound();

        }
        /// <summary>
        /// Every 300 ms or more, each debris with a tag above 0 shows that frame and steps on,
        /// stopping on frame 3.
        /// </summary>
        void animateDebris()
        {
            if (debrisTimer.ElapsedMilliseconds > 300)
            {
                // Reset then Start restarts the interval.
                debrisTimer.Reset();
                debrisTimer.Start();
                foreach (Rectangle debris in buildingDebris)
                {
                    int debrisFrame = (int)debris.GetValue(TagProperty);
                    // Tag 1 shows frame 1 and becomes 2, then frame 2 and 3, and tag 3 keeps
                    // showing frame 3.
                    if (debrisFrame > 0)
                    {
                        debris.Fill = buildingDebrisAnimationFrames[timeCode][debrisFrame];
                        if (debrisFrame < 3) // don't fancy an index out of bounds error, kthxbai
                        {
                            debris.SetValue(TagProperty, debrisFrame + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every 160 ms or more, runs each decal through block frames 2, 3 and 4 and then clears
        /// it.
        /// </summary>
        void animateBuildingChunkDecal()
        {
            if (buildingTimer.ElapsedMilliseconds > 160)
            {
                buildingTimer.Reset();
                buildingTimer.Start();
                int totalBlocks = buildingBlocks.Count;

                for (int i = 0; i < totalBlocks; i++)
                {
                    // Decal tags: 0 none, 2 to 4 the next frame to show, 5 clear, 6 done.
                    int decalFrame = (int)buildingBlockDecals[i].GetValue(TagProperty);
                    // A tag 5 decal still holds frame 4, which differs from frame 5, so the clear
                    // branch runs; a tag 6 decal holds null and matches neither branch.
                    if (buildingBlockDecals[i].Fill != buildingBlockAnimationFrames[timeCode][decalFrame])
                    {
                        if (decalFrame == 5)
                        {
                            buildingBlockDecals[i].Fill = null;
                            buildingBlockDecals[i].SetValue(TagProperty, 6);
                        }
                        if (decalFrame > 1 && decalFrame <= 4)
                        {
                            buildingBlockDecals[i].Fill = buildingBlockAnimationFrames[timeCode][decalFrame];
                            buildingBlockDecals[i].SetValue(TagProperty, decalFrame + 1);

                        }
                    }
                }
            }
        }
        void playGeorgePunchSound()
        {
            engine.Play2D(punchSource, false, false, false);
        }
        void playRtypeLaserSound()
        {
            engine.Play2D(laserSource, false, false, false);
        }
        void playTruckedBuildingSound()
        {
            // The windows bust; the building sounds keep no source field and are played by name.
            engine.Play2D(bustedSource, false, false, false);
            // sceneRandom.Next(2) is 0 or 1, so either crack sound plays by name with equal
            // chance.
            engine.Play2D(engine.GetSoundSource(sceneRandom.Next(2) == 0 ? "buildingcrack1" : "buildingcrack2"), false, false, false);
        }
        /// <summary>
        /// The frame's work of a fight: the versus skip, the round (countdown, seat one's punch,
        /// seat two's laser, hits, music), then the decision and its celebration. Returns whether
        /// a fight phase owns the frame.
        /// </summary>
        bool manageFight()
        {
            // The versus voice starts as NEW CHALLENGER ends, at 2.5 s of the intro's own time.
            if (challengerIntroRunning && versusSoundInstance == null && ShowVersusStoryboard.GetCurrentTime() >= TimeSpan.FromSeconds(2.5))
            {
                // versusSoundInstance doubles as the played-once flag; manageChallenger sets it
                // back to null for each intro.
                versusSoundInstance = engine.Play2D(versusSource, false, false, false);
            }
            // interruptVersusScreen is called only while the intro runs and a select was just
            // started.
            if (challengerIntroRunning && (actionStarted("RAMPAGE_SELECT") || actionStarted("RTYPE_SELECT")) && interruptVersusScreen())
            {
                // SkipToFill takes the intro straight to its end values.
                ShowVersusStoryboard.SkipToFill();
            }
            if (roundInProgress)
            {
                if (!decidingWinner)
                {
                    // The countdown runs only until a winner is being decided.
                    roundCountdown();
                    // Under 15 the count goes on to 00, blue for the second half of each step.
                    if (roundDuration < 15)
                    {
                        // The digits turn blue from 400 ms into roundTimer, taking altNumberRects
                        // instead of numberRects.
                        blueNumbers = roundTimer.ElapsedMilliseconds >= 400;
                        FirstDigitImage.Viewbox = (blueNumbers ? altNumberRects : numberRects)[currentDigitOne];
                        SecondDigitImage.Viewbox = (blueNumbers ? altNumberRects : numberRects)[currentDigitTwo];
                    }
                }
                // Seat one's select punches only while George is climbing; the punch frame shows
                // at once and rampageFrameToDisplay restarts.
                if (actionStarted("RAMPAGE_SELECT") && georgeState == rampageState.climbing)
                {
                    engine.Play2D(georgeSwingSource, false, false, false);
                    rampageCurrentFrame = 3;
                    rampageFrameToDisplay = 0;
                    RampageMonsterRectangle.Fill = rampageMonsterAnimationFrames[rampageCharacterChoice][timeCode][rampageCurrentFrame];
                    // George's reach (GeorgeBodyCollisionBox) finds the ship, or else the building.
                    if (rtypeShipState == rtypeState.flying && elementBounds(GeorgeBodyCollisionBox).IntersectsWith(elementBounds(Rtype)))
                    {
                        playGeorgePunchSound();
                        // 68 scaled units per punch: with lifeBarWidth 544 at a multiplier of 1,
                        // eight punches empty the bar, and Math.Max keeps it at 0.
                        Two.Width = Math.Max(0, Two.Width - Math.Ceiling(68 * resolutionXMultiplier));
                        spillBlood();
                        shakeScreen();
                        // Math.Max makes the width exactly 0 once it runs out, so this test is
                        // met.
                        if (Two.Width == 0)
                        {
                            destroyRtype();
                        }
                    }
                    else
                    {
                        // A punch that misses the ship goes to the building, as outside a round.
                        georgePunchBuilding();
                    }
                }
                // Seat two fires a beam for each started select while the ship flies, with no
                // other limit.
                if (actionStarted("RTYPE_SELECT") && rtypeShipState == rtypeState.flying)
                {
                    rtypeShootLaser();
                }
                // George's box is read once per frame for all beams.
                Rect georgeBox = elementBounds(GeorgeCollisionBox);
                foreach (Rectangle laser in laserBeams.Values)
                {
                    // A hidden beam has already hit, so each beam damages George at most once, and
                    // beams pass through him while he isn't climbing.
                    if (laser.Visibility == Visibility.Visible && georgeState == rampageState.climbing && elementBounds(laser).IntersectsWith(georgeBox))
                    {
                        laser.Visibility = Visibility.Hidden;
                        engine.Play2D(lightPunchSource, false, false, false);
                        // Half a punch: 34 scaled units, so sixteen hits empty a 544 bar.
                        One.Width = Math.Max(0, One.Width - Math.Ceiling(34 * resolutionXMultiplier));
                        spillBlood();
                        shakeScreen();
                        if (One.Width == 0)
                        {
                            destroyGeorge("laser");
                        }
                    }
                }
                // A beam that hits is hidden; once every beam is spent or past the right edge, all go.
                if (laserBeams.Count > 0 && laserBeams.Values.All(laser => laser.Visibility != Visibility.Visible || Canvas.GetLeft(laser) >= width))
                {
                    cleanUpLaserBeams();
                }
                // Under lowHealthWidth the KO lights up and the music speeds up.
                bool lowHealth = One.Width < lowHealthWidth || Two.Width < lowHealthWidth;
                ((ImageBrush)KO.Fill).Viewbox = koRects[lowHealth ? 1 : 0];
                // The fast theme starts once and only with music on; the normal theme is stopped
                // and its instance cleared first.
                if (music && lowHealth && guileFastMusicInstance == null)
                {
                    if (guileMusicInstance != null)
                    {
                        guileMusicInstance.Stop();
                        guileMusicInstance = null;
                    }
                    guileFastMusicInstance = engine.Play2D(guileFastMusicSource, true, false, false);
                }
            }
            // Runs while a winner is being decided and neither the death wait nor the celebration
            // has begun.
            if (decidingWinner && !waitingForDeathAnimations && !celebratingVictory)
            {
                makeFightDecision();
                // The round ends with the decision; the fighters' ends still play out.
                roundInProgress = !waitingForDeathAnimations;
            }
            // The death wait and the decision display never run in the same frame, and
            // renderDecision is called only for temporaryChampion -1 or -2.
            if (waitingForDeathAnimations)
            {
                waitForDeathAnimations();
            }
            else if (celebratingVictory && (temporaryChampion == -1 || temporaryChampion == -2))
            {
                renderDecision();
            }
            // True while any fight phase holds, the same flags animateAttractScene folds into
            // fightOn.
            return challengerJoined || roundInProgress || decidingWinner || waitingForDeathAnimations || celebratingVictory;
        }
        /// <summary>
        /// In the list, either seat's START brings in a new challenger; with freeforall no fight
        /// starts. The monster beaten in the last decided fight makes way for the next one.
        /// </summary>
        void manageChallenger()
        {
            if (freeForAll || !(actionStarted("RAMPAGE_START") || actionStarted("RTYPE_START")))
            {
                return;
            }
            // After a decided fight that champion 1 won, a new rampage character is chosen for the
            // next fight.
            if (decisionMade && champion == 1)
            {
                chooseRampageCharacter(true);
            }
            // A draw or double KO leaves champion as it was, so it counts for one fight only.
            champion = 2;
            // The new fight is undecided and enters the intro phase that manageFight watches.
            decisionMade = false;
            challengerJoined = true;
            challengerIntroRunning = true;
            // The list's video stops, and the list and PressStartRectangle are hidden for the
            // fight.
            stopVideo();
            resetVideo();
            GameList.Visibility = Visibility.Hidden;
            PressStartRectangle.Visibility = Visibility.Hidden;
            makeCrowdFlee();
            // Cleared so manageFight plays the versus voice once more in this intro.
            versusSoundInstance = null;
            challengerSoundInstance = engine.Play2D(challengerSource, false, false, false);
            if (music)
            {
                // Looped; ShowVersusStoryboard_Completed stops it.
                backgroundMusicInstance = engine.Play2D(backgroundSource, true, false, false);
            }
            // The intro's Completed handler carries the fight on from here.
            ShowVersusStoryboard.Begin();
        }
        /// <summary>
        /// Every unpaused frame: debris and decals, the building coming down, and every 150 ms the
        /// spectators, the fighters, George and the ship step on a frame.
        /// </summary>
        void animateAttractScene()
        {
            // The same phase flags manageFight reports.
            bool fightOn = challengerJoined || roundInProgress || decidingWinner || waitingForDeathAnimations || celebratingVictory;
            animateDebris();
            animateBuildingChunkDecal();
            // The building is down when every block is broken (tag 5 or more). Between fights
            // George falls with it and both come back once he has landed; in a fight it stands
            // again at once.
            if (buildingBlocks.All(block => (int)block.GetValue(TagProperty) >= 5) && (fightOn || georgeState == rampageState.climbing))
            {
                engine.Play2D(engine.GetSoundSource("buildingcrumble"), false, false, false);
                engine.Play2D(engine.GetSoundSource("buildingexplosion"), false, false, false);
                if (fightOn)
                {
                    // In a fight the tower is rebuilt at once, which resets every tag to 0, so
                    // this runs once per collapse.
                    respawnBuilding();
                }
                else
                {
                    destroyGeorge("building");
                }
            }
            // Between fights a dead George comes back with a fresh tower.
            if (georgeState == rampageState.dead && !fightOn)
            {
                respawnBuilding();
                spawnRampageMonster(true);
            }

            // The stopwatch starts on the first call, so the first step comes 150 ms later.
            if (!spectateStopWatch.IsRunning)
            {
                spectateStopWatch.Start();
            }
            if (spectateStopWatch.ElapsedMilliseconds < 150)
            {
                return;
            }
            spectateStopWatch.Restart();

            // Wraps over the frames loaded for the current edition and time, three each, so 0, 1,
            // 2, 0.
            spectatorsCurrentFrame = (spectatorsCurrentFrame + 1) % spectatorAnimations[streetFighterEditionAnimation][timeCode].Count;
            setSpectatorTileGraphics();
            // The fighters' blow (frame 4) draws blood.
            fighterCurrentFrame = (fighterCurrentFrame + 1) % fightersAnimationFrames[timeCode].Count;
            FightersRectangle.Fill = fightersAnimationFrames[timeCode][fighterCurrentFrame];
            if (fighterCurrentFrame == 4)
            {
                spillBlood();
            }

            // George climbs on frames 0 and 1; outside a round he winds up (2) and punches (3)
            // every sixth step. Frames 4 and 5 burn, 6 and 7 fall.
            rampageFrameToDisplay++;
            if (georgeState == rampageState.climbing)
            {
                // After the increment, a count of 10 gives 10 % 6 = 4, the wind-up frame 2, and 11
                // gives 5, the punch; any other count alternates 0 and 1. In a round only the
                // alternation runs, since punches come from seat one.
                if (!roundInProgress && rampageFrameToDisplay % 6 == 5)
                {
                    rampageCurrentFrame = 3;
                    georgePunchBuilding();
                }
                else
                {
                    rampageCurrentFrame = !roundInProgress && rampageFrameToDisplay % 6 == 4 ? 2 : rampageFrameToDisplay % 2;
                }
            }
            else
            {
                // Burning alternates 4 and 5; any other state off the building alternates 6 and 7.
                rampageCurrentFrame = (georgeState == rampageState.burning ? 4 : 6) + rampageFrameToDisplay % 2;
            }
            RampageMonsterRectangle.Fill = rampageMonsterAnimationFrames[rampageCharacterChoice][timeCode][rampageCurrentFrame];

            // The ship keeps its firing frame (1) for two steps after a shot; a dead ship runs
            // through the plasma frames (11 to 13) and is gone.
            rtypeFrameToDisplay++;
            if (rtypeShipState == rtypeState.dead)
            {
                // A count below 3 shows frame 11 plus the count; a count of 3 or more hides the
                // ship and sets rtypeDestroyed.
                if (rtypeFrameToDisplay < 3)
                {
                    rtypeCurrentFrame = 11 + rtypeFrameToDisplay;
                }
                else
                {
                    Rtype.Visibility = Visibility.Hidden;
                    rtypeDestroyed = true;
                }
            }
            else if (rtypeFrameToDisplay > 1)
            {
                // After a shot the count reads 1 at the next step, keeping frame 1, and 2 at the
                // one after, giving frame 0.
                rtypeCurrentFrame = 0;
            }
            // A hidden ship keeps its last frame.
            Rtype.Fill = rtypeAnimationFrames[timeCode][rtypeCurrentFrame];
        }
        /// <summary>
        /// The rectangle comes from Canvas.Left and Top and the set Width and Height, so the
        /// element needs all four; Canvas.GetLeft returns the animated value, so moving beams and
        /// the ship are tested where they are drawn.
        /// </summary>
        Rect elementBounds(FrameworkElement element)
        {
            return new Rect(Canvas.GetLeft(element), Canvas.GetTop(element), element.Width, element.Height);
        }
        void spillBlood()
        {
            // Begun with this window so that pauseFrontend and resumeFrontend can reach them.
            blood1Storyboard.Begin(this, true);
            // Begin on a running storyboard starts it over, so a new hit sends every drop from the
            // start of its path.
            blood2Storyboard.Begin(this, true);
            blood3Storyboard.Begin(this, true);
            blood4Storyboard.Begin(this, true);
        }
        /// <summary>
        /// A hit during a shake starts it over: the tick count returns to 0 and the timer keeps
        /// running.
        /// </summary>
        void shakeScreen()
        {
            screenShaking = true;
            screenShakeTicks = 0;
            screenShakeTimer.Start();
        }
        void screenShakeTimer_Tick(object sender, EventArgs e)
        {
            // Half a second of random jolts, then the scene settles back in place.
            screenShakeTicks++;
            // The sixteenth tick ends the shake, after fifteen jolts.
            if (screenShakeTicks > 15)
            {
                screenShakeTimer.Stop();
                screenShaking = false;
                FrontEndContainer.RenderTransform = Transform.Identity;
                return;
            }
            // Next excludes its upper bound: at a multiplier of 1 each axis moves −10 to 9 units,
            // a new offset each tick.
            FrontEndContainer.RenderTransform = new TranslateTransform(sceneRandom.Next(screenShakeStartRange, screenShakeEndRange), sceneRandom.Next(screenShakeStartRange, screenShakeEndRange));
        }
        void winnerTextTimer_Tick(object sender, EventArgs e)
        {
            // The winner's text flashes between its two frames for 3.5 s of unpaused time, then
            // the rematch storyboards take the fight back to the list.
            if (menuOpen)
            {
                // While the menu is open the text stops flashing.
                return;
            }
            // Start does nothing on a running stopwatch, so only the first tick of a celebration
            // starts it.
            victoryTimer.Start();
            // XOR flips the frame between 0 and 1.
            winnerTextFrameToDisplay ^= 1;
            ((ImageBrush)WinnerRectangle.Fill).Viewbox = winnerTextRects[winnerTextFrameToDisplay];
            if (victoryTimer.ElapsedMilliseconds > 3500)
            {
                winnerTextTimer.Stop();
                // Reset for the next celebration.
                victoryTimer.Reset();
                showWinnerText = false;
                decidingWinner = false;
                decisionMade = true;
                // The fight flags end here, and RematchStartStoryboard's Completed handler
                // continues the sequence.
                RematchStartStoryboard.Begin();
            }
        }
        /// <summary>
        /// The fight's storyboards (all on Opacity), their Completed handlers that drive the phases,
        /// and the shake and winner text ticks.
        /// </summary>
        void provisionFightStoryboards()
        {
            // NEW CHALLENGER flashes for 2.5 s, then the versus screen fades in and holds to 8 s.
            DoubleAnimationUsingKeyFrames challengerFlash = new DoubleAnimationUsingKeyFrames();
            // Eleven key frames at 0, 250, … 2500 ms: on at the even ones from 0 to 2000 and off
            // at the odd ones and at 2500, five flashes ending hidden.
            for (int i = 0; i <= 10; i++)
            {
                challengerFlash.KeyFrames.Add(new DiscreteDoubleKeyFrame(i % 2 == 0 && i < 10 ? 1 : 0, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(250 * i))));
            }
            addOpacityAnimation(ShowVersusStoryboard, challengerFlash, NewChallengerText);
            // Runs from 2.5 s to 3 s, and the storyboard's Duration of 8 s then holds it before
            // Completed.
            DoubleAnimation versusIn = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(0.5)));
            versusIn.BeginTime = TimeSpan.FromSeconds(2.5);
            addOpacityAnimation(ShowVersusStoryboard, versusIn, VsOverlay);
            ShowVersusStoryboard.Duration = new Duration(TimeSpan.FromSeconds(8));
            ShowVersusStoryboard.Completed += new EventHandler(ShowVersusStoryboard_Completed);

            // The versus screen fades out under FIGHT; the round begins when FIGHT goes.
            addOpacityAnimation(HideVersusStoryboard, new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(0.5))), VsOverlay);
            DoubleAnimationUsingKeyFrames fightText = new DoubleAnimationUsingKeyFrames();
            fightText.KeyFrames.Add(new DiscreteDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.Zero)));
            fightText.KeyFrames.Add(new DiscreteDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5))));
            addOpacityAnimation(HideVersusStoryboard, fightText, FightRectangle);
            HideVersusStoryboard.Completed += new EventHandler(HideVersusStoryboard_Completed);

            // After the decision the scene fades out, stays dark while it is set up again, and
            // fades back in with the list.
            addOpacityAnimation(RematchStartStoryboard, new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(1))), FrontEndContainer);
            RematchStartStoryboard.Completed += new EventHandler(RematchStartStoryboard_Completed);
            // An animation from 0 to 0 keeps the scene dark for half a second before
            // RematchEndStoryboard_Completed fades it in.
            addOpacityAnimation(RematchEndStoryboard, new DoubleAnimation(0, 0, new Duration(TimeSpan.FromSeconds(0.5))), FrontEndContainer);
            RematchEndStoryboard.Completed += new EventHandler(RematchEndStoryboard_Completed);
            // No Completed handler: the list simply fades in over a second.
            addOpacityAnimation(ShowFrontEndStoryboard, new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(1))), FrontEndContainer);

            // The scanlines on the snapshot screen flicker all the time.
            DoubleAnimation scanlines = new DoubleAnimation(0.7, 1, new Duration(TimeSpan.FromSeconds(0.05)));
            scanlines.AutoReverse = true;
            scanlines.RepeatBehavior = RepeatBehavior.Forever;
            addOpacityAnimation(ScreenStoryBoard, scanlines, ScreenDoor);
            ScreenStoryBoard.Begin();

            // Attached here, so a second call would attach each handler again.
            screenShakeTimer.Tick += new EventHandler(screenShakeTimer_Tick);
            winnerTextTimer.Tick += new EventHandler(winnerTextTimer_Tick);
        }
        /// <summary>
        /// Targets by object, so unlike the blood storyboards no name has to be registered.
        /// </summary>
        void addOpacityAnimation(Storyboard storyboard, AnimationTimeline animation, UIElement target)
        {
            Storyboard.SetTarget(animation, target);
            Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));
            storyboard.Children.Add(animation);
        }
        void ShowVersusStoryboard_Completed(object sender, EventArgs e)
        {
            // FIGHT: the fighters start afresh behind the versus screen.
            challengerIntroRunning = false;
            // The looped background music from manageChallenger ends with the intro.
            if (backgroundMusicInstance != null)
            {
                backgroundMusicInstance.Stop();
                backgroundMusicInstance = null;
            }
            // The fighters are reset while the versus screen still covers them.
            resetFighters();
            fightSoundInstance = engine.Play2D(fightSource, false, false, false);
            HideVersusStoryboard.Begin();
        }
        void HideVersusStoryboard_Completed(object sender, EventArgs e)
        {
            challengerJoined = false;
            roundInProgress = true;
            // A menu closed during the intro resumes only the intro (toggleMenu), so the rest of
            // the scene is resumed here.
            resumeFrontend();
            // A round counts down from 99, shown on both digits in the normal colors.
            roundDuration = 99;
            blueNumbers = false;
            FirstDigitImage.Viewbox = numberRects[9];
            SecondDigitImage.Viewbox = FirstDigitImage.Viewbox;
            KOCountdown.Opacity = 1;
            roundTimer.Restart();
            if (music)
            {
                // The looped normal theme; manageFight swaps it for the fast one at low health.
                guileMusicInstance = engine.Play2D(guileMusicSource, true, false, false);
            }
        }
        void RematchStartStoryboard_Completed(object sender, EventArgs e)
        {
            // Behind the dark the banners go, the crowd comes back and the fighters start afresh.
            WinnerRectangle.Visibility = Visibility.Hidden;
            DrawGameRectangle.Visibility = Visibility.Hidden;
            DoubleKODecision.Visibility = Visibility.Hidden;
            KOCountdown.Opacity = 0;
            // Stops the looped music along with every other sound.
            engine.StopAllSounds();
            foreach (Rectangle spectator in spectatorTiles)
            {
                // Null removes the flee and bob animations, so each tile returns to its base Right
                // and Bottom from setBackgroundDimensions.
                spectator.BeginAnimation(Canvas.RightProperty, null);
                spectator.BeginAnimation(Canvas.BottomProperty, null);
            }
            resetFighters();
            // 2 is not one of the values (−1, −2) that make manageFight render a decision.
            temporaryChampion = 2;
            // The dark hold, after which RematchEndStoryboard_Completed brings the list back.
            RematchEndStoryboard.Begin();
        }
        /// <summary>
        /// Clears the celebration, resumes the paused scene and fades the list back in over the
        /// black left by RematchStartStoryboard.
        /// </summary>
        void RematchEndStoryboard_Completed(object sender, EventArgs e)
        {
            celebratingVictory = false;
            resumeFrontend();
            ShowFrontEndStoryboard.Begin();
        }
        /// <summary>
        /// Starts the fighters over: flames stopped, George respawned on a fresh tower, the ship
        /// flying and visible from frame 0 with a full bar, and any beams cleared.
        /// </summary>
        void resetFighters()
        {
            // Stop(this) matches a storyboard begun with this window as its containing object.
            flamingStoryboard.Stop(this);
            spawnRampageMonster(true);
            respawnBuilding();
            rtypeShipState = rtypeState.flying;
            rtypeDestroyed = false;
            rtypeCurrentFrame = 0;
            Rtype.Visibility = Visibility.Visible;
            RtypeFlyingStoryboard.Begin();
            Two.Width = lifeBarWidth;
            cleanUpLaserBeams();
        }
        /// <summary>
        /// George, his boxes and the ship (sprites drawn at twice their pixels, as George's
        /// sheets are), the explosion frames, the versus portraits and names, and the knife.
        /// </summary>
        void setCharacterDimensions()
        {
            // The tower's left edge, the same value setBackgroundDimensions uses; George stands 60
            // scaled units left of it.
            double towerLeft = width - totalBuildingsWidth * resolutionXMultiplier;
            double georgeLeft = towerLeft - Math.Ceiling(60 * resolutionXMultiplier);
            // The sprite, its flame overlay and its damage decal share size and left, so they line
            // up.
            foreach (Rectangle george in new Rectangle[] { RampageMonsterRectangle, RampageMonsterFlameRectangle, GeorgeDamageDecal })
            {
                george.Width = Math.Ceiling(304 * resolutionXMultiplier);
                george.Height = Math.Ceiling(288 * resolutionXMultiplier);
                Canvas.SetLeft(george, georgeLeft);
            }
            // The boxes' tops follow George (provisionRampageClimbingAnimation). The laser hits
            // GeorgeCollisionBox, GeorgeBodyCollisionBox is his reach towards the ship, and
            // George2CollisionBox (climbing) and George3CollisionBox (on top, in the top block)
            // are his fist on the building.
            setBox(GeorgeCollisionBox, georgeLeft + 70 * resolutionXMultiplier, 160, 200);
            setBox(GeorgeBodyCollisionBox, georgeLeft - 120 * resolutionXMultiplier, 200, 160);
            setBox(George2CollisionBox, towerLeft + 40 * resolutionXMultiplier, 100, 40);
            setBox(George3CollisionBox, towerLeft + 40 * resolutionXMultiplier, 100, 40);
            Canvas.SetTop(George3CollisionBox, Math.Ceiling(60 * resolutionXMultiplier));

            Rtype.Width = Math.Ceiling(308 * resolutionXMultiplier);
            Rtype.Height = Math.Ceiling(236 * resolutionXMultiplier);
            Canvas.SetTop(Rtype, Math.Ceiling(140 * resolutionXMultiplier));
            // The ship's nose is 250 units into its 308-unit width, and beams start there.
            rtypeShipOnlyLength = Math.Ceiling(250 * resolutionXMultiplier);
            rtypeLaserWidth = Math.Ceiling(120 * resolutionXMultiplier);
            rtypeLaserHeight = Math.Ceiling(32 * resolutionXMultiplier);
            // Beams fly at this fixed top, 102 units below the ship's top at 140.
            rtypeLaserVerticalPosition = Math.Ceiling(242 * resolutionXMultiplier);
            // The plasma frames follow the eleven ship frames, as frames 11 to 13.
            var plasma = BigBlue.ImageLoading.loadImage("plasma.png", integerMultiplier);
            // Appended to each time's list, so the ship's own frames must already be loaded and
            // this must run once to keep the plasma at 11 to 13.
            foreach (System.Collections.Generic.List<ImageBrush> frames in rtypeAnimationFrames)
            {
                foreach (Rect rect in plasmaRects)
                {
                    frames.Add(BigBlue.ImageLoading.loadAnimationFrame(plasma, rect, BrushMappingMode.Absolute, TileMode.None, AlignmentX.Left, AlignmentY.Top, integerMultiplier));
                }
            }

            // One portrait and one name (in names.png) per rampage character.
            for (int c = 0; c < 3; c++)
            {
                // Portraits versus0.png to versus2.png; names at y 0, 48 and 96, each 211 by 44,
                // the size of OneName and TwoName.
                versusBgBrush.Add(BigBlue.ImageLoading.loadImageBrush("versus" + c + ".png", TileMode.None, AlignmentX.Left, AlignmentY.Top, nullRect, BrushMappingMode.Absolute, nullRect, BrushMappingMode.Absolute, true, integerMultiplier));
                lifeBarNameRects.Add(new Rect(0, 48 * c, 211, 44));
            }

            knifeHeight = Math.Ceiling(150 * resolutionXMultiplier);
            knifeTableOffset = Math.Ceiling(200 * resolutionXMultiplier);
            KnifeRectangle.Width = Math.Ceiling(60 * resolutionXMultiplier);
            KnifeRectangle.Height = knifeHeight;
            Canvas.SetLeft(KnifeRectangle, Math.Ceiling(280 * resolutionXMultiplier));
        }
        void setBox(Rectangle box, double left, double boxWidth, double boxHeight)
        {
            // left is already scaled; the sizes are at 1920x1080.
            Canvas.SetLeft(box, Math.Ceiling(left));
            box.Width = Math.Ceiling(boxWidth * resolutionXMultiplier);
            box.Height = Math.Ceiling(boxHeight * resolutionXMultiplier);
        }
        /// <summary>
        /// The buildings fill totalBuildingsWidth at the right: the tower of blocks George climbs
        /// at their left edge (the blocks stack from the top, as respawnBuilding places them), the
        /// snapshot screen on their face. Bushes and spectators line the bottom. Sheets are per
        /// time code, and the buildings' also per portraitModeIndex.
        /// </summary>
        void setBackgroundDimensions()
        {
            // An empty suffix for the first time, so timeCode 0 loads "bushes.png" and 2 loads
            // "bushes_night.png".
            string[] times = { "", "_sunset", "_night" };
            double buildingsWidth = totalBuildingsWidth * resolutionXMultiplier;
            double towerLeft = width - buildingsWidth;
            // Blocks are 248 units wide, bush and spectator tiles 480.
            double chunkWidth = Math.Ceiling(248 * resolutionXMultiplier);
            double tileWidth = Math.Ceiling(480 * resolutionXMultiplier);

            // Every list filled here is indexed by t, so they must be empty when this starts.
            for (int t = 0; t < 3; t++)
            {
                bgBuildings.Add(loadSceneBrush("bgbuildings" + times[t] + ".png"));
                bushImageBrushes.Add(loadSceneBrush("bushes" + times[t] + ".png"));
                mainBuildingImages.Add(new System.Collections.Generic.List<ImageBrush>());
                buildingRoofImages.Add(new System.Collections.Generic.List<ImageBrush>());
                buildingSnapshotFrameImages.Add(new System.Collections.Generic.List<ImageBrush>());
                for (int p = 0; p < 2; p++)
                {
                    // Two versions of each building image per time, building0 and building1.
                    mainBuildingImages[t].Add(loadSceneBrush("building" + p + times[t] + ".png"));
                    buildingRoofImages[t].Add(loadSceneBrush("buildingroof" + p + times[t] + ".png"));
                    buildingSnapshotFrameImages[t].Add(loadSceneBrush("screenframe" + p + times[t] + ".png"));
                }
                // buildingRects 0 to 15 are the block frames, 16 to 19 the debris frames.
                var blockSheet = BigBlue.ImageLoading.loadImage("buildingblocks" + times[t] + ".png", integerMultiplier);
                buildingBlockAnimationFrames.Add(new System.Collections.Generic.List<ImageBrush>());
                buildingDebrisAnimationFrames.Add(new System.Collections.Generic.List<ImageBrush>());
                // buildingRects is split by position into the two frame lists.
                for (int r = 0; r < buildingRects.Count; r++)
                {
                    (r < 16 ? buildingBlockAnimationFrames[t] : buildingDebrisAnimationFrames[t]).Add(BigBlue.ImageLoading.loadAnimationFrame(blockSheet, buildingRects[r], BrushMappingMode.Absolute, TileMode.None, AlignmentX.Left, AlignmentY.Top, integerMultiplier));
                }
                // Spectators are indexed the other way round, edition e first and then time, so
                // each edition's list is created on the first time pass.
                for (int e = 0; e < 2; e++)
                {
                    if (t == 0)
                    {
                        spectatorAnimations.Add(new System.Collections.Generic.List<System.Collections.Generic.List<ImageBrush>>());
                    }
                    var spectatorSheet = BigBlue.ImageLoading.loadImage("spectators" + e + times[t] + ".png", integerMultiplier);
                    spectatorAnimations[e].Add(new System.Collections.Generic.List<ImageBrush>());
                    for (int f = 0; f < 3; f++)
                    {
                        // Three frames stacked 184 apart: frame 2 is at y 368.
                        spectatorAnimations[e][t].Add(BigBlue.ImageLoading.loadAnimationFrame(spectatorSheet, new Rect(0, 184 * f, 480, 180), BrushMappingMode.Absolute, TileMode.None, AlignmentX.Left, AlignmentY.Top, integerMultiplier));
                    }
                }
            }

            BgBuildingsRectangle.Width = width;
            BgBuildingsRectangle.Height = Math.Ceiling(340 * resolutionXMultiplier);
            // The top is 300 scaled units above the bushes' top and the height 340, so its bottom
            // 40 units overlap the bush strip.
            Canvas.SetTop(BgBuildingsRectangle, height - bushHeight - Math.Ceiling(300 * resolutionXMultiplier));
            BuildingRectangle.Width = buildingsWidth;
            BuildingRectangle.Height = height;
            Canvas.SetLeft(BuildingRectangle, towerLeft);
            BuildingRoofRectangle.Width = buildingsWidth;
            BuildingRoofRectangle.Height = Math.Ceiling(40 * resolutionXMultiplier);
            Canvas.SetLeft(BuildingRoofRectangle, towerLeft);

            // The snapshot screen, 4:3, in its frame right of the list.
            snapShotWidth = Math.Ceiling(640 * resolutionXMultiplier);
            snapShotHeight = Math.Ceiling(480 * resolutionXMultiplier);
            screenBackgroundTopPosition = Math.Ceiling(100 * resolutionXMultiplier);
            double frameWidth = Math.Ceiling(30 * resolutionXMultiplier);
            double screenRight = Math.Ceiling(40 * resolutionXMultiplier);
            // 30 units of frame on each side: at a multiplier of 1 the background is 700 by 540
            // around a 640 by 480 screen.
            ScreenBackgroundRectangle.Width = snapShotWidth + frameWidth * 2;
            ScreenBackgroundRectangle.Height = snapShotHeight + frameWidth * 2;
            Canvas.SetRight(ScreenBackgroundRectangle, screenRight);
            Canvas.SetTop(ScreenBackgroundRectangle, screenBackgroundTopPosition);
            // The snapshot, video and scanline door sit in the same place, layered.
            foreach (FrameworkElement screen in new FrameworkElement[] { SnapShotRectangle, Video, ScreenDoor })
            {
                screen.Width = snapShotWidth;
                screen.Height = snapShotHeight;
                // At a multiplier of 1: right 70 and top 130.
                Canvas.SetRight(screen, screenRight + frameWidth);
                Canvas.SetTop(screen, screenBackgroundTopPosition + frameWidth);
            }

            ForegroundObjects.Width = width;
            ForegroundObjects.Height = height;
            FightersRectangle.Width = Math.Ceiling(1189 * resolutionXMultiplier);
            FightersRectangle.Height = Math.Ceiling(694 * resolutionXMultiplier);

            // Tiles are added until the width is covered: at width 1920 with 480-wide tiles, i
            // runs 0 to 3. Bushes are placed from the left and spectators from the right.
            for (int i = 0; i * tileWidth < width; i++)
            {
                Rectangle bush = addSceneRectangle(tileWidth, bushHeight, 15);
                Canvas.SetLeft(bush, i * tileWidth);
                Canvas.SetTop(bush, height - bushHeight);
                bushTiles.Add(bush);
                // makeCrowdFlee counts the same Z-indexes down from 110.
                Rectangle spectator = addSceneRectangle(tileWidth, Math.Ceiling(180 * resolutionXMultiplier), 110 - i);
                // The positions RematchStartStoryboard_Completed returns the crowd to.
                Canvas.SetRight(spectator, i * tileWidth);
                Canvas.SetBottom(spectator, 0);
                spectatorTiles.Add(spectator);
            }

            // Each block has a decal over it and debris that falls from its top to the bottom.
            chunkHeight = Math.Ceiling((height - bushHeight / 2) / numberOfBuildingChunks);
            for (int i = 0; i < numberOfBuildingChunks; i++)
            {
                // The block's top is left to respawnBuilding, which must run before blocks are
                // hit-tested; decals (Z 2) sit over blocks (Z 1), and debris higher at 12.
                Rectangle block = addSceneRectangle(chunkWidth, chunkHeight, 1);
                Rectangle decal = addSceneRectangle(chunkWidth, chunkHeight, 2);
                Rectangle debris = addSceneRectangle(chunkWidth, Math.Ceiling(82 * resolutionXMultiplier), 12);
                Canvas.SetLeft(block, towerLeft);
                Canvas.SetLeft(decal, towerLeft);
                Canvas.SetTop(decal, chunkHeight * i);
                Canvas.SetLeft(debris, towerLeft);
                buildingBlocks.Add(block);
                buildingBlockDecals.Add(decal);
                buildingDebris.Add(debris);

                // The fall goes from the block's top to the bottom in one second, speeding up
                // throughout; georgePunchBuilding starts it through debrisStoryboards at the same
                // index.
                DoubleAnimation fall = new DoubleAnimation(chunkHeight * i, height, new Duration(TimeSpan.FromSeconds(1)));
                fall.AccelerationRatio = 1;
                Storyboard.SetTarget(fall, debris);
                Storyboard.SetTargetProperty(fall, new PropertyPath("(Canvas.Top)"));
                Storyboard debrisStoryboard = new Storyboard();
                debrisStoryboard.Children.Add(fall);
                debrisStoryboards.Add(debrisStoryboard);
            }
        }
        /// <summary>
        /// Loads a whole image as a brush with the scene's fixed settings.
        /// </summary>
        ImageBrush loadSceneBrush(string fileName)
        {
            return BigBlue.ImageLoading.loadImageBrush(fileName, TileMode.None, AlignmentX.Left, AlignmentY.Top, nullRect, BrushMappingMode.Absolute, nullRect, BrushMappingMode.Absolute, true, integerMultiplier);
        }
        Rectangle addSceneRectangle(double rectangleWidth, double rectangleHeight, int zIndex)
        {
            // Tag 0 is the untouched state that respawnBuilding and colorBuildingObjects read.
            Rectangle rectangle = new Rectangle();
            rectangle.Width = rectangleWidth;
            rectangle.Height = rectangleHeight;
            rectangle.IsHitTestVisible = false;
            rectangle.Tag = 0;
            Panel.SetZIndex(rectangle, zIndex);
            // Added to FrontEndContainer, so it shakes and fades with the rest of the scene.
            FrontEndContainer.Children.Add(rectangle);
            return rectangle;
        }
        void setGameListDimensions()
        {


            // 20 scaled units of offset, doubled for the horizontal padding.
            double gameListOffsetX = 20 * resolutionXMultiplier;
            double listHorizontalPadding = gameListOffsetX * 2;

            double verticalGamelistPadding = 20 * textMultiplier;
            double gameListItemTotalVerticalPadding = verticalGamelistPadding * 2;//top and bottom padding;
            GameList.Margin = new Thickness(gameListOffsetX, gameListOffsetX, 0, 0);

            // 371 scaled units are taken off the height available to the list.
            double gameListRetractProportionX = 371 * resolutionXMultiplier;

            double itemFontSize = baseFontSize * textMultiplier;
            // Unselected titles are 60% of the selected size.
            double unselectedFontSize = itemFontSize * 0.6;
            //push down a bit by some margins then get total height remainder of list;
            //we need to get the perfect odd number of items for the list;
            //First we should make figure out how much room is available total needed for the list with the selected game and 0.6 unselected items;
            selectedGameHeight = itemFontSize * gameListFont.LineSpacing + gameListItemTotalVerticalPadding;

            // The height left for the unselected titles after the offsets, the reserved height and
            // the selected title.
            double listVerticalSize = height - gameListRetractProportionX - listHorizontalPadding - selectedGameHeight;


            unselectedGameHeight = (unselectedFontSize * gameListFont.LineSpacing) + gameListItemTotalVerticalPadding;


            // Rounded up and made odd so one middle entry exists: 600 / 70 ≈ 8.6 gives 9, and 560
            // / 70 = 8 gives 7.
            numberOfListItems = Convert.ToInt32(Math.Ceiling(listVerticalSize / unselectedGameHeight));
            if (numberOfListItems % 2 == 0)
            {
                numberOfListItems -= 1;
            }


            //lets get the remainder
            //i want the game list to fit neatly in the space remaining. so a simple equation will get the height left;
            //if it's 0.0 or greater, we'll apply a margin that is the perfect height of the remainder of the defined space * totalitems;
            double verticalHeightRemainder = height - (gameListRetractProportionX + gameListOffsetX + (unselectedGameHeight * (numberOfListItems - 1)) + selectedGameHeight);
            // Only a positive remainder sets individualExtraMargin; otherwise it keeps the value
            // it had.
            if (verticalHeightRemainder > 0)
            {
                // Shared equally, one part per list item.
                individualExtraMargin = verticalHeightRemainder / numberOfListItems;

            }

            // Integer division: 9 items give 4, the middle index scaleSelectedTitle reads.
            menuHalfWayPoint = numberOfListItems / 2;
            // With 9 items a page moves 5.
            defaultItemsToPage = menuHalfWayPoint +1;

            // The list spans the width left of the buildings, less the padding.
            double listHorizontalSize = width - totalBuildingsWidth *resolutionXMultiplier - listHorizontalPadding;
            GameList.Width = listHorizontalSize;
            GameList.Height = listVerticalSize;
            selectedGameFontSize = itemFontSize;
            selectedGamePadding = new Thickness(verticalGamelistPadding);

            gameFontSize = unselectedFontSize;
            gamePadding = new Thickness(verticalGamelistPadding);
        }
        /// <summary>
        /// Rounds up to an even whole number: 685 becomes 686, and 822 stays.
        /// </summary>
        double evenOutNumber(double num)
        {
            double val = Math.Ceiling(num);
            if ((val % 2) != 0)
            {
                val += 1;

            }
            return val;
        }
        void setUIDimensions()
        {
            KOCountdown.Width = Math.Ceiling(1219 * resolutionXMultiplier);
            KOCountdown.Height = Math.Ceiling(146 * resolutionXMultiplier);


            // Centers the countdown strip: at width 1920 its left is 960 − 608 = 352.
            KOCountdown.Margin = new Thickness(width / 2 - Math.Ceiling(608 * resolutionXMultiplier), Math.Ceiling(24 * resolutionXMultiplier), 0, 0);

            //the bar's height will always stay the same, it's an aspect ratio artifact;
            Canvas.SetTop(BarBorder, Math.Floor(15 * resolutionXMultiplier));
            //even number it our friend;
            double barBorderWidth = Math.Ceiling(1216 * resolutionXMultiplier);
            double barBorderHeight = Math.Ceiling(52 * resolutionXMultiplier);
            BarBorder.Width = barBorderWidth;
            BarBorder.Height = barBorderHeight;


            // The border is 4 units at the sides and 5 at top and bottom.
            double barBorderSideThickness = Math.Ceiling(4 * resolutionXMultiplier);
            double barBorderTopThickness = Math.Ceiling(5 * resolutionXMultiplier);
            BarBorder.BorderThickness = new Thickness(barBorderSideThickness, barBorderTopThickness, barBorderSideThickness, barBorderTopThickness);


            //lifebar height is always the same irl, but should be ceiled here for x values;
            lifeBarWidth = Math.Ceiling(544 * resolutionXMultiplier); //maximum width of bar, always relative to backgound container - bar border thickness;
                                                                      //inside of bar namely;
            lowHealthWidth = (182 * resolutionXMultiplier);

            // The background fills the border's inside: 52 − 2 × 5 = 42 high at a multiplier of 1.
            double barBackgroundHeight = barBorderHeight - barBorderTopThickness * 2;
            BarBorderBackground.Width = barBorderWidth - barBorderSideThickness * 2;
            BarBorderBackground.Height = barBackgroundHeight;
            // Each container matches its bar's full width.
            OneContainer.Width = lifeBarWidth;
            OneContainer.Height = barBackgroundHeight;
            One.Width = lifeBarWidth;
            One.Height = barBackgroundHeight;



            TwoContainer.Width = lifeBarWidth;
            TwoContainer.Height = barBackgroundHeight;
            Two.Width = lifeBarWidth;
            Two.Height = barBackgroundHeight;


            // Floor here, not Ceiling.
            KO.Width = Math.Floor(121 * resolutionXMultiplier);
            KO.Height = Math.Floor(72 * resolutionXMultiplier);
            // Kept even: 548 at a multiplier of 1.25 is 685, placed at 686.
            Canvas.SetLeft(KO, evenOutNumber(548 * resolutionXMultiplier));


            FirstDigit.Width = Math.Ceiling(49 * resolutionXMultiplier);
            FirstDigit.Height = Math.Ceiling(69 * resolutionXMultiplier);
            Canvas.SetLeft(FirstDigit, Math.Ceiling(556 * resolutionXMultiplier));

            SecondDigit.Width = Math.Ceiling(49 * resolutionXMultiplier);
            SecondDigit.Height = Math.Ceiling(69 * resolutionXMultiplier);

            // The second digit mirrors the first from the right, 552 against 556.
            Canvas.SetRight(SecondDigit, Math.Ceiling(552 * resolutionXMultiplier));


            // The names take the 211 by 44 size of lifeBarNameRects.
            OneName.Width = Math.Ceiling(211 * resolutionXMultiplier);
            OneName.Height = Math.Ceiling(44 * resolutionXMultiplier);
            Canvas.SetLeft(OneName, Math.Ceiling(4 * resolutionXMultiplier));
            Canvas.SetTop(OneName, Math.Ceiling(77 * resolutionXMultiplier));

            TwoName.Width = Math.Ceiling(211 * resolutionXMultiplier);
            TwoName.Height = Math.Ceiling(44 * resolutionXMultiplier);
            Canvas.SetRight(TwoName, Math.Ceiling(4 * resolutionXMultiplier));
            Canvas.SetTop(TwoName, Math.Ceiling(77 * resolutionXMultiplier));




            VsOverlay.Width = width;
            VsOverlay.Height = height;


            VersusPortraits.Width = width;
            VersusPortraits.Height = height;

            PressStartRectangle.Width = Math.Ceiling(414 * resolutionXMultiplier);
            PressStartRectangle.Height = Math.Ceiling(67 * resolutionXMultiplier);
            // Centered in the strip above the snapshot background: top 100 and height 67 give (100
            // − 1 − 67) / 2 = 16, used for both top and right.
            double pressStartMargin = (screenBackgroundTopPosition - 1 - PressStartRectangle.Height) / 2;
            Canvas.SetTop(PressStartRectangle, pressStartMargin);
            Canvas.SetRight(PressStartRectangle, pressStartMargin);//aligned to the same border;


            NewChallengerText.Width = Math.Ceiling(586 * resolutionXMultiplier);
            NewChallengerText.Height = Math.Ceiling(135 * resolutionXMultiplier);
            // The image viewport matches the element's size.
            NewChallengerImage.Viewport = new Rect(0, 0, Math.Ceiling(586 * resolutionXMultiplier), Math.Ceiling(135 * resolutionXMultiplier));
            // Set back from the center by half its 586 by 135 size, 293 and 67.
            NewChallengerText.Margin = new Thickness(width / 2 - Math.Ceiling(293 * resolutionXMultiplier), height / 2 - Math.Ceiling(67 * resolutionXMultiplier), 0, 0);



            // FightRectangle, DrawGameRectangle and DoubleKODecision are placed back from the
            // center by fixed scaled offsets, and WinnerRectangle from a quarter of the height.
            FightRectangle.Margin = new Thickness(width / 2 - Math.Ceiling(118 * resolutionXMultiplier), height / 2 - Math.Ceiling(43 * resolutionXMultiplier), 0, 0);


            DrawGameRectangle.Margin = new Thickness(width / 2 - Math.Ceiling(111 * resolutionXMultiplier), height / 2 - Math.Ceiling(62 * resolutionXMultiplier), 0, 0);

            DoubleKODecision.Margin = new Thickness(width / 2 - Math.Ceiling(120 * resolutionXMultiplier), height / 2 - Math.Ceiling(73 * resolutionXMultiplier), 0, 0);
            WinnerRectangle.Margin = new Thickness(width / 2 - Math.Ceiling(330 * resolutionXMultiplier), height / 4 - Math.Ceiling(24 * resolutionXMultiplier), 0, 0);

        }
        /// <summary>
        /// Order matters: setBackgroundDimensions sets screenBackgroundTopPosition, which
        /// setUIDimensions reads to place PressStartRectangle.
        /// </summary>
        void setResolutionSpecificDimensions()
        {
            //basically anything independent of the background values need to be done in here, but not the gamelist.
            setSkyDimensions();
            provisionStatic();
            setCharacterDimensions();
            setBackgroundDimensions();
            setUIDimensions();
            setMainMenuDimensions();
            // Convert.ToInt32 rounds to a whole number: at a multiplier of 1 the jolts range from
            // −10 up to 9, as Random.Next excludes the end.
            screenShakeStartRange = Convert.ToInt32(-10 * resolutionXMultiplier);
            screenShakeEndRange = Convert.ToInt32(10 * resolutionXMultiplier);
        }





    }
}
