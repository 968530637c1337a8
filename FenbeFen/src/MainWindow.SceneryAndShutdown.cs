/*
 * Builds and drives the main window's backdrop and its shutdown sequence. Sprite sheets are cut
 * into frame brushes for each time of day, covering the monster, the ship and the flame, and the
 * sky bands, stippled layers and clouds are sized, coloured and animated. The time of day is a
 * code 0, 1 or 2 taken from the clock hour and stored in timeCode. RenderTimeBasedOnCalculation
 * then snaps or keeps the sky colours, swaps the drifting cloud and refills every time-dependent
 * shape from lists indexed first by that code. The shutdown sequence chains storyboards with
 * repeated calls: static brings up Haggar's scene, the fuse burns one point per step of
 * manageShutdownSequence, and either the knife returns the frontend or the explosion's static ends
 * in a call to shutdown.exe. The provisioning methods fill the shared lists and storyboards that
 * the render and animation methods later index, so they have to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using BigBlue;

namespace FenbeFen
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills rampageMonsterAnimationFrames as [character][timeCode][frame]. Characters 0, 1 and
        /// 2 use the george, lizzie and ralph sheets. Within each character, index 0 is the plain
        /// sheet, 1 the sunset sheet and 2 the night sheet, and every list is cut with the same
        /// rectangles.
        /// </summary>
        private void provisionRampageMonsters()
        {
            // The climbing storyboards need only the shapes, height and resolutionXMultiplier, not
            // the sprite sheets loaded below.
            provisionRampageClimbingAnimation();

            // Index j of each array is the timeCode the loop below assigns it: 0 the plain sheet,
            // 1 sunset, 2 night.
            BitmapImage[] spriteSheetRampageMonstersGeorge = new BitmapImage[3] {
                ImageLoading.loadImage("george.png", this.integerMultiplier),
                ImageLoading.loadImage("george_sunset.png", this.integerMultiplier),
                ImageLoading.loadImage("george_night.png", this.integerMultiplier) };
            BitmapImage[] spriteSheetRampageMonstersLizzie = new BitmapImage[3] {
                ImageLoading.loadImage("lizzie.png", this.integerMultiplier),
                ImageLoading.loadImage("lizzie_sunset.png", this.integerMultiplier),
                ImageLoading.loadImage("lizzie_night.png", this.integerMultiplier) };
            BitmapImage[] spriteSheetRampageMonstersRalph = new BitmapImage[3] {
                ImageLoading.loadImage("ralph.png", this.integerMultiplier),
                ImageLoading.loadImage("ralph_sunset.png", this.integerMultiplier),
                ImageLoading.loadImage("ralph_night.png", this.integerMultiplier) };


            // One list of frame rectangles shared by all three characters and all three times of
            // day.
            List<Rect> monsterFrameRects = new List<Rect>(11);

            //Flaming Rects
            flamingRects.Add(new Rect(0.0, 0.0, 152.0 * 2, 144.0 * 2));
            // Together with the Add above, this gives flamingRects indices 0 and 1, which
            // provisionRampageBurningAnimation reads from flame.png. Both Adds therefore have to
            // come before that call at the end of this method.
            flamingRects.Add(new Rect(0.0, 146.0 * 2, 152.0 * 2, 144.0 * 2));


            // Cells are 152 by 144 with a 2-unit gap, every value doubled: column c starts at 154
            // * c * 2 and row r at 146 * r * 2. The Add order, not the grid order, sets the frame
            // index. Index 4 is cell (1, 1) at (308, 292), index 6 is cell (0, 1), and index 11 is
            // cell (3, 2). Twelve rectangles in all.
            monsterFrameRects.Add(new Rect(0.0, 0.0, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(154.0 * 2, 0.0, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(308.0 * 2, 0.0, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(462.0 * 2, 0.0, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(154.0 * 2, 146.0 * 2, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(308.0 * 2, 146.0 * 2, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(0.0, 146.0 * 2, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(462.0 * 2, 146.0 * 2, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(0.0, 292.0 * 2, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(154.0 * 2, 292.0 * 2, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(308.0 * 2, 292.0 * 2, 152.0 * 2, 144.0 * 2));
            monsterFrameRects.Add(new Rect(462.0 * 2, 292.0 * 2, 152.0 * 2, 144.0 * 2));


            //first level: the character, second level: the time of day, third level: the animation frames
            for (int i = 0; i < 3; i++)
            {
                // One list per time of day for the current character. j runs 0 to 2, so the
                // position here is the timeCode that setTimeDependentGraphics indexes with.
                List<List<ImageBrush>> framesPerTimeCode = new List<List<ImageBrush>>(2);
                for (int j = 0; j < 3; j++)
                {
                    List<ImageBrush> brushes = new List<ImageBrush>(11);
                    foreach (Rect frameRect in monsterFrameRects)
                    {
                        // i picks the character's sheet array and j the time-of-day sheet inside
                        // it. Every list gets one brush per rectangle, in the same order, so a
                        // frame index means the same pose for every character and time of day.
                        switch (i)
                        {
                            case 0:
                                brushes.Add(ImageLoading.loadAnimationFrame(spriteSheetRampageMonstersGeorge[j], frameRect, BrushMappingMode.Absolute, TileMode.None,
                                                                          AlignmentX.Left, AlignmentY.Top, this.integerMultiplier));
                                break;
                            case 1:
                                brushes.Add(ImageLoading.loadAnimationFrame(spriteSheetRampageMonstersLizzie[j], frameRect, BrushMappingMode.Absolute, TileMode.None,
                                                                          AlignmentX.Left, AlignmentY.Top, this.integerMultiplier));
                                break;
                            case 2:
                                brushes.Add(ImageLoading.loadAnimationFrame(spriteSheetRampageMonstersRalph[j], frameRect, BrushMappingMode.Absolute, TileMode.None,
                                                                          AlignmentX.Left, AlignmentY.Top, this.integerMultiplier));
                                break;
                            default:
                                break;
                        }
                    }
                    framesPerTimeCode.Add(brushes);
                }
                // Appended in character order, so rampageCharacterChoice 0, 1 and 2 select george,
                // lizzie and ralph.
                rampageMonsterAnimationFrames.Add(framesPerTimeCode);
            }

            // Runs last because it reads flamingRects[0] and [1], which are added above.
            provisionRampageBurningAnimation();
        }

        /// <summary>
        /// George climbs from below the screen to the top of the tower in 16 s, with the boxes
        /// that move with him, each its own drop below his top; the fall takes them all from
        /// wherever they are to below the screen in a second.
        /// </summary>
        private void provisionRampageClimbingAnimation()
        {
            // parts[i] moves with offset drops[i]. The sprite and the damage decal sit at George's
            // top, and the three collision boxes sit 40, 60 and 100 units lower.
            Rectangle[] parts = { RampageMonsterRectangle, GeorgeDamageDecal, GeorgeCollisionBox, GeorgeBodyCollisionBox, George2CollisionBox };
            double[] drops = { 0, 0, 40, 60, 100 };
            for (int i = 0; i < parts.Length; i++)
            {
                // Rounded up to whole units. With resolutionXMultiplier 1.5, the 40 drop becomes
                // 60 and the 100 drop becomes 150.
                double drop = Math.Ceiling(drops[i] * resolutionXMultiplier);
                // Canvas.Top runs from height + drop, below the window bottom, to ceil(40 *
                // multiplier) + drop. Example with height 1080 and multiplier 1: the box with drop
                // 60 climbs from 1140 to 100 over 16 s.
                DoubleAnimation climb = new DoubleAnimation(height + drop, Math.Ceiling(40 * resolutionXMultiplier) + drop, new Duration(TimeSpan.FromSeconds(16)));
                Storyboard.SetTarget(climb, parts[i]);
                Storyboard.SetTargetProperty(climb, new PropertyPath("(Canvas.Top)"));
                GeorgeClimbingStoryBoard.Children.Add(climb);

                // The fall ends at height + drop, the exact value the climb starts from, so each
                // part keeps the same offset from George at the bottom as during the climb.
                DoubleAnimation fall = new DoubleAnimation(height + drop, new Duration(TimeSpan.FromSeconds(1)));
                // AccelerationRatio 1 spends the whole second accelerating, so the parts start
                // slowly and are fastest as they leave the screen.
                fall.AccelerationRatio = 1;
                Storyboard.SetTarget(fall, parts[i]);
                Storyboard.SetTargetProperty(fall, new PropertyPath("(Canvas.Top)"));
                GeorgeFallingStoryBoard.Children.Add(fall);
            }
            GeorgeClimbingStoryBoard.Completed += new EventHandler(georgeClimbing_Completed);
            GeorgeFallingStoryBoard.Completed += new EventHandler(georgeFalling_Completed);
        }

        /// <summary>
        /// Clears climbingUp only while George is still in the climbing state. A climb that
        /// completes after he has been set burning or falling leaves the flag as it is.
        /// </summary>
        private void georgeClimbing_Completed(object sender, EventArgs e)
        {
            // On top he punches the top block through George3CollisionBox.
            if (georgeState == rampageState.climbing)
            {
                climbingUp = false;
            }
        }

        private void georgeFalling_Completed(object sender, EventArgs e)
        {
            // Runs when the fall that flaming_Completed begins has ended. The state becomes dead
            // before the crash sound and the screen shake, which ends the climbing, burning and
            // falling chain.
            georgeState = rampageState.dead;
            engine.Play2D(georgeCrashSource, false, false, false);
            shakeScreen();
        }

        /// <summary>
        /// The flame over George flickers between its two frames (flame.png at flamingRects) and
        /// licks upwards for 1.5 s; then he falls.
        /// </summary>
        private void provisionRampageBurningAnimation()
        {
            // The two flame frames are cut with the rectangles stored in flamingRects, which are
            // the same cells as monster frames 0 and 6.
            BitmapImage flameSheet = ImageLoading.loadImage("flame.png", this.integerMultiplier);
            ImageBrush[] flames = {
                ImageLoading.loadAnimationFrame(flameSheet, flamingRects[0], BrushMappingMode.Absolute, TileMode.None, AlignmentX.Left, AlignmentY.Top, this.integerMultiplier),
                ImageLoading.loadAnimationFrame(flameSheet, flamingRects[1], BrushMappingMode.Absolute, TileMode.None, AlignmentX.Left, AlignmentY.Top, this.integerMultiplier) };
            ObjectAnimationUsingKeyFrames flicker = new ObjectAnimationUsingKeyFrames();
            // Twelve key frames 125 ms apart alternate brush 0 and brush 1, from 0 to 1375 ms.
            // Within the storyboard's 1.5 s, the last frame holds for the final 125 ms.
            for (int i = 0; i < 12; i++)
            {
                flicker.KeyFrames.Add(new DiscreteObjectKeyFrame(flames[i % 2], KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(125 * i))));
            }
            Storyboard.SetTarget(flicker, RampageMonsterFlameRectangle);
            Storyboard.SetTargetProperty(flicker, new PropertyPath(Shape.FillProperty));

            // The lick animates this MatrixTransform by name through SetTargetName, so the
            // transform is registered in the window's name scope. Registering the same name again
            // throws, so this method can run only once per window.
            MatrixTransform flameTransform = new MatrixTransform();
            RampageMonsterFlameRectangle.RenderTransform = flameTransform;
            RegisterName("FlameMatrixTransform", flameTransform);
            MatrixAnimationUsingPath lick = new MatrixAnimationUsingPath();
            // A straight path from (0, 0) to (0, -20 * multiplier). Each 0.25 s repeat moves the
            // flame up by that amount and then jumps back, giving six licks in 1.5 s.
            lick.PathGeometry = PathGeometry.CreateFromGeometry(new LineGeometry(new Point(0, 0), new Point(0, -20 * resolutionXMultiplier)));
            lick.Duration = TimeSpan.FromSeconds(0.25);
            lick.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTargetName(lick, "FlameMatrixTransform");
            Storyboard.SetTargetProperty(lick, new PropertyPath(MatrixTransform.MatrixProperty));

            // Begun with this window (destroyGeorge), as pauseFrontend and resumeFrontend expect.
            flamingStoryboard = new Storyboard();
            // The storyboard's own 1.5 s duration cuts off the lick, which would otherwise repeat
            // forever, and it also decides when flaming_Completed fires.
            flamingStoryboard.Duration = TimeSpan.FromSeconds(1.5);
            flamingStoryboard.Children.Add(flicker);
            flamingStoryboard.Children.Add(lick);
            flamingStoryboard.Completed += new EventHandler(flaming_Completed);
        }

        /// <summary>
        /// Hides the flame and hands over to the fall. georgeState becomes falling before the fall
        /// begins, and georgeFalling_Completed later moves it on to dead.
        /// </summary>
        private void flaming_Completed(object sender, EventArgs e)
        {
            RampageMonsterFlameRectangle.Visibility = Visibility.Hidden;
            georgeState = rampageState.falling;
            GeorgeFallingStoryBoard.Begin();
        }

        /// <summary>
        /// The ship patrols back and forth left of the buildings, reaching George's side at the
        /// far end; it flies from the start.
        /// </summary>
        private void provisionRtypeFlyingAnimation()
        {
            // Canvas.Left runs from ceil(20 * m) to width - (totalBuildingsWidth + 320) * m in 6
            // s, then back again, so a round trip takes 12 s. Example with width 1920,
            // totalBuildingsWidth 1000 and m 1: the ship goes from 20 to 600 and back.
            DoubleAnimation fly = new DoubleAnimation(Math.Ceiling(20 * resolutionXMultiplier), width - (totalBuildingsWidth + 320) * resolutionXMultiplier, new Duration(TimeSpan.FromSeconds(6)));
            fly.AutoReverse = true;
            fly.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTarget(fly, Rtype);
            Storyboard.SetTargetProperty(fly, new PropertyPath("(Canvas.Left)"));
            RtypeFlyingStoryboard.Children.Add(fly);
            // Begun as soon as the animation is built. knifeAnimation_Completed begins it again
            // after the shutdown sequence only if rtypeDestroyed is false.
            RtypeFlyingStoryboard.Begin();
        }

        /// <summary>
        /// Two rows of ten 49 by 69 cells on one sheet, about 60 units apart (the step from 240 to
        /// 301 is 61). numberRects is the row at y 209 and altNumberRects the row at y 282. The
        /// values are used as written, with no multiplier applied.
        /// </summary>
        private void provisionNumbers()
        {
            numberRects.Add(new Rect(0.0, 209.0, 49.0, 69.0));
            numberRects.Add(new Rect(60.0, 209.0, 49.0, 69.0));
            numberRects.Add(new Rect(120.0, 209.0, 49.0, 69.0));
            numberRects.Add(new Rect(180.0, 209.0, 49.0, 69.0));
            numberRects.Add(new Rect(240.0, 209.0, 49.0, 69.0));
            numberRects.Add(new Rect(301.0, 209.0, 49.0, 69.0));
            numberRects.Add(new Rect(361.0, 209.0, 49.0, 69.0));
            numberRects.Add(new Rect(421.0, 209.0, 49.0, 69.0));
            numberRects.Add(new Rect(481.0, 209.0, 49.0, 69.0));
            numberRects.Add(new Rect(541.0, 209.0, 49.0, 69.0));

            altNumberRects.Add(new Rect(0.0, 282.0, 49.0, 69.0));
            altNumberRects.Add(new Rect(60.0, 282.0, 49.0, 69.0));
            altNumberRects.Add(new Rect(120.0, 282.0, 49.0, 69.0));
            altNumberRects.Add(new Rect(180.0, 282.0, 49.0, 69.0));
            altNumberRects.Add(new Rect(240.0, 282.0, 49.0, 69.0));
            altNumberRects.Add(new Rect(301.0, 282.0, 49.0, 69.0));
            altNumberRects.Add(new Rect(361.0, 282.0, 49.0, 69.0));
            altNumberRects.Add(new Rect(421.0, 282.0, 49.0, 69.0));
            altNumberRects.Add(new Rect(481.0, 282.0, 49.0, 69.0));
            altNumberRects.Add(new Rect(541.0, 282.0, 49.0, 69.0));
        }

        /// <summary>
        /// The ship starts flying before its frames exist. Its Fill is assigned later by
        /// setTimeDependentGraphics from rtypeAnimationFrames[timeCode][rtypeCurrentFrame].
        /// </summary>
        private void provisionRtype()
        {
            provisionRtypeFlyingAnimation();
            BitmapImage rtypeLaserSprite = ImageLoading.loadImage("rtypelaser.png", this.integerMultiplier);
            // The laser brush shows the whole rtypelaser.png image. Freezing makes it read-only,
            // so one instance can be shared by every shape that uses it.
            rtypeLaserBrush = new ImageBrush();
            rtypeLaserBrush.ImageSource = rtypeLaserSprite;
            rtypeLaserBrush.TileMode = TileMode.None;
            rtypeLaserBrush.AlignmentX = AlignmentX.Left;
            rtypeLaserBrush.AlignmentY = AlignmentY.Top;
            rtypeLaserBrush.Freeze();


            BitmapImage spriteSheetRtypeMorning = ImageLoading.loadImage("rtypeship.png", this.integerMultiplier);
            BitmapImage spriteSheetRtypeSunset = ImageLoading.loadImage("rtype_sunset.png", this.integerMultiplier);
            BitmapImage spriteSheetRtypeNight = ImageLoading.loadImage("rtype_night.png", this.integerMultiplier);

            // One frame list per time of day, in the order morning, sunset, night, matching
            // timeCode 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                rtypeAnimationFrames.Add(new List<ImageBrush>(11));
            }
            // Eleven flying frames in a single row, each 154 by 118 with a 4-unit gap, so frame k
            // starts at x = 158 * k and the last one at 1580.
            Rect[] rectsFlying = { new Rect(0.0, 0.0, 154.0, 118.0),
            new Rect(158.0 * 1, 0.0, 154.0, 118.0),
            new Rect(158.0 * 2, 0.0, 154.0, 118.0),
            new Rect(158.0 * 3, 0.0, 154.0, 118.0),
            new Rect(158.0 * 4, 0.0, 154.0, 118.0),
            new Rect(158.0 * 5, 0.0, 154.0, 118.0),
            new Rect(158.0 * 6, 0.0, 154.0, 118.0),
            new Rect(158.0 * 7, 0.0, 154.0, 118.0),
            new Rect(158.0 * 8, 0.0, 154.0, 118.0),
            new Rect(158.0 * 9, 0.0, 154.0, 118.0),
            new Rect(158.0 * 10, 0.0, 154.0, 118.0)
            };

            // Each rectangle is cut from all three sheets in the same pass, so frame k has the
            // same index in every time-of-day list.
            foreach (Rect rectFlying in rectsFlying)
            {
                rtypeAnimationFrames[0].Add(ImageLoading.loadAnimationFrame(spriteSheetRtypeMorning, rectFlying, BrushMappingMode.Absolute, TileMode.None,
                                                                          AlignmentX.Left, AlignmentY.Top, this.integerMultiplier));
                rtypeAnimationFrames[1].Add(ImageLoading.loadAnimationFrame(spriteSheetRtypeSunset, rectFlying, BrushMappingMode.Absolute, TileMode.None,
                                                                          AlignmentX.Left, AlignmentY.Top, this.integerMultiplier));
                rtypeAnimationFrames[2].Add(ImageLoading.loadAnimationFrame(spriteSheetRtypeNight, rectFlying, BrushMappingMode.Absolute, TileMode.None,
                                                                          AlignmentX.Left, AlignmentY.Top, this.integerMultiplier));
            }
        }

        /// <summary>
        /// When nextCharacter is true the choice steps 0, 1, 2 and wraps back to 0. In free-for-all
        /// mode only the index changes; the portrait and name are left as they were.
        /// </summary>
        private void chooseRampageCharacter(bool nextCharacter)
        {
            // Any exception from the indexing below is caught and dropped. In that case the index
            // may already have moved on while the portrait and name still show the previous
            // character.
            try
            {
                if (nextCharacter)
                {
                    if (this.rampageCharacterChoice == 2)
                    {
                        this.rampageCharacterChoice = 0;
                    }
                    else
                    {
                        this.rampageCharacterChoice = this.rampageCharacterChoice + 1;
                    }
                }

                if (!this.freeForAll)
                {
                    // versusBgBrush and lifeBarNameRects are both indexed by the character number
                    // 0 to 2 chosen above.
                    this.VersusPortraits.Fill = this.versusBgBrush[this.rampageCharacterChoice];
                    this.OneNameImage.Viewbox = this.lifeBarNameRects[rampageCharacterChoice];
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The same brush object for the current timeCode is assigned to every bush tile.
        /// </summary>
        private void setBushTileGraphics()
        {
            foreach (Rectangle bushTile in this.bushTiles)
            {
                bushTile.Fill = this.bushImageBrushes[this.timeCode];
            }
        }

        /// <summary>
        /// Indexed [edition][timeCode][frame], so all tiles show the same frame of the same set at
        /// the same time of day.
        /// </summary>
        private void setSpectatorTileGraphics()
        {
            foreach (Rectangle spectatorTile in this.spectatorTiles)
            {
                spectatorTile.Fill = this.spectatorAnimations[this.streetFighterEditionAnimation][this.timeCode][this.spectatorsCurrentFrame];
            }
        }


        /// <summary>
        /// Refills every time-of-day shape from its list at index timeCode. The animated sprites
        /// keep their current frame index, so a change of time does not restart their animation.
        /// </summary>
        private void setTimeDependentGraphics(Boolean transition)
        {
            this.Rtype.Fill = rtypeAnimationFrames[this.timeCode][this.rtypeCurrentFrame];
            this.FightersRectangle.Fill = fightersAnimationFrames[this.timeCode][this.fighterCurrentFrame];
            // The monster list is one level deeper, with character before time of day, matching
            // the order provisionRampageMonsters built it in.
            this.RampageMonsterRectangle.Fill = rampageMonsterAnimationFrames[this.rampageCharacterChoice][this.timeCode][this.rampageCurrentFrame];
            this.BgBuildingsRectangle.Fill = bgBuildings[this.timeCode];
            this.setBushTileGraphics();
            // Building, snapshot frame and roof images are indexed by timeCode first, then by
            // portraitModeIndex.
            this.BuildingRectangle.Fill = mainBuildingImages[this.timeCode][this.portraitModeIndex];
            this.setSpectatorTileGraphics();
            this.ScreenBackgroundRectangle.Fill = this.buildingSnapshotFrameImages[this.timeCode][this.portraitModeIndex];
            this.BuildingRoofRectangle.Fill = this.buildingRoofImages[this.timeCode][this.portraitModeIndex];
            // Block colours come last. One index walks buildingBlocks, buildingDebris and
            // buildingBlockDecals together, so the three lists have to be the same length.
            this.colorBuildingObjects();
        }

        /// <summary>
        /// Blocks and debris show the frame their tag names; a decal's tag is one ahead of the frame
        /// it shows (animateBuildingChunkDecal), and 2 or 6 and up show none.
        /// </summary>
        private void colorBuildingObjects()
        {
            for (int i = 0; i < buildingBlocks.Count; i++)
            {
                // GetValue returns object and the cast unboxes it to int, so a Tag that is null or
                // not a boxed int throws here.
                buildingBlocks[i].Fill = buildingBlockAnimationFrames[timeCode][(int)buildingBlocks[i].GetValue(TagProperty)];
                buildingDebris[i].Fill = buildingDebrisAnimationFrames[timeCode][(int)buildingDebris[i].GetValue(TagProperty)];
                int decal = (int)buildingBlockDecals[i].GetValue(TagProperty);
                // Worked example: decal tag 4 shows block frame 3, and tags 3, 4 and 5 show frames
                // 2, 3 and 4. Any other tag, including 0 and 1, sets the Fill to null.
                buildingBlockDecals[i].Fill = decal >= 3 && decal <= 5 ? buildingBlockAnimationFrames[timeCode][decal - 1] : null;
            }
        }

        /// <summary>
        /// Maps the local clock hour to a time code: 17:00 to 18:59 gives 1, 19:00 to 05:59 gives
        /// 2, and 06:00 to 16:59 gives 0. For example, 18:30 gives 1, 05:59 gives 2 and 06:00 gives
        /// 0. The -1 start value is always replaced.
        /// </summary>
        private int calculateCurrentTime()
        {
            int newTimeCode = -1;
            int dtHour = DateTime.Now.Hour;
            if (dtHour >= 17 && dtHour < 19)
            {
                newTimeCode = 1;
            }
            else if ((dtHour >= 19 && dtHour < 24) || (dtHour >= 0 && dtHour < 6))
            {
                newTimeCode = 2;
            }
            else
            {
                newTimeCode = 0;
            }

            return newTimeCode;
        }

        /// <summary>
        /// Stores the new code only when it differs from timeCode and returns whether it did, so
        /// callers redraw only when the period changes.
        /// </summary>
        private Boolean calculateTimeCode()
        {
            int newTimeCode = this.calculateCurrentTime();
            if (newTimeCode != this.timeCode)
            {
                this.timeCode = newTimeCode;
                return true;
            }
            return false; //no change in time
        }

        /// <summary>
        /// On a change, the scene is redrawn with transition false, which snaps the sky to the new
        /// colours at once. The game list is redrawn only when updateGameList is set.
        /// </summary>
        private void calculateTime(Boolean updateGameList)
        {
            if (this.calculateTimeCode())
            {
                this.RenderTimeBasedOnCalculation(false);
                if (updateGameList) {
                    this.renderGameList(false);
                }
            }
        }

        /// <summary>
        /// Begin followed by SkipToFill jumps each storyboard to its end, so every sky band and
        /// stippled layer takes its morning colour without the 10 s fade. The colour animations
        /// keep their end value after finishing, so the colours stay.
        /// </summary>
        private void instantMorning()
        {
            this.Stippled1MorningStoryBoard.Begin();
            this.Stippled1MorningStoryBoard.SkipToFill();
            this.Stippled2MorningStoryBoard.Begin();
            this.Stippled2MorningStoryBoard.SkipToFill();
            this.Stippled3MorningStoryBoard.Begin();
            this.Stippled3MorningStoryBoard.SkipToFill();
            this.Stippled4MorningStoryBoard.Begin();
            this.Stippled4MorningStoryBoard.SkipToFill();
            this.SkyGradientMorningStoryBoard1.Begin();
            this.SkyGradientMorningStoryBoard1.SkipToFill();
            this.SkyGradientMorningStoryBoard2.Begin();
            this.SkyGradientMorningStoryBoard2.SkipToFill();
            this.SkyGradientMorningStoryBoard3.Begin();
            this.SkyGradientMorningStoryBoard3.SkipToFill();
            this.SkyGradientMorningStoryBoard4.Begin();
            this.SkyGradientMorningStoryBoard4.SkipToFill();
            this.SkyGradientMorningStoryBoard5.Begin();
            this.SkyGradientMorningStoryBoard5.SkipToFill();
        }

        /// <summary>
        /// The same immediate jump as instantMorning, to the sunset colours.
        /// </summary>
        private void instantSunset()
        {
            this.Stippled1SunsetStoryBoard.Begin();
            this.Stippled1SunsetStoryBoard.SkipToFill();
            this.Stippled2SunsetStoryBoard.Begin();
            this.Stippled2SunsetStoryBoard.SkipToFill();
            this.Stippled3SunsetStoryBoard.Begin();
            this.Stippled3SunsetStoryBoard.SkipToFill();
            this.Stippled4SunsetStoryBoard.Begin();
            this.Stippled4SunsetStoryBoard.SkipToFill();
            this.SkyGradientSunsetStoryBoard1.Begin();
            this.SkyGradientSunsetStoryBoard1.SkipToFill();
            this.SkyGradientSunsetStoryBoard2.Begin();
            this.SkyGradientSunsetStoryBoard2.SkipToFill();
            this.SkyGradientSunsetStoryBoard3.Begin();
            this.SkyGradientSunsetStoryBoard3.SkipToFill();
            this.SkyGradientSunsetStoryBoard4.Begin();
            this.SkyGradientSunsetStoryBoard4.SkipToFill();
            this.SkyGradientSunsetStoryBoard5.Begin();
            this.SkyGradientSunsetStoryBoard5.SkipToFill();
        }

        /// <summary>
        /// The same immediate jump as instantMorning, to the night colours.
        /// </summary>
        private void instantNight()
        {
            this.Stippled1NightStoryBoard.Begin();
            this.Stippled1NightStoryBoard.SkipToFill();
            this.Stippled2NightStoryBoard.Begin();
            this.Stippled2NightStoryBoard.SkipToFill();
            this.Stippled3NightStoryBoard.Begin();
            this.Stippled3NightStoryBoard.SkipToFill();
            this.Stippled4NightStoryBoard.Begin();
            this.Stippled4NightStoryBoard.SkipToFill();
            this.SkyGradientNightStoryBoard1.Begin();
            this.SkyGradientNightStoryBoard1.SkipToFill();
            this.SkyGradientNightStoryBoard2.Begin();
            this.SkyGradientNightStoryBoard2.SkipToFill();
            this.SkyGradientNightStoryBoard3.Begin();
            this.SkyGradientNightStoryBoard3.SkipToFill();
            this.SkyGradientNightStoryBoard4.Begin();
            this.SkyGradientNightStoryBoard4.SkipToFill();
            this.SkyGradientNightStoryBoard5.Begin();
            this.SkyGradientNightStoryBoard5.SkipToFill();
        }

        /// <summary>
        /// Applies timeCode to the whole scene: blood viewboxes, sky colours, which cloud is shown
        /// and drifting, the time-dependent fills, and last the game list text. Sky colours are
        /// snapped only when transition is false and are left alone when it is true.
        /// </summary>
        private void RenderTimeBasedOnCalculation(Boolean transition)
        {
            // bloodRects holds one viewbox per time code, and all four blood images use the same
            // one.
            this.Blood1Image.Viewbox = bloodRects[this.timeCode];
            this.Blood2Image.Viewbox = bloodRects[this.timeCode];
            this.Blood3Image.Viewbox = bloodRects[this.timeCode];
            this.Blood4Image.Viewbox = bloodRects[this.timeCode];

            // Morning shows clouds 1 and 2, sunset cloud 3, and night cloud 4. A code outside 0 to
            // 2 changes none of these and skips setTimeDependentGraphics.
            switch (this.timeCode)
            {
                case 0:
                    if (!transition)
                    {
                        instantMorning();
                    }
                    this.Cloud3Rectangle.Visibility = Visibility.Collapsed;
                    this.Cloud4Rectangle.Visibility = Visibility.Collapsed;
                    this.Cloud1Rectangle.Visibility = Visibility.Visible;
                    this.Cloud2Rectangle.Visibility = Visibility.Visible;
                    // A cloud's storyboard is stopped only when DependencyPropertyHelper reports
                    // that its Canvas.Left is animated. Stopping removes the animated value from
                    // the now collapsed cloud.
                    if (DependencyPropertyHelper.GetValueSource(this.Cloud3Rectangle, Canvas.LeftProperty).IsAnimated)
                    {
                        this.Cloud3StoryBoard.Stop();
                    }
                    if (DependencyPropertyHelper.GetValueSource(this.Cloud4Rectangle, Canvas.LeftProperty).IsAnimated)
                    {
                        this.Cloud4StoryBoard.Stop();
                    }
                    // Begin restarts each drift from its From value at the right edge, even if the
                    // cloud was already drifting.
                    this.Cloud1StoryBoard.Begin();
                    this.Cloud2StoryBoard.Begin();
                    this.setTimeDependentGraphics(transition);
                    break;

                case 1:
                    if (!transition)
                    {
                        instantSunset();
                    }
                    // Stops clouds 1, 2 and 4 if they are drifting, collapses them, and then shows
                    // and starts cloud 3.
                    if (DependencyPropertyHelper.GetValueSource(this.Cloud1Rectangle, Canvas.LeftProperty).IsAnimated)
                    {
                        this.Cloud1StoryBoard.Stop();
                    }
                    if (DependencyPropertyHelper.GetValueSource(this.Cloud2Rectangle, Canvas.LeftProperty).IsAnimated)
                    {
                        this.Cloud2StoryBoard.Stop();
                    }
                    if (DependencyPropertyHelper.GetValueSource(this.Cloud4Rectangle, Canvas.LeftProperty).IsAnimated)
                    {
                        this.Cloud4StoryBoard.Stop();
                    }
                    this.Cloud1Rectangle.Visibility = Visibility.Collapsed;
                    this.Cloud2Rectangle.Visibility = Visibility.Collapsed;
                    this.Cloud4Rectangle.Visibility = Visibility.Collapsed;
                    this.Cloud3Rectangle.Visibility = Visibility.Visible;
                    this.Cloud3StoryBoard.Begin();
                    this.setTimeDependentGraphics(transition);
                    break;

                case 2:
                    if (!transition)
                    {
                        instantNight();
                    }
                    // Stops clouds 1, 2 and 3 if they are drifting, collapses them, and then shows
                    // and starts cloud 4.
                    if (DependencyPropertyHelper.GetValueSource(this.Cloud1Rectangle, Canvas.LeftProperty).IsAnimated)
                    {
                        this.Cloud1StoryBoard.Stop();
                    }
                    if (DependencyPropertyHelper.GetValueSource(this.Cloud2Rectangle, Canvas.LeftProperty).IsAnimated)
                    {
                        this.Cloud2StoryBoard.Stop();
                    }
                    if (DependencyPropertyHelper.GetValueSource(this.Cloud3Rectangle, Canvas.LeftProperty).IsAnimated)
                    {
                        this.Cloud3StoryBoard.Stop();
                    }
                    this.Cloud1Rectangle.Visibility = Visibility.Collapsed;
                    this.Cloud2Rectangle.Visibility = Visibility.Collapsed;
                    this.Cloud3Rectangle.Visibility = Visibility.Collapsed;
                    this.Cloud4Rectangle.Visibility = Visibility.Visible;
                    this.Cloud4StoryBoard.Begin();
                    this.setTimeDependentGraphics(transition);
                    break;
            }

            // Runs for every code after the fills, so the game list text is restyled on each
            // redraw.
            this.styleGameListTextBlocks();
        }

        /// <summary>
        /// Builds a checkerboard tile: a 10 by 10 viewport, scaled by resolutionXMultiplier,
        /// holding a 5 by 5 square at the top left and another at the bottom right. The tile
        /// repeats across skyLayer, and the empty squares show the band behind it. With multiplier
        /// 2, the tile is 20 by 20 and the squares are 10 by 10.
        /// </summary>
        private SolidColorBrush CreateStippledSkyLayer(Rectangle skyLayer, int colorIndex)
        {
            DrawingBrush brush5grid = new DrawingBrush();
            brush5grid.Stretch = Stretch.None;
            brush5grid.TileMode = TileMode.Tile;
            brush5grid.Viewport = new Rect(0.0, 0.0, 10.0 * this.resolutionXMultiplier, 10.0 * this.resolutionXMultiplier);
            brush5grid.ViewportUnits = BrushMappingMode.Absolute;

            GeometryDrawing geometryDrawing = new GeometryDrawing();
            GeometryGroup geometryGroup = new GeometryGroup();  
            RectangleGeometry s1 = new RectangleGeometry(new Rect(0.0, 0.0, 5.0 * this.resolutionXMultiplier, 5.0 * this.resolutionXMultiplier));
            s1.Freeze();
            geometryGroup.Children.Add(s1);
            RectangleGeometry s2 = new RectangleGeometry(new Rect(5.0 * this.resolutionXMultiplier, 5.0 * this.resolutionXMultiplier, 5.0 * this.resolutionXMultiplier, 5.0 * this.resolutionXMultiplier));
            s2.Freeze();
            geometryGroup.Children.Add(s2);
            geometryGroup.Freeze();

            geometryDrawing.Geometry = geometryGroup;
            SolidColorBrush layerColor = new SolidColorBrush();
            // colorIndex 0 to 3 picks the layer's colour for the timeCode already set by
            // provisionSky. The brush stays unfrozen so the colour storyboards can animate it,
            // while the geometry above never changes and is frozen.
            layerColor.Color = stippledLayerColors[this.timeCode][colorIndex];
            geometryDrawing.Brush = layerColor;

            brush5grid.Drawing = geometryDrawing;
            skyLayer.Fill = brush5grid;
            return layerColor;
        }

        private SolidColorBrush CreateBackgroundLayer(Rectangle skyBackgroundLayer)
        {
            return new SolidColorBrush();
        }

        /// <summary>
        /// Reads the clock once to choose the starting colours. It then builds the colour table,
        /// the four stippled layers and all three sets of colour storyboards that later fade or
        /// snap the sky between periods.
        /// </summary>
        private void provisionSky()
        {
            // timeCode is set here directly, so calculateTimeCode reports no change until the
            // clock reaches another period.
            this.timeCode = this.calculateCurrentTime();

            // Each period lists sky colours 2 to 5 and leaves out colour 1. Stippled layer index
            // k, from 0 to 3, therefore takes sky colour k + 2.
            List<Color> morning = new List<Color>(4);
            morning.Add(this.morningSkyColor2);
            morning.Add(this.morningSkyColor3);
            morning.Add(this.morningSkyColor4);
            morning.Add(this.morningSkyColor5);
            this.stippledLayerColors.Add(morning);

            List<Color> sunset = new List<Color>(4);
            sunset.Add(this.sunsetSkyColor2);
            sunset.Add(this.sunsetSkyColor3);
            sunset.Add(this.sunsetSkyColor4);
            sunset.Add(this.sunsetSkyColor5);
            this.stippledLayerColors.Add(sunset);

            List<Color> night = new List<Color>(4);
            night.Add(this.nightSkyColor2);
            night.Add(this.nightSkyColor3);
            night.Add(this.nightSkyColor4);
            night.Add(this.nightSkyColor5);
            this.stippledLayerColors.Add(night);

            // The four returned brushes sit inside the layers' DrawingBrushes, and they are the
            // ones the stippled storyboards animate.
            SolidColorBrush skyGradient1Color = this.CreateStippledSkyLayer(this.SkyGradient1, 0);
            SolidColorBrush skyGradient2Color = this.CreateStippledSkyLayer(this.SkyGradient2, 1);
            SolidColorBrush skyGradient3Color = this.CreateStippledSkyLayer(this.SkyGradient3, 2);
            SolidColorBrush skyGradient4Color = this.CreateStippledSkyLayer(this.SkyGradient4, 3);

            // The five band brushes start at the current period's colours, matching the stippled
            // layers just created.
            switch (this.timeCode)
            {
                case 0:
                    this.SkyBackground1Brush.Color = this.morningSkyColor1;
                    this.SkyBackground2Brush.Color = this.morningSkyColor2;
                    this.SkyBackground3Brush.Color = this.morningSkyColor3;
                    this.SkyBackground4Brush.Color = this.morningSkyColor4;
                    this.SkyBackground5Brush.Color = this.morningSkyColor5;
                    break;
                case 1:
                    this.SkyBackground1Brush.Color = this.sunsetSkyColor1;
                    this.SkyBackground2Brush.Color = this.sunsetSkyColor2;
                    this.SkyBackground3Brush.Color = this.sunsetSkyColor3;
                    this.SkyBackground4Brush.Color = this.sunsetSkyColor4;
                    this.SkyBackground5Brush.Color = this.sunsetSkyColor5;
                    break;
                case 2:
                    this.SkyBackground1Brush.Color = this.nightSkyColor1;
                    this.SkyBackground2Brush.Color = this.nightSkyColor2;
                    this.SkyBackground3Brush.Color = this.nightSkyColor3;
                    this.SkyBackground4Brush.Color = this.nightSkyColor4;
                    this.SkyBackground5Brush.Color = this.nightSkyColor5;
                    break;
            }

            // All three storyboard sets are built up front. The instant methods and
            // RenderTimeBasedOnCalculation choose which set begins.
            this.ProvisionMorningAnimation(skyGradient1Color, skyGradient2Color, skyGradient3Color, skyGradient4Color);
            this.ProvisionSunsetAnimation(skyGradient1Color, skyGradient2Color, skyGradient3Color, skyGradient4Color);
            this.ProvisionNightAnimation(skyGradient1Color, skyGradient2Color, skyGradient3Color, skyGradient4Color);
        }

        /// <summary>
        /// Adds to storyboard one animation taking brush's Color to color. The brushes are not in
        /// the element tree and not frozen, so they are targeted directly and the storyboards are
        /// begun with Begin().
        /// </summary>
        private void provisionSkyColorAnimation(Storyboard storyboard, SolidColorBrush brush, Color color)
        {
            ColorAnimation colorAnimation = new ColorAnimation();
            // Only To is set, so a fade starts from whatever colour the brush shows at Begin. Any
            // period can therefore follow any other, even in the middle of a fade, and still reach
            // its colour in 10 s.
            colorAnimation.To = color;
            colorAnimation.Duration = new Duration(TimeSpan.FromSeconds(10));
            Storyboard.SetTarget(colorAnimation, brush);
            Storyboard.SetTargetProperty(colorAnimation, new PropertyPath(SolidColorBrush.ColorProperty));
            storyboard.Children.Add(colorAnimation);
        }

        /// <summary>
        /// Sky bands 1 to 5 take the morning colours 1 to 5, and stippled layer k takes
        /// stippledLayerColors[0][k].
        /// </summary>
        private void ProvisionMorningAnimation(SolidColorBrush stippled1, SolidColorBrush stippled2, SolidColorBrush stippled3, SolidColorBrush stippled4)
        {
            this.provisionSkyColorAnimation(this.SkyGradientMorningStoryBoard1, this.SkyBackground1Brush, this.morningSkyColor1);
            this.provisionSkyColorAnimation(this.SkyGradientMorningStoryBoard2, this.SkyBackground2Brush, this.morningSkyColor2);
            this.provisionSkyColorAnimation(this.SkyGradientMorningStoryBoard3, this.SkyBackground3Brush, this.morningSkyColor3);
            this.provisionSkyColorAnimation(this.SkyGradientMorningStoryBoard4, this.SkyBackground4Brush, this.morningSkyColor4);
            this.provisionSkyColorAnimation(this.SkyGradientMorningStoryBoard5, this.SkyBackground5Brush, this.morningSkyColor5);

            this.provisionSkyColorAnimation(this.Stippled1MorningStoryBoard, stippled1, this.stippledLayerColors[0][0]);
            this.provisionSkyColorAnimation(this.Stippled2MorningStoryBoard, stippled2, this.stippledLayerColors[0][1]);
            this.provisionSkyColorAnimation(this.Stippled3MorningStoryBoard, stippled3, this.stippledLayerColors[0][2]);
            this.provisionSkyColorAnimation(this.Stippled4MorningStoryBoard, stippled4, this.stippledLayerColors[0][3]);
        }

        /// <summary>
        /// Pairs the bands and layers exactly as ProvisionMorningAnimation does, with the sunset
        /// colours and stippledLayerColors[1].
        /// </summary>
        private void ProvisionSunsetAnimation(SolidColorBrush stippled1, SolidColorBrush stippled2, SolidColorBrush stippled3, SolidColorBrush stippled4)
        {
            this.provisionSkyColorAnimation(this.SkyGradientSunsetStoryBoard1, this.SkyBackground1Brush, this.sunsetSkyColor1);
            this.provisionSkyColorAnimation(this.SkyGradientSunsetStoryBoard2, this.SkyBackground2Brush, this.sunsetSkyColor2);
            this.provisionSkyColorAnimation(this.SkyGradientSunsetStoryBoard3, this.SkyBackground3Brush, this.sunsetSkyColor3);
            this.provisionSkyColorAnimation(this.SkyGradientSunsetStoryBoard4, this.SkyBackground4Brush, this.sunsetSkyColor4);
            this.provisionSkyColorAnimation(this.SkyGradientSunsetStoryBoard5, this.SkyBackground5Brush, this.sunsetSkyColor5);

            this.provisionSkyColorAnimation(this.Stippled1SunsetStoryBoard, stippled1, this.stippledLayerColors[1][0]);
            this.provisionSkyColorAnimation(this.Stippled2SunsetStoryBoard, stippled2, this.stippledLayerColors[1][1]);
            this.provisionSkyColorAnimation(this.Stippled3SunsetStoryBoard, stippled3, this.stippledLayerColors[1][2]);
            this.provisionSkyColorAnimation(this.Stippled4SunsetStoryBoard, stippled4, this.stippledLayerColors[1][3]);
        }

        /// <summary>
        /// Pairs the bands and layers exactly as ProvisionMorningAnimation does, with the night
        /// colours and stippledLayerColors[2].
        /// </summary>
        private void ProvisionNightAnimation(SolidColorBrush stippled1, SolidColorBrush stippled2, SolidColorBrush stippled3, SolidColorBrush stippled4)
        {
            this.provisionSkyColorAnimation(this.SkyGradientNightStoryBoard1, this.SkyBackground1Brush, this.nightSkyColor1);
            this.provisionSkyColorAnimation(this.SkyGradientNightStoryBoard2, this.SkyBackground2Brush, this.nightSkyColor2);
            this.provisionSkyColorAnimation(this.SkyGradientNightStoryBoard3, this.SkyBackground3Brush, this.nightSkyColor3);
            this.provisionSkyColorAnimation(this.SkyGradientNightStoryBoard4, this.SkyBackground4Brush, this.nightSkyColor4);
            this.provisionSkyColorAnimation(this.SkyGradientNightStoryBoard5, this.SkyBackground5Brush, this.nightSkyColor5);

            this.provisionSkyColorAnimation(this.Stippled1NightStoryBoard, stippled1, this.stippledLayerColors[2][0]);
            this.provisionSkyColorAnimation(this.Stippled2NightStoryBoard, stippled2, this.stippledLayerColors[2][1]);
            this.provisionSkyColorAnimation(this.Stippled3NightStoryBoard, stippled3, this.stippledLayerColors[2][2]);
            this.provisionSkyColorAnimation(this.Stippled4NightStoryBoard, stippled4, this.stippledLayerColors[2][3]);
        }

        /// <summary>
        /// Each cloud drifts right to left from just past the right edge until it has left the
        /// window, then starts again. Cloud widths come from setSkyDimensions, so this runs after
        /// it and before RenderTimeBasedOnCalculation begins the storyboards.
        /// </summary>
        private void provisionClouds()
        {
            // The last argument is the crossing time in seconds: 80 for the small cloud 2, 120 for
            // cloud 1, and 150 for clouds 3 and 4.
            this.provisionCloudAnimation(this.Cloud1StoryBoard, this.Cloud1Rectangle, 120);
            this.provisionCloudAnimation(this.Cloud2StoryBoard, this.Cloud2Rectangle, 80);
            this.provisionCloudAnimation(this.Cloud3StoryBoard, this.Cloud3Rectangle, 150);
            this.provisionCloudAnimation(this.Cloud4StoryBoard, this.Cloud4Rectangle, 150);
        }

        /// <summary>
        /// From and To are read when the animation is built, so the path stays fixed if width or
        /// the cloud's Width change later. Example with width 1920 and cloud 1 at 786 wide:
        /// Canvas.Left goes from 1920 to -786, which is 2706 units in 120 s, or about 22.6 units a
        /// second.
        /// </summary>
        private void provisionCloudAnimation(Storyboard storyboard, Rectangle cloud, double seconds)
        {
            DoubleAnimation drift = new DoubleAnimation();
            drift.From = this.width;
            drift.To = -cloud.Width;
            drift.Duration = new Duration(TimeSpan.FromSeconds(seconds));
            drift.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTarget(drift, cloud);
            Storyboard.SetTargetProperty(drift, new PropertyPath("(Canvas.Left)"));
            storyboard.Children.Add(drift);
        }

        /// <summary>
        /// Lays the menu out as a column of equal rows centred in the window. totalMenuItems is the
        /// highest row index, one less than the number of rows. RETURN is always row 0, and EXIT
        /// takes row 1 only when displayExitItemInMenu is set, which moves SHUTDOWN and RESTART
        /// down by one.
        /// </summary>
        private void setMainMenuDimensions()
        {
            String[] menuItems = null;
            //Exit is only displayed when displayExitItemInMenu is set
            this.MainMenuContainer.Width = this.width;
            this.MainMenuContainer.Height = this.height;
            if (!this.displayExitItemInMenu)
            {
                menuItems = new String[3] { "RETURN", "SHUTDOWN", "RESTART" };
                this.totalMenuItems = 2;
            }
            else
            {
                menuItems = new String[4] { "RETURN", "EXIT", "SHUTDOWN", "RESTART" };
                this.totalMenuItems = 3;
            }
            int menuItemsLength = this.totalMenuItems + 1; //we'll use this a lot
            double menuWidth = 330.0 * resolutionXMultiplier;
            double menuHeight = 84.0 * resolutionXMultiplier;
            double menuFontSize = 48.0 * resolutionXMultiplier;

            // Example with multiplier 1 and EXIT shown: four rows of 84 make 336. In a 1920 by
            // 1080 window the menu top is (1080 - 336) / 2 = 372 and its left is (1920 - 330) / 2
            // = 795.
            double menuTotalHeight = menuHeight * menuItemsLength;
            double verticalPadding = 16.0 * resolutionXMultiplier;
            double sidePadding = 10.0 * resolutionXMultiplier;
            Thickness menuTextPadding = new Thickness(sidePadding, verticalPadding, sidePadding, verticalPadding);

            this.MainMenu.Width = menuWidth;
            this.MainMenu.Height = menuTotalHeight;
            double menuTop = (this.height - menuTotalHeight) / 2.0;
            double menuLeft = (this.width - menuWidth) / 2.0;
            Canvas.SetTop(this.MainMenu, menuTop);
            Canvas.SetLeft(this.MainMenu, menuLeft);

            // The loop runs up to totalMenuItems inclusive, covering every entry of menuItems.
            // Each row is placed at i * menuHeight inside MainMenu.
            for (int i = 0; i <= this.totalMenuItems; i++)
            {
                TextBlock menuTextBlock = new TextBlock();
                menuTextBlock.Width = menuWidth;
                menuTextBlock.Height = menuHeight;
                menuTextBlock.Padding = menuTextPadding;
                menuTextBlock.FontSize = menuFontSize;
                menuTextBlock.Text = menuItems[i];
                menuTextBlock.FontFamily = new FontFamily("Helvetica");
                menuTextBlock.TextAlignment = TextAlignment.Center;
                menuTextBlock.Foreground = this.whiteBrush;
                menuTextBlock.FontWeight = FontWeights.Bold;
                // The text is excluded from hit testing, so mouse input reaches the element
                // beneath it.
                menuTextBlock.IsHitTestVisible = false;
                Canvas.SetTop(menuTextBlock, i * menuHeight);
                this.MainMenu.Children.Add(menuTextBlock);
            }
        }

        /// <summary>
        /// Sizes and stacks the sky bands, stippled layers and clouds within the height left above
        /// the bushes. bushHeight is set before setGameListDimensions is called.
        /// </summary>
        private void setSkyDimensions()
        {
            this.bushHeight = 188.0 * 2.0 * resolutionXMultiplier;
            // Stippled layers are twice as wide as the window.
            double skyGradientWidth = this.width * 2.0;
            double sg1Height = 35.0 * resolutionXMultiplier;
            double sg2Height = 30.0 * resolutionXMultiplier;
            double sg3Height = 25.0 * resolutionXMultiplier;
            double sg4Height = 20.0 * resolutionXMultiplier;

            this.setGameListDimensions();


            // The band unit is two sevenths of the space above the bushes and the last stippled
            // strip, rounded down. Bands 1 to 3 take one unit each and band 4 half a unit. Example
            // with height 1080 and multiplier 1: bushes 376 and strip 20 give floor(684 * 2 / 7) =
            // 195. Bands then start at 0, 195, 390 and 585, and band 5 at 682.5 - 20 = 662.5.
            double skyLayerHeights = Math.Floor( (this.height - (bushHeight + sg4Height)) * 2.0 / 7.0);
            double skyLayerHalfHeights = skyLayerHeights / 2.0;
            double skyLayerTwoHeights = skyLayerHeights * 2.0;
            double skyLayerThreeHeights = skyLayerHeights * 3.0;
            double skyLayerHalfThreeHeight = skyLayerThreeHeights + skyLayerHalfHeights;


            this.SkyBackground1.Width = this.width;
            this.SkyBackground1.Height = skyLayerHeights;
            this.SkyBackground2.Width = this.width;
            this.SkyBackground2.Height = skyLayerHeights;
            this.SkyBackground3.Width = this.width;
            this.SkyBackground3.Height = skyLayerHeights;
            this.SkyBackground4.Width = this.width;
            this.SkyBackground4.Height = skyLayerHalfHeights;
            this.SkyBackground5.Width = this.width;
            this.SkyBackground5.Height = skyLayerHeights;
            Canvas.SetTop(this.SkyBackground1, 0.0);
            Canvas.SetTop(this.SkyBackground2, skyLayerHeights);
            Canvas.SetTop(this.SkyBackground3, skyLayerTwoHeights);
            Canvas.SetTop(this.SkyBackground4, skyLayerThreeHeights);
            Canvas.SetTop(this.SkyBackground5, skyLayerHalfThreeHeight - sg4Height);

            this.SkyGradient1.Width = skyGradientWidth;
            this.SkyGradient1.Height = sg1Height;
            this.SkyGradient2.Width = skyGradientWidth;
            this.SkyGradient2.Height = sg2Height;
            this.SkyGradient3.Width = skyGradientWidth;
            this.SkyGradient3.Height = sg3Height;
            this.SkyGradient4.Width = skyGradientWidth;
            this.SkyGradient4.Height = sg4Height;

            // Each stippled layer's bottom edge rests on its band's lower boundary, rounded up to
            // a whole unit. From the example above: layer 1 at 160, layer 2 at 360, layer 3 at
            // 560, and layer 4 at ceil(662.5) = 663.
            Canvas.SetTop(this.SkyGradient1, Math.Ceiling(skyLayerHeights - sg1Height));
            Canvas.SetTop(this.SkyGradient2, Math.Ceiling(skyLayerTwoHeights - sg2Height));
            Canvas.SetTop(this.SkyGradient3, Math.Ceiling(skyLayerThreeHeights - sg3Height));
            Canvas.SetTop(this.SkyGradient4, Math.Ceiling(skyLayerHalfThreeHeight - sg4Height));

            this.Cloud1Rectangle.Width = 786.0 * resolutionXMultiplier;
            this.Cloud1Rectangle.Height = 254.0 * resolutionXMultiplier;
            this.Cloud2Rectangle.Width = 161.0 * resolutionXMultiplier;
            this.Cloud2Rectangle.Height = 91.0 * resolutionXMultiplier;

            // The clouds are centred through Margin, not Canvas.Top. Cloud 1 is centred in bands 1
            // and 2 above layer 2, and cloud 2 in band 1 above layer 1. From the example: cloud 1,
            // 254 high, gets (390 - 30) / 2 - 127 = 53, and cloud 2, 91 high, gets (195 - 35) / 2
            // - 45.5 = 34.5.
            double cloud1MarginTop = (skyLayerTwoHeights - (this.SkyGradient2.Height)) / 2.0 - (this.Cloud1Rectangle.Height / 2.0);
            double cloud2MarginTop = (skyLayerHeights - (this.SkyGradient1.Height)) / 2.0 - (this.Cloud2Rectangle.Height / 2.0);

            this.Cloud1Rectangle.Margin = new Thickness(0.0, cloud1MarginTop, 0.0, 0.0);
            this.Cloud2Rectangle.Margin = new Thickness(0.0, cloud2MarginTop, 0.0, 0.0);

            double cloud3And4Width = 2021.0 * resolutionXMultiplier;
            double cloud3And4Height = 402.0 * resolutionXMultiplier;


            // Clouds 3 and 4 are centred like cloud 1, unless they are at least as tall as that
            // space; then they are centred in bands 1 to 3 above layer 3. From the example: 402 is
            // at least 360, so the margin is (585 - 25) / 2 - 201 = 79.
            double availableSpaceForCloud3And4Top = skyLayerTwoHeights - this.SkyGradient2.Height;

            double cloud3And4MarginTop = availableSpaceForCloud3And4Top / 2.0 - cloud3And4Height / 2.0;
            if (cloud3And4Height >= availableSpaceForCloud3And4Top)
            {
                cloud3And4MarginTop = (skyLayerThreeHeights - (this.SkyGradient3.Height)) / 2.0 - cloud3And4Height / 2.0;
            }

            this.Cloud3Rectangle.Width = cloud3And4Width;
            this.Cloud3Rectangle.Height = cloud3And4Height;
            this.Cloud3Rectangle.Margin = new Thickness(0.0, cloud3And4MarginTop, 0.0, 0.0);
            this.Cloud4Rectangle.Width = cloud3And4Width;
            this.Cloud4Rectangle.Height = cloud3And4Height;
            this.Cloud4Rectangle.Margin = new Thickness(0.0, cloud3And4MarginTop, 0.0, 0.0);
        }


        /// <summary>
        /// Moves the flame on by one fuse point once more than 34 ms have passed since the last
        /// step, so the burn speed follows time, not the call rate. At a call every 16.7 ms, it
        /// steps on every third call. The fuse sound starts on the first call, and the kept
        /// instance stops later calls from starting it again.
        /// </summary>
        private void animateFuse()
        {
            if (this.fuseSoundInstance == null)
            {
                this.fuseSoundInstance = engine.Play2D(fuseSoundSource, true, false, false);
            }

            if (this.fuseTimer.ElapsedMilliseconds > 34)
            {
                // The collision check runs before the move and tests the index about to be shown,
                // so the explosion comes on the same step that places the flame on the last point.
                this.calculateFuseCollision();
                double fuseFrameLeft = this.fusePoints[this.fuseFrameToDisplay].X;
                double fuseFrameTop = this.fusePoints[this.fuseFrameToDisplay].Y;
                // The collision box follows the flame at the fixed fuseCollisionOffset.
                Canvas.SetLeft(this.IgniteCollisionBox, fuseFrameLeft + this.fuseCollisionOffset.X);
                Canvas.SetTop(this.IgniteCollisionBox, fuseFrameTop + this.fuseCollisionOffset.Y);

                Canvas.SetLeft(this.IgniteRectangle, fuseFrameLeft);
                Canvas.SetTop(this.IgniteRectangle, fuseFrameTop);
                // The stopwatch restarts from zero at each step, so the next step waits a full 34
                // ms from now.
                this.fuseTimer.Stop();
                this.fuseTimer.Reset();
                this.fuseTimer.Start();
                // Steps on while a next point exists. Example with 40 points: indices 0 to 39 are
                // shown, and the call that shows 39 also takes the else branch, which ends the
                // danger and begins the static after the explosion.
                if ((this.fuseFrameToDisplay + 1) <= (this.fusePoints.Count) - 1)
                {
                    this.fuseFrameToDisplay = this.fuseFrameToDisplay + 1;
                }
                else
                {
                    // Haggar goes back to frame 0 here, because his frame cycle in
                    // manageShutdownSequence stops once haggarInDanger is false.
                    this.HaggarRectangle.Fill = this.haggarAnimationFrames[0];
                    this.haggarInDanger = false;
                    this.staticAfterExplosionStoryboard.Begin();
                }
            }

        }

        /// <summary>
        /// Puts Haggar back on his first frame when that storyboard ends.
        /// </summary>
        private void pathAnimationStoryboard_Completed(object sender, EventArgs e)
        {
            this.HaggarRectangle.Fill = this.haggarAnimationFrames[0];
        }

        /// <summary>
        /// Every frame of the shutdown state. Only while Haggar is in danger: his frame changes
        /// every sixth call, the flame flickers every third, and the fuse burns on. animateFuse
        /// comes last, so the frame it sets when the fuse ends is the one that stays.
        /// </summary>
        private void manageShutdownSequence()
        {
            if (this.haggarInDanger)
            {
                // The counter runs 1 to 6 and then resets to 0, so 3 and 6 are the only multiples
                // of three it reaches. Both frame indices wrap to 0 at the end of their lists
                // through the modulo.
                this.haggarTicks = this.haggarTicks + 1;
                if (this.haggarTicks % 3 == 0)
                {
                    this.igniteFrameToDisplay = (this.igniteFrameToDisplay + 1) % this.igniteRects.Count;
                    this.IgniteImage.Viewbox = this.igniteRects[this.igniteFrameToDisplay];
                }
                if (this.haggarTicks >= 6)
                {
                    this.haggarTicks = 0;
                    this.haggarFrameToDisplay = (this.haggarFrameToDisplay + 1) % this.haggarAnimationFrames.Count;
                    this.HaggarRectangle.Fill = this.haggarAnimationFrames[this.haggarFrameToDisplay];
                }
                this.animateFuse();
            }
        }

        /// <summary>
        /// The bomb sits at the end of the fuse: on the step that takes the flame to the last
        /// point the fuse has burnt out and the bomb explodes. The knife can no longer save Haggar,
        /// and animateFuse begins the static on this same step.
        /// </summary>
        private void calculateFuseCollision()
        {
            // Fires only at the last index. The knife is disabled, any fuse sound instance is
            // stopped, the explosion sound plays and the flame is made fully transparent.
            if (this.fuseFrameToDisplay == this.fusePoints.Count - 1)
            {
                this.canThrowKnife = false;
                if (this.fuseSoundInstance != null)
                {
                    this.fuseSoundInstance.Stop();
                }
                this.engine.Play2D(this.explosionSource, false, false, false);
                this.IgniteRectangle.Opacity = 0;
            }
        }

        /// <summary>
        /// The knife has landed and cuts the fuse, unless the bomb went off while it fell. The
        /// frontend comes back under static, which ends the sequence, and the secondary displays
        /// stop shaking.
        /// </summary>
        private void knifeAnimation_Completed(object sender, EventArgs e)
        {
            // haggarInDanger is false before shutdownStoryboard completes and again after the fuse
            // burns out, so a knife that lands then does nothing.
            if (!this.haggarInDanger)
            {
                return;
            }
            this.engine.Play2D(this.knifeSoundSource, false, false, false);
            this.haggarInDanger = false;
            if (this.fuseSoundInstance != null)
            {
                this.fuseSoundInstance.Stop();
                // Clearing the instance lets the next sequence's first animateFuse call start the
                // fuse sound again.
                this.fuseSoundInstance = null;
            }
            // The flame goes out and waits at the start of the fuse for the next sequence.
            this.IgniteRectangle.Opacity = 0;
            Canvas.SetLeft(this.IgniteRectangle, this.fusePoints[0].X);
            Canvas.SetTop(this.IgniteRectangle, this.fusePoints[0].Y);

            // The same static now takes the scene away. Its Completed handler clears
            // shutdownSequenceActivated and resumes the video.
            this.regularlyScheduledProgrammingStoryboard.Begin();
            // The ship flies again only while rtypeDestroyed is false.
            if (!this.rtypeDestroyed)
            {
                this.RtypeFlyingStoryboard.Begin();
            }

            // Each secondary display window is told to stop only when that display is enabled.
            if (this.marqueeDisplay)
            {
                this.marqueeWindow.stopSecondaryDisplayAnimation();
            }
            if (this.flyerDisplay)
            {
                this.flyerWindow.stopSecondaryDisplayAnimation();
            }
            if (this.instructionDisplay)
            {
                this.instructionWindow.stopSecondaryDisplayAnimation();
            }
        }

        /// <summary>
        /// Builds the static bursts of the shutdown sequence. shutdownStoryboard brings Haggar's
        /// scene up halfway through its static, regularlyScheduledProgrammingStoryboard takes it
        /// away again, and staticAfterExplosionStoryboard leaves the static on for good. Needs
        /// staticBrushes (provisionStatic) and the fuse (provisionHaggar).
        /// </summary>
        private void provisionShutdownSequence()
        {
            // 1.2 s of static that hides at the end, with HaggarCanvas hidden until 0.6 s and
            // visible after that. Its Completed handler lights the fuse.
            this.provisionStaticAnimation(this.shutdownStoryboard, 1.2, Visibility.Hidden);
            this.provisionHaggarSceneAnimation(this.shutdownStoryboard, Visibility.Hidden, Visibility.Visible, 0.6);
            this.shutdownStoryboard.Completed += new EventHandler(this.shutdownStoryboard_Completed);

            // The reverse of shutdownStoryboard: the scene is visible for 0.6 s and then hidden
            // under the same 1.2 s of static.
            this.provisionStaticAnimation(this.regularlyScheduledProgrammingStoryboard, 1.2, Visibility.Hidden);
            this.provisionHaggarSceneAnimation(this.regularlyScheduledProgrammingStoryboard, Visibility.Visible, Visibility.Hidden, 0.6);
            this.regularlyScheduledProgrammingStoryboard.Completed += new EventHandler(this.regularlyScheduledProgrammingStoryboard_Completed);

            // 2 s of static with no scene change. Its Completed handler runs shutdown.exe.
            this.provisionStaticAnimation(this.staticAfterExplosionStoryboard, 2.0, Visibility.Visible);
            this.staticAfterExplosionStoryboard.Completed += new EventHandler(this.staticAfterExplosionStoryboard_Completed);

            // The flame waits at the start of the fuse.
            Canvas.SetLeft(this.IgniteRectangle, this.fusePoints[0].X);
            Canvas.SetTop(this.IgniteRectangle, this.fusePoints[0].Y);
        }

        /// <summary>
        /// StaticRectangle shows from the start, its two patterns swapping every 50 ms, and takes
        /// endVisibility when the storyboard ends.
        /// </summary>
        private void provisionStaticAnimation(Storyboard storyboard, double seconds, Visibility endVisibility)
        {
            TimeSpan end = TimeSpan.FromSeconds(seconds);

            ObjectAnimationUsingKeyFrames staticVisibility = new ObjectAnimationUsingKeyFrames();
            staticVisibility.Duration = new Duration(end);
            // The key frame at end keeps endVisibility after the storyboard finishes, because the
            // animation holds its last value.
            staticVisibility.KeyFrames.Add(new DiscreteObjectKeyFrame(Visibility.Visible, KeyTime.FromTimeSpan(TimeSpan.Zero)));
            staticVisibility.KeyFrames.Add(new DiscreteObjectKeyFrame(endVisibility, KeyTime.FromTimeSpan(end)));
            Storyboard.SetTarget(staticVisibility, this.StaticRectangle);
            Storyboard.SetTargetProperty(staticVisibility, new PropertyPath(UIElement.VisibilityProperty));
            storyboard.Children.Add(staticVisibility);

            ObjectAnimationUsingKeyFrames staticFrames = new ObjectAnimationUsingKeyFrames();
            staticFrames.Duration = new Duration(end);
            // One brush every 50 ms, stopping before seconds, alternating by index parity. 1.2 s
            // gives 24 frames from 0 to 1150 ms, and 2 s gives 40 frames from 0 to 1950 ms.
            for (int i = 0; i * 50 < seconds * 1000; i++)
            {
                staticFrames.KeyFrames.Add(new DiscreteObjectKeyFrame(this.staticBrushes[i % 2], KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 50))));
            }
            // Both animations target StaticRectangle, one on Visibility and one on Fill.
            Storyboard.SetTarget(staticFrames, this.StaticRectangle);
            Storyboard.SetTargetProperty(staticFrames, new PropertyPath(Shape.FillProperty));
            storyboard.Children.Add(staticFrames);
        }

        /// <summary>
        /// HaggarCanvas has the first visibility until switchSeconds, under the static, and the
        /// second after it.
        /// </summary>
        private void provisionHaggarSceneAnimation(Storyboard storyboard, Visibility first, Visibility second, double switchSeconds)
        {
            // No Duration is set, so the animation's length is its last key time, switchSeconds,
            // and it holds second from then on.
            ObjectAnimationUsingKeyFrames haggarScene = new ObjectAnimationUsingKeyFrames();
            haggarScene.KeyFrames.Add(new DiscreteObjectKeyFrame(first, KeyTime.FromTimeSpan(TimeSpan.Zero)));
            haggarScene.KeyFrames.Add(new DiscreteObjectKeyFrame(second, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(switchSeconds))));
            Storyboard.SetTarget(haggarScene, this.HaggarCanvas);
            Storyboard.SetTargetProperty(haggarScene, new PropertyPath(UIElement.VisibilityProperty));
            storyboard.Children.Add(haggarScene);
        }

        /// <summary>
        /// Haggar's scene is up: the fuse is lit and the knife can be thrown.
        /// </summary>
        private void shutdownStoryboard_Completed(object sender, EventArgs e)
        {
            this.haggarInDanger = true;
            this.canThrowKnife = true;
            // Restart zeroes the fuse stopwatch and starts it, so the first step comes just over
            // 34 ms after the scene appears.
            this.fuseTimer.Restart();
        }

        /// <summary>
        /// The frontend is back: the sequence ends, the list and PRESS START show again and the
        /// video carries on.
        /// </summary>
        private void regularlyScheduledProgrammingStoryboard_Completed(object sender, EventArgs e)
        {
            this.shutdownSequenceActivated = false;
            this.GameList.Visibility = Visibility.Visible;
            // PRESS START stays hidden in free-for-all mode.
            if (!this.freeForAll)
            {
                this.PressStartRectangle.Visibility = Visibility.Visible;
            }
            this.resumeVideo();
        }

        /// <summary>
        /// The static after the explosion has run: Windows powers the machine off, or restarts it
        /// when RESTART was chosen.
        /// </summary>
        private void staticAfterExplosionStoryboard_Completed(object sender, EventArgs e)
        {
            // shutdown is set before the command runs. /r restarts, /s powers off, and /t 0 asks
            // for no delay. Process.Start does not wait for the command to finish.
            this.shutdown = true;
            if (this.restartAfterShutdown)
            {
                System.Diagnostics.Process.Start("shutdown.exe", "/r /t 0");
            }
            else
            {
                System.Diagnostics.Process.Start("shutdown.exe", "/s /t 0");
            }
        }

        /// <summary>
        /// The screensaver dims the whole view, and waking brings it back to full brightness.
        /// </summary>
        private void provisionScreenSaver()
        {
            // Animates the Opacity of the window's root content, so everything in the view dims
            // together. Content has to be a UIElement or the cast throws.
            UIElement view = (UIElement)this.Content;

            DoubleAnimation dim = new DoubleAnimation();
            // Both animations set only To. Dimming from full takes 2 s down to 0.3, and waking
            // mid-dim brightens from the current opacity to 1.0 in 0.5 s.
            dim.To = 0.3;
            dim.Duration = new Duration(TimeSpan.FromSeconds(2));
            Storyboard.SetTarget(dim, view);
            Storyboard.SetTargetProperty(dim, new PropertyPath(UIElement.OpacityProperty));
            this.ScreensaverStartStoryboard.Children.Add(dim);

            DoubleAnimation wake = new DoubleAnimation();
            wake.To = 1.0;
            wake.Duration = new Duration(TimeSpan.FromSeconds(0.5));
            Storyboard.SetTarget(wake, view);
            Storyboard.SetTargetProperty(wake, new PropertyPath(UIElement.OpacityProperty));
            this.ScreensaverEndStoryboard.Children.Add(wake);
            // The wake storyboard's Completed handler restores the snapshot view.
            this.ScreensaverEndStoryboard.Completed += new EventHandler(this.ScreensaverEndStoryboard_Completed);
        }

        /// <summary>
        /// After the snapshot flicker, the selected entry's art and its preview are shown again.
        /// </summary>
        private void ScreensaverEndStoryboard_Completed(object sender, EventArgs e)
        {
            // When snapshotFlicker is not set, the list and Video are left as they are.
            if (this.snapshotFlicker)
            {
                this.renderGameList(false);
                // Video is made visible after the game list has been redrawn.
                this.Video.Visibility = Visibility.Visible;
            }
        }


    }
}
