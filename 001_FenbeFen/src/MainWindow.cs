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


        void renderMainMenu()
        {

            // The loop runs through totalMenuItems inclusive, so MainMenu must hold at least
            // totalMenuItems + 1 TextBlock children.
            for (int s = 0; s <= totalMenuItems; s++)
            {
                TextBlock selectedItem = (TextBlock)MainMenu.Children[s];

                if (s == selectedMenuIndex)
                {
                    selectedItem.Foreground = yellowBrush;

                }
                else
                {
                    selectedItem.Foreground = whiteBrush;
                }
            }


        }
        void startShutdown()
        {
            // Inputs are released first so that no held button reaches a game while the shutdown
            // runs.
            releaseAllInputs();//if we don't do this here the game will send a final button sequence to the game and throw up the launch the game;
            rtypeDropWarp();
            // Running storyboards are stopped before shutdownStoryboard is begun again lower down,
            // so restarting it always plays from the start.
            shutdownStoryboard.Stop();
            regularlyScheduledProgrammingStoryboard.Stop();
            KnifeStoryboard.Stop();
            haggarInDanger = false;
            canThrowKnife = false;

            // The knife is parked one knife height above the top edge so it is off screen until it
            // is thrown again.
            Canvas.SetTop(KnifeRectangle, -knifeHeight);
            HaggarCanvas.Visibility = Visibility.Visible;
            haggarFrameToDisplay = 0;
            haggerSpeed = 0;
            fuseFrameToDisplay = 0;
            igniteFrameToDisplay = 0;
            IgniteRectangle.Opacity = 1;

            shutdownSequenceActivated = true;

            if (marqueeDisplay)
            {
                // A new handler is added on every call, so calling startShutdown twice would make
                // each secondary window animate twice per tick.
                marqueeWindow.damndAnimationTimer.Tick += new EventHandler(marqueeWindow.animateSecondaryDisplay);
                marqueeWindow.damndAnimationTimer.Start();
            }

            if (flyerDisplay)
            {
                flyerWindow.damndAnimationTimer.Tick += new EventHandler(flyerWindow.animateSecondaryDisplay);
                flyerWindow.damndAnimationTimer.Start();
            }

            if (instructionDisplay)
            {
                instructionWindow.damndAnimationTimer.Tick += new EventHandler(instructionWindow.animateSecondaryDisplay);
                instructionWindow.damndAnimationTimer.Start();
            }

            toggleMenu();

            // The storyboard is begun and then paused at once if a fight or climb scene is still
            // mid-animation. Whatever ends those scenes is expected to resume it, so the shutdown
            // waits for them to finish.
            shutdownStoryboard.Begin();
            // Outside free-for-all, a falling or burning george also holds the shutdown.
            if (challengerIntroRunning || showWinnerText || decidingWinner || waitingForDeathAnimations || celebratingVictory || ((!freeForAll && (georgeState == rampageState.falling || georgeState == rampageState.burning))))
            {
                shutdownStoryboard.Pause();
            }

        }
        void manageVideo()
        {
            // Video state is left alone while awaitingAsync is set, so the stopwatches and Source
            // are not changed under an async load.
            if (!awaitingAsync)//we don't want to manage video and stuff whilst awaiting async;
            {


                // videoLength 0 means the length is not yet known, so no fade-out is scheduled.
                // With a length of 30000 ms and a fade of 1000 ms, the fade begins at 29000 ms.
                if (videoLength > 0 && videoFadeOutStopwatch.ElapsedMilliseconds >= (videoLength - videoFadeOutDuration))
                {
                    videoFadeOutStoryboard.Begin();
                    videoFadeOutStopwatch.Stop();
                    videoFadeOutStopwatch.Reset();
                    videoFading = true;




                }

                // Volume is adjusted each pass except once itsGoTime is set.
                if (!itsGoTime)
                {
                    AdjustVideoVolume();
                }
                // The fade-in stopwatch delays playback: a new source is only started after
                // videoFadeInDuration has elapsed.
                if (videoFadeInStopwatch.ElapsedMilliseconds >= videoFadeInDuration)
                {
                    // Category mode reads categoryVideoUrls and list mode reads videoUrls, each
                    // with the same selectedGameIndex. Both arrays must therefore be at least as
                    // long as the list that is shown.
                    if ((categorySelection && categoryVideoUrls[selectedGameIndex] != null) || (!categorySelection && videoUrls[selectedGameIndex] != null))
                    {
                        if (!shutdownSequenceActivated && !isVideoPlaying)
                        {
                            // Source is assigned only while the length is unknown. Once a length
                            // is known, the same source is rewound to zero and replayed instead.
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
                            videoFadeInStopwatch.Stop();
                            videoFadeInStopwatch.Reset();

                            if (videoLength != 0)
                            {
                                VideoElement.Position = TimeSpan.FromSeconds(0);
                                VideoElement.Play();
                                playMediaElement();
                            }
                            else
                            {
                                isVideoPlaying = true;
                                VideoElement.Play();



                            }

                        }
                    }
                }

            }
        }
        void manageGameList()
        {
            if (frontendInputs["RAMPAGE_NEXT_PAGE"].wasPressed || frontendInputs["RTYPE_NEXT_PAGE"].wasPressed)
            {


                // A page jump moves by currentItemsToPage and wraps through calculateGame like a
                // single step.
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

        bool renderGameListCheck()
        {
            // Nothing is stopped or redrawn when the index is unchanged, so a wrap that lands on
            // the same item (for example paging on a one-item list) leaves the playing video
            // alone.
            if (lastGameIndex == selectedGameIndex) //check if the selected game index has changed. if not, stop execution;
                return false;
            //we need to stop the existing video before drawing the new list;
            stopVideo();
            resetVideo();

            return true;
        }
        void calculateGame(int change)
        {
            int calculation = selectedGameIndex + change;
            if (calculation > totalList)
            {
                // Wraps past the end back to the start: with totalList 9 (ten items, 0..9), index
                // 8 plus 3 gives 11, and 11 - 9 - 1 = 2. Only one wrap is handled, so a change
                // larger than the list length can still leave the index out of range.
                calculation = calculation - (totalList) - 1;
            }
            else if (calculation < 0)
            {

                // Wraps below zero to the end: with totalList 9, index 1 minus 3 gives -2, and 9 +
                // (-2) + 1 = 8.
                calculation = totalList + calculation + 1;
            }
            selectedGameIndex = calculation;

            if (renderGameListCheck())
                renderGameList(true);

        }
        void changeListItem(int change)
        {
            // Holding a direction repeats faster the longer it is held: each accepted move
            // shortens timeToChange by timeToChangeScale, but never to timeToChangeScale or below.
            // Something outside this method must restore timeToChange for the repeat to slow
            // again.
            if (gameListTimer.ElapsedMilliseconds > timeToChange)
            {
                if (timeToChange > timeToChangeScale)
                    timeToChange -= timeToChangeScale;

                // The timer restarts only when a move is accepted, so presses that arrive inside
                // the delay are dropped rather than queued.
                gameListTimer.Restart();
                calculateGame(change);

            }
        }
        void respawnBuilding()
        {
            int i = 0;
            foreach (Rectangle building in buildingBlocks)
            {
                // Tag 0 marks a block as undamaged; georgePunchBuilding counts on this to damage a
                // block in stages.
                building.SetValue(TagProperty, 0);
                // Blocks are stacked from the top of their canvas at equal chunkHeight steps, in
                // list order. The debris for a block at index i shares that block's top.
                double b = chunkHeight * i;
                Canvas.SetTop(building, b);

                building.Fill = buildingBlockAnimationFrames[timeCode][0];


                Rectangle buildingDebri = buildingDebris[i];
                buildingDebri.Fill = buildingDebrisAnimationFrames[timeCode][0];
                // Decal tag 0 lies outside the 2 to 5 range that animateBuildingChunkDecal acts
                // on, so cleared decals stay blank.
                buildingBlockDecals[i].Fill = null;

                buildingBlockDecals[i].SetValue(TagProperty, 0);

                buildingDebri.SetValue(TagProperty, 0);


                buildingDebri.Visibility = Visibility.Hidden;


                Canvas.SetTop(buildingDebri, b);


                i++;
            }
        }

        void provisionFighterBlood()
        {

            bloodRects.Add(new Rect(0, 0, 19, 10));
            bloodRects.Add(new Rect(23, 0, 19, 10));
            bloodRects.Add(new Rect(46, 0, 19, 10));
            // Both blood sizes are scaled by the X multiplier, keeping the 19 by 10 sprite in
            // proportion. The three rects map frames laid out 23 pixels apart in the blood sheet.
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
            // Start x is the left edge of FightersRectangle measured from its right anchor, moved
            // 82 scaled units back in.
            double startx = width - (FightersRectangle.Width + Canvas.GetRight(FightersRectangle) - 82 * resolutionXMultiplier);
            double endx = 392 * resolutionXMultiplier;

            double starty =
                FightersRectangle.Height;
            double endy = ForegroundObjects.Height + 2;
            MatrixTransform bloodOneTransform = new MatrixTransform();
            Blood.RenderTransform = bloodOneTransform;
            // Each name must be unique in this window's name scope, and Storyboard.SetTargetName
            // resolves the animation by it. A second call would try to register the same names
            // again.
            RegisterName("Blood1MatrixTransform", bloodOneTransform);



            // Create a MatrixAnimationUsingPath to move the
            // blood along the path by animating
            // its MatrixTransform property.
            PathGeometry bloodPath = new PathGeometry();
            PathFigure pFigure = new PathFigure();
            // All four paths share a start point and first control point. They differ only in
            // their later points, which spread the four drops further across and lower down.
            pFigure.StartPoint = new Point(startx, endx);
            PolyBezierSegment pBezierSegment = new PolyBezierSegment();
            pBezierSegment.Points.Add(new Point(startx - 16 * resolutionXMultiplier, starty * 0.5331412103746398));
            pBezierSegment.Points.Add(new Point(width * 0.1640625, starty * 0.0720461095100865));
            pBezierSegment.Points.Add(new Point(width * 0.0703125, endy));

            pFigure.Segments.Add(pBezierSegment);
            pFigure.Freeze();
            bloodPath.Figures.Add(pFigure);
            bloodPath.Freeze();

            MatrixAnimationUsingPath moveAnination = new MatrixAnimationUsingPath();
            moveAnination.PathGeometry = bloodPath;
            // The blood and its paths are frozen after setup, so they cannot be changed later;
            // only new instances can replace them.
            moveAnination.Duration = TimeSpan.FromSeconds(.3);
            // DoesRotateWithTangent turns the sprite to follow the curve's direction as it
            // travels.
            moveAnination.DoesRotateWithTangent = true;
            Storyboard.SetTargetName(moveAnination, "Blood1MatrixTransform");
            Storyboard.SetTargetProperty(moveAnination, new PropertyPath(MatrixTransform.MatrixProperty));
            moveAnination.Freeze();

            blood1Storyboard = new Storyboard();

            blood1Storyboard.Children.Add(moveAnination);
            blood1Storyboard.Freeze();

            MatrixTransform bloodTwoTransform = new MatrixTransform();
            Blood2.RenderTransform = bloodTwoTransform;
            RegisterName("blood2MatrixTransform", bloodTwoTransform);



            // Create a MatrixAnimationUsingPath to move the
            // blood along the path by animating
            // its MatrixTransform property.
            PathGeometry bloodPath2 = new PathGeometry();
            PathFigure pFigure2 = new PathFigure();
            pFigure2.StartPoint = new Point(startx, endx);

            PolyBezierSegment pBezierSegment2 = new PolyBezierSegment();
            pBezierSegment2.Points.Add(new Point(startx - 16 * resolutionXMultiplier, starty * 0.5331412103746398));
            pBezierSegment2.Points.Add(new Point(width * 0.1953125, starty * 0.100864553314121));
            pBezierSegment2.Points.Add(new Point(width * 0.109375, endy));
            pFigure2.Segments.Add(pBezierSegment2);
            pFigure2.Freeze();
            bloodPath2.Figures.Add(pFigure2);
            bloodPath2.Freeze();

            MatrixAnimationUsingPath moveAnination2 = new MatrixAnimationUsingPath();
            moveAnination2.PathGeometry = bloodPath2;
            moveAnination2.Duration = TimeSpan.FromSeconds(.3);
            moveAnination2.DoesRotateWithTangent = true;
            Storyboard.SetTargetName(moveAnination2, "blood2MatrixTransform");//renderTransform inside our storyboard;
            Storyboard.SetTargetProperty(moveAnination2, new PropertyPath(MatrixTransform.MatrixProperty));
            moveAnination2.Freeze();
            blood2Storyboard = new Storyboard();

            blood2Storyboard.Children.Add(moveAnination2);
            blood2Storyboard.Freeze();


            MatrixTransform bloodThreeTransform = new MatrixTransform();
            Blood3.RenderTransform = bloodThreeTransform;
            RegisterName("blood3MatrixTransform", bloodThreeTransform);



            // Create a MatrixAnimationUsingPath to move the
            // blood along the path by animating
            // its MatrixTransform property.
            PathGeometry bloodPath3 = new PathGeometry();
            PathFigure pFigure3 = new PathFigure();
            pFigure3.StartPoint = new Point(startx, endx);

            PolyBezierSegment pBezierSegment3 = new PolyBezierSegment();
            pBezierSegment3.Points.Add(new Point(startx - 16 * resolutionXMultiplier, starty * 0.5331412103746398));
            pBezierSegment3.Points.Add(new Point(width * 0.2265625, starty * 0.1296829971181556));
            pBezierSegment3.Points.Add(new Point(width * 0.1484375, endy));
            pFigure3.Segments.Add(pBezierSegment3);
            pFigure3.Freeze();
            bloodPath3.Figures.Add(pFigure3);
            bloodPath3.Freeze();

            MatrixAnimationUsingPath moveAnination3 = new MatrixAnimationUsingPath();
            moveAnination3.PathGeometry = bloodPath3;
            moveAnination3.Duration = TimeSpan.FromSeconds(.3);
            moveAnination3.DoesRotateWithTangent = true;
            Storyboard.SetTargetName(moveAnination3, "blood3MatrixTransform");//renderTransform inside our storyboard;
            Storyboard.SetTargetProperty(moveAnination3, new PropertyPath(MatrixTransform.MatrixProperty));
            moveAnination3.Freeze();
            blood3Storyboard = new Storyboard();

            blood3Storyboard.Children.Add(moveAnination3);
            blood3Storyboard.Freeze();



            MatrixTransform bloodFourTransform = new MatrixTransform();
            Blood4.RenderTransform = bloodFourTransform;
            RegisterName("blood4MatrixTransform", bloodFourTransform);



            // Create a MatrixAnimationUsingPath to move the
            // blood along the path by animating
            // its MatrixTransform property.
            PathGeometry bloodPath4 = new PathGeometry();
            PathFigure pFigure4 = new PathFigure();
            pFigure4.StartPoint = new Point(startx, endx);

            PolyBezierSegment pBezierSegment4 = new PolyBezierSegment();
            pBezierSegment4.Points.Add(new Point(startx - 16 * resolutionXMultiplier, starty * 0.5331412103746398));
            pBezierSegment4.Points.Add(new Point(width * 0.2578125, starty * 0.1585014409221902));
            pBezierSegment4.Points.Add(new Point(width * 0.1875, endy));
            pFigure4.Segments.Add(pBezierSegment4);
            pFigure4.Freeze();
            bloodPath4.Figures.Add(pFigure4);
            bloodPath4.Freeze();

            MatrixAnimationUsingPath moveAnination4 = new MatrixAnimationUsingPath();
            moveAnination4.PathGeometry = bloodPath4;
            moveAnination4.Duration = TimeSpan.FromSeconds(.3);
            moveAnination4.DoesRotateWithTangent = true;
            Storyboard.SetTargetName(moveAnination4, "blood4MatrixTransform");//renderTransform inside our storyboard;
            Storyboard.SetTargetProperty(moveAnination4, new PropertyPath(MatrixTransform.MatrixProperty));
            moveAnination4.Freeze();
            blood4Storyboard = new Storyboard();

            blood4Storyboard.Children.Add(moveAnination4);
            blood4Storyboard.Freeze();
        }
        void rtypeShootLaser()
        {
            playRtypeLaserSound();
            Rtype.Fill = rtypeAnimationFrames[timeCode][1];
            rtypeCurrentFrame = 1;

            rtypeFrameToDisplay = 0;

            System.Windows.Shapes.Rectangle laserRect = new System.Windows.Shapes.Rectangle();
            laserRect.IsHitTestVisible = false;
            // Each shot makes a new rectangle and storyboard, kept in laserBeams and
            // laserStoryboards under one shared Guid. Both entries must be removed together when
            // the beam is cleaned up.
            laserRect.Width = rtypeLaserWidth;
            laserRect.Height = rtypeLaserHeight;
            laserRect.Fill = rtypeLaserBrush;
            Canvas.SetTop(laserRect, rtypeLaserVerticalPosition);
            // Z-index 60 draws the beam above the canvas children that use a lower index.
            Panel.SetZIndex(laserRect, 60);


            Guid laserGuid = Guid.NewGuid();

            FrontEndContainer.Children.Add(laserRect);
            laserBeams.Add(laserGuid, laserRect);

            Storyboard laserStoryboard = new Storyboard();
            double rtypeRight = Canvas.GetLeft(Rtype) + rtypeShipOnlyLength;
            DoubleAnimation laserAnimation = new DoubleAnimation();
            laserAnimation.From = rtypeRight;
            // The beam travels one full screen width from the ship's nose in one second, which
            // takes it past the right edge.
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

            laserStoryboard.Begin();
        }

        void makeCrowdFlee()
        {

            // Spectators earlier in the list get higher Z-indexes, counting down from 110, so
            // earlier tiles draw in front of later ones.
            int i = 110;

            foreach (Rectangle video in spectatorTiles)
            {
                Panel.SetZIndex(video, i);
                i--;

                Storyboard bounceStoryboard = new Storyboard();


                DoubleAnimation hop = new DoubleAnimation();
                hop.From = 0;
                hop.To = -Math.Ceiling(16 * resolutionXMultiplier);

                // SpeedRatio 6 on a one-second, auto-reversing animation makes each hop up and
                // back last about a third of a second. It repeats forever and has no handle kept
                // to stop it.
                hop.SpeedRatio = 6;
                hop.Duration = new Duration(TimeSpan.FromSeconds(1));
                hop.AutoReverse = true;
                hop.RepeatBehavior = RepeatBehavior.Forever;
                Storyboard.SetTarget(hop, video);//the target is actually the elemnt=t generated in code.;
                Storyboard.SetTargetProperty(hop, new PropertyPath("(Canvas.Bottom)"));
                hop.Freeze();

                bounceStoryboard.Children.Add(hop);
                bounceStoryboard.Freeze();
                bounceStoryboard.Begin();
                Storyboard fleeStoryboard = new Storyboard();
                DoubleAnimation flee = new DoubleAnimation();
                double currentPosition = Canvas.GetRight(video);
                flee.From = currentPosition;
                // Tiles on the right half (a small Canvas.Right value) run off the right side. The
                // others run off the left. Either target is well beyond the 480-unit tile
                // allowance.
                if (currentPosition <= width / 2)
                {
                    flee.To = -(Math.Ceiling(480 * resolutionXMultiplier) + width);
                }
                else
                {
                    flee.To = (width * 2) - Math.Ceiling(480 * resolutionXMultiplier);

                }

                flee.SpeedRatio = 1;
                flee.Duration = new Duration(TimeSpan.FromSeconds(7));
                flee.AutoReverse = false;
                Storyboard.SetTarget(flee, video);//the target is actually the elemnt=t generated in code.;
                Storyboard.SetTargetProperty(flee, new PropertyPath("(Canvas.Right)"));
                flee.Freeze();

                fleeStoryboard.Children.Add(flee);
                fleeStoryboard.Freeze();
                fleeStoryboard.Begin();

            }

        }
        void georgePunchBuilding()
        {
            Rect brick;
            double george2Top;
            double george2Bottom;
            bool soundSkip;

            if (climbingUp)
            {
                george2Top = Canvas.GetTop(George2CollisionBox);
                double height = George2CollisionBox.Height;
                george2Bottom = george2Top + height;
                brick = new Rect(Canvas.GetLeft(George2CollisionBox), george2Top, George2CollisionBox.Width, height);
            }
            else
            {
                george2Top = Canvas.GetTop(George3CollisionBox);
                double height = George3CollisionBox.Height;
                george2Bottom = george2Top + height;
                brick = new Rect(Canvas.GetLeft(George3CollisionBox), george2Top, George3CollisionBox.Width, height);

            }
            soundSkip = true;

            // A block advances in stages: tag 0 becomes 1 (cracked) on the first hit. A second hit
            // fully inside a block at tag 1 picks a random frame from 5 to 14 and starts its
            // debris. Tags of 5 or more no longer match either branch.
            for (int i = 0; i < numberOfBuildingChunks; i++)
            {
                var building = buildingBlocks[i];

                int hit = (int)building.GetValue(TagProperty);


                double blockTop = Canvas.GetTop(building);
                double blockHeight = building.Height;
                double blockBottom = blockTop + blockHeight;
                Rect block = new Rect(Canvas.GetLeft(building), Canvas.GetTop(building), building.Width, building.Height);
                if (brick.IntersectsWith(block))
                {

                    if (hit == 1 && george2Top >= blockTop && george2Bottom <= blockBottom)
                    {
                        playTruckedBuildingSound();
                        Rectangle debris = buildingDebris[i];
                        debris.SetValue(TagProperty, 1);
                        debris.Visibility = Visibility.Visible;
                        // A new Random is built per hit; two built close together may share a seed
                        // and give the same frame.
                        var rand = new Random();
                        int randomAnimPosition = rand.Next(5, 15);
                        buildingBlockDecals[i].SetValue(TagProperty, 2);
                        building.SetValue(TagProperty, randomAnimPosition);
                        buildingBlocks[i].Fill = buildingBlockAnimationFrames[timeCode][randomAnimPosition];
                        debrisStoryboards[i].Begin();
                        soundSkip = false;

                    }
                    else
                    {
                        soundSkip = true;
                        if (hit == 0)
                        {
                            buildingBlocks[i].Fill = buildingBlockAnimationFrames[timeCode][1];

                            building.SetValue(TagProperty, 1);
                        }
                    }

                }

            }
            // The punch sound plays only when no block broke, or when a later overlapping block
            // failed the break test after an earlier one broke.
            if (soundSkip)
                playGeorgePunchSound();

        }
        void animateDebris()
        {
            if (debrisTimer.ElapsedMilliseconds > 300)
            {
                debrisTimer.Reset();
                debrisTimer.Start();
                foreach (Rectangle debris in buildingDebris)
                {
                    int delay = (int)debris.GetValue(TagProperty);
                    if (delay > 0)
                    {
                        debris.Fill = buildingDebrisAnimationFrames[timeCode][delay];
                        // Debris frames stop at index 3, so tags 1, 2 and 3 show frames 1 to 3 and
                        // tag 3 holds.
                        if (delay < 3) // don't fancy an index out of bounds error, kthxbai
                        {
                            debris.SetValue(TagProperty, delay + 1);
                        }
                    }
                }
            }
        }

        void animateBuildingChunkDecal()
        {
            if (buildingTimer.ElapsedMilliseconds > 160)
            {
                buildingTimer.Reset();
                buildingTimer.Start();
                int totalBlocks = buildingBlocks.Count<Rectangle>();

                for (int i = 0; i < totalBlocks; i++)
                {
                    int increment = (int)buildingBlockDecals[i].GetValue(TagProperty);
                    if (buildingBlockDecals[i].Fill != buildingBlockAnimationFrames[timeCode][increment])
                    {
                        // A decal runs frames 2 to 4 every 160 ms. At 5 it is cleared and parked
                        // at 6, which nothing advances further.
                        if (increment == 5)
                        {
                            buildingBlockDecals[i].Fill = null;
                            buildingBlockDecals[i].SetValue(TagProperty, 6);
                        }
                        if (increment > 1 && increment <= 4)
                        {
                            buildingBlockDecals[i].Fill = buildingBlockAnimationFrames[timeCode][increment];
                            buildingBlockDecals[i].SetValue(TagProperty, increment + 1);

                        }
                    }
                }
            }
        }
        void setGameListDimensions()
        {


            double gameListOffsetX = 20 * resolutionXMultiplier;
            double listHorizontalPadding = gameListOffsetX * 2;

            // Vertical sizes use textMultiplier and horizontal ones use resolutionXMultiplier, so
            // the list scales with the text rather than the screen width.
            double verticalGamelistPadding = 20 * textMultiplier;
            double gameListItemTotalVerticalPadding = verticalGamelistPadding * 2;//top and bottom padding;
            GameList.Margin = new Thickness(gameListOffsetX, gameListOffsetX, 0, 0);

            double gameListRetractProportionX = 371 * resolutionXMultiplier;

            double itemFontSize = baseFontSize * textMultiplier;
            // Unselected items use 60% of the selected font size.
            double baseFontSizeY = itemFontSize * 0.6;
            //push down a bit by some margins then get total height remainder of list;
            //we need to get the perfect odd number of items for the list;
            //First we should make figure out how much room is available total needed for the list with the selected game and 0.6 unselected items;
            selectedGameHeight = itemFontSize * gameListFont.LineSpacing + gameListItemTotalVerticalPadding;

            double listVerticalSize = height - gameListRetractProportionX - listHorizontalPadding - selectedGameHeight;


            unselectedGameHeight = (baseFontSizeY * gameListFont.LineSpacing) + gameListItemTotalVerticalPadding;


            double totalItemsTemp = listVerticalSize / unselectedGameHeight;

            numberOfListItems = Convert.ToInt32(Math.Ceiling(totalItemsTemp));
            // The count is made odd so the selected item can sit in the middle with the same
            // number of items above and below. For example, 12 becomes 11, giving a halfway index
            // of 5.
            if (numberOfListItems % 2 == 0)
            {
                numberOfListItems -= 1;
            }


            //lets get the remainder
            //i want the game list to fit neatly in the space remaining. so a simple equation will get the height left;
            //if it's 0.0 or greater, we'll apply a margin that is the perfect height of the remainder of the defined space * totalitems;
            double verticalHeightRemainder = height - (gameListRetractProportionX + gameListOffsetX + (unselectedGameHeight * (numberOfListItems - 1)) + selectedGameHeight);
            // Leftover height is spread evenly as extra margin per item. When nothing is left
            // over, individualExtraMargin keeps whatever it held before.
            if (verticalHeightRemainder > 0)
            {
                individualExtraMargin = verticalHeightRemainder / numberOfListItems;

            }

            menuHalfWayPoint = numberOfListItems / 2;
            // A page moves one more than half the list: with 11 items that is 6.
            defaultItemsToPage = menuHalfWayPoint +1;

            double listHorizontalSize = width - totalBuildingsWidth *resolutionXMultiplier - listHorizontalPadding;
            double listVerticalSizeTotal = listVerticalSize;
            GameList.Width = listHorizontalSize;
            GameList.Height = listVerticalSizeTotal;
            selectedGameFontSize = itemFontSize;
            selectedGamePadding = new Thickness(verticalGamelistPadding);

            gameFontSize = baseFontSizeY;
            gamePadding = new Thickness(verticalGamelistPadding);
        }
        double evenOutNumber(double num)
        {
            // Rounds up to the next even number: 547.3 becomes 548 and 548.2 becomes 550.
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


            KOCountdown.Margin = new Thickness(width / 2 - Math.Ceiling(608 * resolutionXMultiplier), Math.Ceiling(24 * resolutionXMultiplier), 0, 0);

            //the bar's height will always stay the same, it's an aspect ratio artifact;
            Canvas.SetTop(BarBorder, Math.Floor(15 * resolutionXMultiplier));
            //even number it our friend;
            double barWidthRounder = Math.Ceiling(1216 * resolutionXMultiplier);
            // Sizes are ceiled so every bar part lands on whole pixels. The background is the
            // border's outer size minus both border thicknesses.
            double barHeightRounder = Math.Ceiling(52 * resolutionXMultiplier);
            BarBorder.Width = barWidthRounder;
            BarBorder.Height = barHeightRounder;


            double barBorderRoundAmount = Math.Ceiling(4 * resolutionXMultiplier);
            double barHeightRoundAmount = Math.Ceiling(5 * resolutionXMultiplier);
            BarBorder.BorderThickness = new Thickness(barBorderRoundAmount, barHeightRoundAmount, barBorderRoundAmount, barHeightRoundAmount);


            //lifebar height is always the same irl, but should be ceiled here for x values;
            lifeBarWidth = Math.Ceiling(544 * resolutionXMultiplier); //maximum width of bar, always relative to backgound container - bar border thickness;
                                                                      //inside of bar namely;
            lowHealthWidth = (182 * resolutionXMultiplier);

            double barbackgroundheight = barHeightRounder - barHeightRoundAmount * 2;
            BarBorderBackground.Width = barWidthRounder - barBorderRoundAmount * 2;
            BarBorderBackground.Height = barbackgroundheight;
            OneContainer.Width = lifeBarWidth;
            OneContainer.Height = barbackgroundheight;
            One.Width = lifeBarWidth;
            One.Height = barbackgroundheight;



            TwoContainer.Width = lifeBarWidth;
            TwoContainer.Height = barbackgroundheight;
            Two.Width = lifeBarWidth;
            Two.Height = barbackgroundheight;


            KO.Width = Math.Floor(121 * resolutionXMultiplier);
            KO.Height = Math.Floor(72 * resolutionXMultiplier);
            Canvas.SetLeft(KO, evenOutNumber(548 * resolutionXMultiplier));


            FirstDigit.Width = Math.Ceiling(49 * resolutionXMultiplier);
            FirstDigit.Height = Math.Ceiling(69 * resolutionXMultiplier);
            Canvas.SetLeft(FirstDigit, Math.Ceiling(556 * resolutionXMultiplier));

            SecondDigit.Width = Math.Ceiling(49 * resolutionXMultiplier);
            SecondDigit.Height = Math.Ceiling(69 * resolutionXMultiplier);

            Canvas.SetRight(SecondDigit, Math.Ceiling(552 * resolutionXMultiplier));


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
            // The press-start image is centred in the strip above the screen background. That same
            // gap is used from the right edge so both margins match.
            double peanuts = (screenBackgroundTopPosition - 1 - PressStartRectangle.Height) / 2;
            Canvas.SetTop(PressStartRectangle, peanuts);
            Canvas.SetRight(PressStartRectangle, peanuts);//aligned to the same border;


            NewChallengerText.Width = Math.Ceiling(586 * resolutionXMultiplier);
            NewChallengerText.Height = Math.Ceiling(135 * resolutionXMultiplier);
            NewChallengerImage.Viewport = new Rect(0, 0, Math.Ceiling(586 * resolutionXMultiplier), Math.Ceiling(135 * resolutionXMultiplier));
            NewChallengerText.Margin = new Thickness(width / 2 - Math.Ceiling(293 * resolutionXMultiplier), height / 2 - Math.Ceiling(67 * resolutionXMultiplier), 0, 0);



            FightRectangle.Margin = new Thickness(width / 2 - Math.Ceiling(118 * resolutionXMultiplier), height / 2 - Math.Ceiling(43 * resolutionXMultiplier), 0, 0);


            DrawGameRectangle.Margin = new Thickness(width / 2 - Math.Ceiling(111 * resolutionXMultiplier), height / 2 - Math.Ceiling(62 * resolutionXMultiplier), 0, 0);

            DoubleKODecision.Margin = new Thickness(width / 2 - Math.Ceiling(120 * resolutionXMultiplier), height / 2 - Math.Ceiling(73 * resolutionXMultiplier), 0, 0);
            WinnerRectangle.Margin = new Thickness(width / 2 - Math.Ceiling(330 * resolutionXMultiplier), height / 4 - Math.Ceiling(24 * resolutionXMultiplier), 0, 0);

        }
        void setResolutionSpecificDimensions()
        {
            //basically anything independent of the background values need to be done in here, but not the gamelist.
            setSkyDimensions();
            provisionStatic();
            setCharacterDimensions();
            setBackgroundDimensions();
            setUIDimensions();
            setMainMenuDimensions();
            // The shake range scales with width: at a multiplier of 1.5 it is -15 to 15.
            screenShakeStartRange = Convert.ToInt32(-10 * resolutionXMultiplier);
            screenShakeEndRange = Convert.ToInt32(10 * resolutionXMultiplier);
        }





    }
}
