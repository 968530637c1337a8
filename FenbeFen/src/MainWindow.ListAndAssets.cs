/*
 * Fills the game or category menu and its artwork, and loads the sprite frames, sky animations,
 * knife animation and sounds the window's attract-mode scenes use. renderGameList is the entry
 * point after the selection changes: it restarts gameListTimer, calls finalListRender to lay out
 * the visible menu around selectedGameIndex, may play the cursor sound, and records lastGameIndex.
 * The shared flag categorySelection decides whether text and artwork come from the category arrays
 * or the title arrays. The provision and initialize methods append to shared rect lists, frame
 * lists and sound-source fields, so each is meant to run once during setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using IrrKlang;

namespace FenbeFen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Writes menu text into GameList's TextBlocks so the entry at start sits in slot
        /// menuHalfWayPoint, with earlier entries above it and later ones below. totalList is the
        /// last valid index. The list wraps only when totalList &gt;= menuHalfWayPoint; shorter
        /// lists get blank slots instead. The snapshot and the optional marquee, flyer and
        /// instruction windows then show the art for selectedGameIndex, which may differ from
        /// start. A null entry falls back to versusThumbnailImage.
        /// </summary>
        private void finalListRender( int start )
        {
            UIElementCollection gameSet = GameList.Children;
            int position = start;
            int lowerPosition = start;
            TextBlock textBlock;
            int i = menuHalfWayPoint;

            // Fills the slots above the middle from bottom to top. Example with start = 1,
            // menuHalfWayPoint = 3, totalList = 9: slot 2 gets entry 0, slot 1 wraps to entry 9,
            // and slot 0 gets entry 8.
            while ( i-- > 0 ) {
                position--;

                textBlock = ( TextBlock ) gameSet[i];
                if ( position >= 0 && position <= totalList ) {
                    if ( categorySelection ) {
                        textBlock.Text = categories[ position ];
                    } else {
                        textBlock.Text = titles[ position ];
                    }
                } else if ( position < 0 && totalList >= menuHalfWayPoint ) {
                    position = totalList;
                    if ( categorySelection ) {
                        textBlock.Text = categories[ position ];
                    } else {
                        textBlock.Text = titles[ position ];
                    }
                } else {
                    textBlock.Text = String.Empty;
                }
            }

            // The middle slot always shows start. The caller must keep start within 0..totalList,
            // because this index is not range-checked.
            textBlock = ( TextBlock ) gameSet[menuHalfWayPoint];
            if ( categorySelection ) {
                textBlock.Text = categories[ start ];
            } else {
                textBlock.Text = titles[ start ];
            }

            // Fills the slots from defaultItemsToPage through numberOfListItems - 1 with the
            // entries after start. Example with start = 9 and totalList = 9: the first slot
            // computes 10, wraps to entry 0, and the next gets entry 1.
            for ( int j = defaultItemsToPage;
                j < numberOfListItems;
                j++ ) {

                lowerPosition++;

                textBlock = ( TextBlock ) gameSet[j];
                if ( lowerPosition >= 0 && lowerPosition <= totalList ) {
                    if ( categorySelection ) {
                        textBlock.Text = categories[ lowerPosition ];
                    } else {
                        textBlock.Text = titles[ lowerPosition ];
                    }
                } else if ( lowerPosition > totalList && totalList >= menuHalfWayPoint ) {
                    lowerPosition = 0;
                    if ( categorySelection ) {
                        textBlock.Text = categories[ lowerPosition ];
                    } else {
                        textBlock.Text = titles[ lowerPosition ];
                    }
                } else {
                    textBlock.Text = String.Empty;
                }
            }

            // Artwork is indexed by selectedGameIndex. For each secondary window, a null array
            // entry falls back to versusThumbnailImage rather than leaving the previous picture in
            // place.
            if ( categorySelection ) {
                if ( categoryThumbnails[ selectedGameIndex ] == null ) {
                    SnapShotRectangle.Fill = versusThumbnailImage;
                } else {
                    SnapShotRectangle.Fill = categoryThumbnails[ selectedGameIndex ];
                }
                // A secondary window is only touched when its display flag is set, so its window
                // object is not used otherwise.
                if ( marqueeDisplay ) {
                    if ( categoryMarquees[ selectedGameIndex ] == null ) {
                        marqueeWindow.SecondaryWindowRectangle.Fill = versusThumbnailImage;
                    } else {
                        marqueeWindow.SecondaryWindowRectangle.Fill = categoryMarquees[ selectedGameIndex ];
                    }
                }

                if ( flyerDisplay ) {
                    if ( categoryFlyers[ selectedGameIndex ] == null ) {
                        flyerWindow.SecondaryWindowRectangle.Fill = versusThumbnailImage;
                    } else {
                        flyerWindow.SecondaryWindowRectangle.Fill = categoryFlyers[ selectedGameIndex ];
                    }
                }

                if ( instructionDisplay ) {
                    if ( categoryInstructions[ selectedGameIndex ] == null ) {
                        instructionWindow.SecondaryWindowRectangle.Fill = versusThumbnailImage;
                    } else {
                        instructionWindow.SecondaryWindowRectangle.Fill = categoryInstructions[ selectedGameIndex ];
                    }
                }
            } else {
                if ( snapShots[ selectedGameIndex ] == null ) {
                    SnapShotRectangle.Fill = versusThumbnailImage;
                } else {
                    SnapShotRectangle.Fill = snapShots[ selectedGameIndex ];
                }
                if ( marqueeDisplay ) {
                    if ( marquees[ selectedGameIndex ] == null ) {
                        marqueeWindow.SecondaryWindowRectangle.Fill = versusThumbnailImage;
                    } else {
                        marqueeWindow.SecondaryWindowRectangle.Fill = marquees[ selectedGameIndex ];
                    }
                }

                if ( flyerDisplay ) {
                    if ( flyers[ selectedGameIndex ] == null ) {
                        flyerWindow.SecondaryWindowRectangle.Fill = versusThumbnailImage;
                    } else {
                        flyerWindow.SecondaryWindowRectangle.Fill = flyers[ selectedGameIndex ];
                    }
                }

                if ( instructionDisplay ) {
                    if ( instructions[ selectedGameIndex ] == null ) {
                        instructionWindow.SecondaryWindowRectangle.Fill = versusThumbnailImage;
                    } else {
                        instructionWindow.SecondaryWindowRectangle.Fill = instructions[ selectedGameIndex ];
                    }
                }
            }
        }
        
        /// <summary>
        /// Redraws the menu for the current selectedGameIndex. Reset followed by Start makes
        /// gameListTimer measure time since this render. smartUpdate only controls whether the
        /// cursor sound may play.
        /// </summary>
        private void renderGameList( bool smartUpdate )
        {
            gameListTimer.Reset();
            gameListTimer.Start();

            // totalList is -1 when there are no entries. Then no text is written, and every
            // visible artwork surface shows versusThumbnailImage.
            if ( totalList > -1 ) {

                finalListRender( selectedGameIndex );

                // The menu sound plays only after the first render, because gameListRendered is
                // still false then. The first draw is therefore silent, and later ones sound only
                // when smartUpdate is set.
                if ( gameListRendered && smartUpdate ) {
                    playMenuSound();
                }

                // The flag is set after the sound check, so the first successful render stays
                // silent.
                if ( !gameListRendered ) {
                    gameListRendered = true;
                }
            } else {

                SnapShotRectangle.Fill = versusThumbnailImage;

                if ( marqueeDisplay ) {
                    marqueeWindow.SecondaryWindowRectangle.Fill = versusThumbnailImage;
                }

                if ( flyerDisplay ) {
                    flyerWindow.SecondaryWindowRectangle.Fill = versusThumbnailImage;
                }

                if ( instructionDisplay ) {
                    instructionWindow.SecondaryWindowRectangle.Fill = versusThumbnailImage;
                }
            }

            // Recorded on both branches, so lastGameIndex follows selectedGameIndex even when the
            // list is empty.
            lastGameIndex = selectedGameIndex;
        }

        /// <summary>
        /// Plays the preloaded cursor sound once through the irrKlang engine: not looped, not
        /// started paused, and without sound effects enabled.
        /// </summary>
        private void playMenuSound()
        {
            engine.Play2D( cursorSource, false, false, false );
        }

        /// <summary>
        /// Puts the climbing monster back at its starting state. It clears the damage decal,
        /// restores the life bar width and stops whichever storyboard matches georgeState. It then
        /// resets the frame counter, state, spectate timer and climb direction.
        /// </summary>
        private void spawnRampageMonster( bool autoStart )
        { 
            if ( GeorgeDamageDecal.Visibility == Visibility.Visible )
            {
                GeorgeDamageDecal.Visibility = Visibility.Hidden;
            }

            One.Width = lifeBarWidth;

            // Only the storyboard for the current state is stopped. Any other state leaves both
            // storyboards untouched.
            if ( georgeState == rampageState.falling ) 
            {
                GeorgeFallingStoryBoard.Stop();
            } 
            
            if ( georgeState == rampageState.climbing ) 
            {
                GeorgeClimbingStoryBoard.Stop();
            }
            
            rampageFrameToDisplay = 0;

            georgeState = rampageState.climbing;
            
            spectateStopWatch.Reset();

            climbingUp = true;

            // The sprite and its collision boxes and decal all get the same top offset, height, so
            // the hit areas stay aligned with the drawn monster.
            Canvas.SetTop( RampageMonsterRectangle, height );
            Canvas.SetTop( GeorgeBodyCollisionBox, height );
            Canvas.SetTop( George2CollisionBox, height );
            Canvas.SetTop( GeorgeCollisionBox, height );
            Canvas.SetTop( GeorgeDamageDecal, height );
            
            // When autoStart is false, the monster is only reset, and a caller has to begin
            // GeorgeClimbingStoryBoard later.
            if ( autoStart ) 
            {
                GeorgeClimbingStoryBoard.Begin();
            }
        }

        /// <summary>
        /// Scrolls four background layers left from 0 to -width, looping forever. Durations of 30,
        /// 50, 70 and 90 seconds give each layer its own speed. With width = 1920, for example, the
        /// first layer moves 64 units per second and the fourth about 21.3.
        /// </summary>
        private void animateSky()
        {
            DoubleAnimation animate1 = new DoubleAnimation();

            animate1.From = 0;
            animate1.To = -width;
            animate1.Duration = new Duration( TimeSpan.FromSeconds( 30 ) );
            animate1.RepeatBehavior = RepeatBehavior.Forever;

            Storyboard.SetTarget( animate1, SkyGradient1 );
            Storyboard.SetTargetProperty( animate1, new PropertyPath( "(Canvas.Left)" ) );

            // The animation is frozen before being added, and the storyboard is frozen before
            // Begin. A frozen storyboard's children cannot be changed afterwards, so this method
            // is meant to run once.
            animate1.Freeze();

            SkyStoryBoard.Children.Add( animate1 );

            SkyStoryBoard.Freeze();
            SkyStoryBoard.Begin();

            // Starscape
            
            DoubleAnimation animate2 = new DoubleAnimation();

            animate2.From = 0;
            animate2.To = -width;
            animate2.Duration = new Duration( TimeSpan.FromSeconds( 50 ) );
            animate2.RepeatBehavior = RepeatBehavior.Forever;

            Storyboard.SetTarget( animate2, SkyGradient2 );
            Storyboard.SetTargetProperty( animate2, new PropertyPath( "(Canvas.Left)" ) );

            animate2.Freeze();

            Sky2StoryBoard.Children.Add( animate2 );

            Sky2StoryBoard.Freeze();
            Sky2StoryBoard.Begin();

            // City At Night

            DoubleAnimation animate3 = new DoubleAnimation();

            animate3.From = 0;
            animate3.To = -width;
            animate3.Duration = new Duration( TimeSpan.FromSeconds( 70 ) );
            animate3.RepeatBehavior = RepeatBehavior.Forever;

            Storyboard.SetTarget( animate3, SkyGradient3 );
            Storyboard.SetTargetProperty( animate3, new PropertyPath( "(Canvas.Left)" ) );

            animate3.Freeze();

            Sky3StoryBoard.Children.Add( animate3 );

            Sky3StoryBoard.Freeze();
            Sky3StoryBoard.Begin();


            // Background Buildings

            DoubleAnimation animate4 = new DoubleAnimation();

            animate4.From = 0;
            animate4.To = -width;
            animate4.Duration = new Duration( TimeSpan.FromSeconds( 90 ) );
            animate4.RepeatBehavior = RepeatBehavior.Forever;

            Storyboard.SetTarget( animate4, SkyGradient4 );
            Storyboard.SetTargetProperty( animate4, new PropertyPath( "(Canvas.Left)" ) );

            animate4.Freeze();

            Sky4StoryBoard.Children.Add( animate4 );

            Sky4StoryBoard.Freeze();
            Sky4StoryBoard.Begin();
        }
        
        /// <summary>
        /// Adds the single source rectangle for the laser sprite.
        /// </summary>
        private void provisionLaser()
        {
            laserRects.Add( new Rect( 316, 335, 60, 16 ) );
        }
        
        /// <summary>
        /// Eight winner-text rows, each 661 by 48, start 52 units apart, which leaves a 4-unit gap
        /// between rows on the sheet.
        /// </summary>
        private void provisionWinnerText()
        {
            winnerTextRects.Add( new Rect( 0, 0, 661, 48 ) );
            winnerTextRects.Add( new Rect( 0, 52, 661, 48 ) );
            winnerTextRects.Add( new Rect( 0, 104, 661, 48 ) );
            winnerTextRects.Add( new Rect( 0, 156, 661, 48 ) );
            winnerTextRects.Add( new Rect( 0, 208, 661, 48 ) );
            winnerTextRects.Add( new Rect( 0, 260, 661, 48 ) );
            winnerTextRects.Add( new Rect( 0, 312, 661, 48 ) );
            winnerTextRects.Add( new Rect( 0, 364, 661, 48 ) );
        }
        
        /// <summary>
        /// Two knockout frames of 120 by 73 sit side by side with a 4-unit gap.
        /// </summary>
        private void provisionKnockOut()
        {
            koRects.Add( new Rect( 0, 0, 120, 73 ) );
            koRects.Add( new Rect( 124, 0, 120, 73 ) );
        }

        /// <summary>
        /// Builds three parallel frame lists for the fighters: index 0 is day, 1 is sunset and 2 is
        /// night. Each is cut from its own sheet with the same rectangles, so frame n shows the
        /// same pose at every time of day.
        /// </summary>
        private void provisionFighters()
        {
            
            // Each list is created with capacity fighterRects.Length before any frames are added,
            // and the lists are appended in a fixed order that callers index by.
            for ( int i = 0; i < 3; i++ ) {
                fightersAnimationFrames.Add( new List<ImageBrush>( fighterRects.Length ) );
            }
            
            BitmapImage dayFighters = BigBlue.ImageLoading.loadImage( "fighters.png", integerMultiplier );
            BitmapImage sunsetFighters = BigBlue.ImageLoading.loadImage( "fighters_sunset.png", integerMultiplier );
            BitmapImage nightFighters = BigBlue.ImageLoading.loadImage( "fighters_night.png", integerMultiplier );
            
            // Frames are 694 tall and stepped by 698, a 4-unit gap. Entry 5 reuses the rect of
            // entry 3, so the sequence steps back to that pose before it loops.
            fighterRects[ 0 ] = new Rect( 0, 0,       1189, 694 );
            fighterRects[ 1 ] = new Rect( 0, 698,     1189, 694 );
            fighterRects[ 2 ] = new Rect( 0, 1396,    1189, 694 );
            fighterRects[ 3 ] = new Rect( 0, 2094,    1189, 694 );
            fighterRects[ 4 ] = new Rect( 0, 2792,    1189, 694 );
            fighterRects[ 5 ] = new Rect( 0, 2094,    1189, 694 );

            foreach ( Rect rect in fighterRects ) {
                fightersAnimationFrames[ 0 ].Add( BigBlue.ImageLoading.loadAnimationFrame(
                                                        dayFighters , rect ,
                                                        BrushMappingMode.Absolute , TileMode.None ,
                                                        AlignmentX.Left , AlignmentY.Top , integerMultiplier ) );
                fightersAnimationFrames[ 1 ].Add( BigBlue.ImageLoading.loadAnimationFrame(
                                                        sunsetFighters , rect , BrushMappingMode.Absolute ,
                                                        TileMode.None , AlignmentX.Left , AlignmentY.Top ,
                                                        integerMultiplier ) );
                fightersAnimationFrames[ 2 ].Add( BigBlue.ImageLoading.loadAnimationFrame(
                                                       nightFighters , rect , BrushMappingMode.Absolute ,
                                                       TileMode.None , AlignmentX.Left , AlignmentY.Top ,
                                                       integerMultiplier ) );
            }
        }
        
        /// <summary>
        /// Index 0 is a zero-sized rect placed off the sheet, so the building sprite frames start
        /// at index 1. There are 20 entries in all.
        /// </summary>
        private void provisionBuildings()
        {
            buildingRects.Add(new Rect( -300, -300, 0, 0));
            
            // Three columns at x 0, 128 and 256, each with five 124-by-91 frames stepped by 95
            // vertically, fill indexes 1 to 15.
            buildingRects.Add(new Rect( 0, 0, 124, 91));
            buildingRects.Add(new Rect( 0, 95, 124, 91));
            buildingRects.Add(new Rect( 0, 190, 124, 91));
            buildingRects.Add(new Rect( 0, 285, 124, 91));
            buildingRects.Add(new Rect( 0, 380, 124, 91));

            buildingRects.Add(new Rect( 128 , 0, 124, 91));
            buildingRects.Add(new Rect( 128 , 95, 124, 91));
            buildingRects.Add(new Rect( 128 , 190, 124, 91));
            buildingRects.Add(new Rect( 128 , 285, 124, 91));
            buildingRects.Add(new Rect( 128 , 380, 124, 91));
            
            buildingRects.Add(new Rect( 256 , 0, 124, 91));
            buildingRects.Add(new Rect( 256 , 95, 124, 91));
            buildingRects.Add(new Rect( 256 , 190, 124, 91));
            buildingRects.Add(new Rect( 256 , 285, 124, 91));
            buildingRects.Add(new Rect( 256 , 380, 124, 91));
            
            // Four wider 220-by-72 frames below the columns, stepped by 76, fill indexes 16 to 19.
            buildingRects.Add(new Rect( 0 , 475, 220, 72));
            buildingRects.Add(new Rect( 0 , 551, 220, 72));
            buildingRects.Add(new Rect( 0 , 627, 220, 72));
            buildingRects.Add(new Rect( 0 , 703, 220, 72));
        }

        /// <summary>
        /// Opens an embedded resource from the application's Sounds folder by pack URI and
        /// registers it with the irrKlang engine under soundName. The stream is disposed when the
        /// using block ends.
        /// </summary>
        private void addAudioFile( string soundName , string fileName ) {
            using ( Stream stream = Application.GetResourceStream(
                new Uri( "pack://application:,,,/Sounds/" + fileName ) ).Stream ) {
                
                    engine.AddSoundSourceFromIOStream( stream, soundName );
            }
        }
        
        /// <summary>
        /// Registers each sound and then fetches it back into a field by the same name, so the two
        /// name strings must match exactly. All sounds must be registered before playMenuSound or
        /// any other player uses these fields.
        /// </summary>
        private void initializeSounds()
        {
            addAudioFile( "georgescream", "georgescream.wav" );
            georgeScreamSource = engine.GetSoundSource( "georgescream" );
            addAudioFile( "georgecrash", "crash.wav" );
            georgeCrashSource = engine.GetSoundSource( "georgecrash" );
            addAudioFile( "georgevictory", "georgevictory.wav" );
            georgeVictorySource = engine.GetSoundSource( "georgevictory" );
            addAudioFile( "rtypevictory", "rtypevictory.wav" );
            rtypeVictorySource = engine.GetSoundSource( "rtypevictory" );
            addAudioFile( "fight", "fight.wav" );
            fightSource = engine.GetSoundSource( "fight" );
            addAudioFile( "swing", "swing.wav" );
            georgeSwingSource = engine.GetSoundSource( "swing" );
            addAudioFile("newchallenge", "newchallenger.wav" );
            challengerSource = engine.GetSoundSource( "newchallenge" );
            addAudioFile( "versus", "versus.wav" );
            versusSource = engine.GetSoundSource( "versus" );

            addAudioFile( "cursor", "cursormove.wav" );
            cursorSource = engine.GetSoundSource( "cursor" );
            addAudioFile( "selectgame", "selectgame.wav" );
            selectGameSoundSource = engine.GetSoundSource( "selectgame" );
            addAudioFile( "back", "back.wav" );
            backSoundSource = engine.GetSoundSource( "back" );
            addAudioFile( "selectcategory", "selectcategory.wav" );
            selectCategorySoundSource = engine.GetSoundSource( "selectcategory" );
            addAudioFile( "wtf", "wtf.wav" );
            rampageSlipSource = engine.GetSoundSource( "wtf" );
            addAudioFile( "warp", "warp.wav" );
            warpSource = engine.GetSoundSource( "warp" );
            addAudioFile( "punch", "punch.wav" );
            punchSource = engine.GetSoundSource( "punch" );
            addAudioFile( "lightpunch", "lightpunch.wav" );
            lightPunchSource = engine.GetSoundSource( "lightpunch" );
            addAudioFile( "busted", "breakwindow.wav" );
            bustedSource = engine.GetSoundSource( "busted" );
            addAudioFile( "explosion", "explosion.wav" );
            explosionSource = engine.GetSoundSource( "explosion" );
            addAudioFile( "laser", "laser.wav" );
            laserSource = engine.GetSoundSource( "laser" );
            addAudioFile( "fuse", "fuse.wav" );
            fuseSoundSource = engine.GetSoundSource( "fuse" );
            addAudioFile( "knife", "knife.wav" );
            knifeSoundSource = engine.GetSoundSource( "knife" );
            // These four building sounds are registered without a field here, so later code can
            // only reach them by their names.
            addAudioFile( "buildingexplosion", "buildingexplosion.wav" );
            addAudioFile( "buildingcrack1", "buildingcrack1.wav" );
            addAudioFile( "buildingcrack2", "buildingcrack2.wav" );
            addAudioFile( "buildingcrumble", "buildingstoreycrumble.wav" );
           
            // The three music sources are only loaded and assigned when music is enabled;
            // otherwise their fields are not set by this method.
            if ( music ) {
               addAudioFile( "music", "characterselect.wav" ); 
               backgroundSource = engine.GetSoundSource( "music" );
               addAudioFile( "guilemusic", "guile.wav" ); 
               guileMusicSource = engine.GetSoundSource( "guilemusic" );
               addAudioFile( "guilefastmusic", "guilefast.wav" ); 
               guileFastMusicSource = engine.GetSoundSource( "guilefastmusic" );
            }
        }

        /// <summary>
        /// Three plasma frames of 120 by 123 at x 0, 124 and 246.
        /// </summary>
        private void provisionPlasma()
        {
            plasmaRects.Add( new Rect( 0   , 0, 120, 123 ) );
            plasmaRects.Add( new Rect( 124, 0, 120, 123 ) );
            plasmaRects.Add( new Rect( 246, 0, 120, 123 ) );
        }

        /// <summary>
        /// The static tile is 60 by 78 scaled by resolutionXMultiplier. For example, a multiplier
        /// of 2 gives a 120-by-156 tile. Both brushes use TileMode.Tile with that same rect, so
        /// each image repeats across whatever it fills.
        /// </summary>
        private void provisionStatic()
        {
            double staticWidth = 60 * resolutionXMultiplier;
            double staticHeight = 78 * resolutionXMultiplier;

            BitmapImage static1 = BigBlue.ImageLoading.loadImage( "static1.png", integerMultiplier );
            BitmapImage static2 = BigBlue.ImageLoading.loadImage( "static2.png", integerMultiplier );
            Rect staticRect = new Rect( 0, 0, staticWidth, staticHeight );
            staticBrushes[ 0 ] = BigBlue.ImageLoading.loadTiledAnimationFrame( static1, staticRect, 
                BrushMappingMode.Absolute, TileMode.Tile, integerMultiplier );
            staticBrushes[ 1 ] = BigBlue.ImageLoading.loadTiledAnimationFrame( static2, staticRect,
                BrushMappingMode.Absolute, TileMode.Tile, integerMultiplier );
        }

        /// <summary>
        /// Moves KnifeRectangle's Canvas.Top from -knifeHeight, just above the top edge, down to
        /// knifeTableOffset in half a second, without reversing. knifeAnimation_Completed runs when
        /// the drop ends.
        /// </summary>
        private void provisionKnifeAnimation()
        {
            DoubleAnimation knifeMoveAnimation = new DoubleAnimation();

            knifeMoveAnimation.From = -knifeHeight;
            knifeMoveAnimation.To = knifeTableOffset;
            knifeMoveAnimation.SpeedRatio = 1;
            knifeMoveAnimation.Duration = new Duration( TimeSpan.FromSeconds( .5 ) );
            knifeMoveAnimation.AutoReverse = false;
            
            // The handler is attached before Freeze, since a frozen timeline cannot be modified
            // afterwards.
            knifeMoveAnimation.Completed += new EventHandler( knifeAnimation_Completed );
            
            Storyboard.SetTarget( knifeMoveAnimation, KnifeRectangle );
            
            Storyboard.SetTargetProperty( knifeMoveAnimation, new PropertyPath( "(Canvas.Top)" ) );
            
            knifeMoveAnimation.Freeze();
            
            KnifeStoryboard.Children.Add( knifeMoveAnimation );

            // The storyboard is frozen but not started here; another method begins it.
            KnifeStoryboard.Freeze();
        }

        /// <summary>
        /// Loads the knife, ignite, foreground and animation images for the current orientation by
        /// appending portraitModeIndex to each file name. It also sizes the video surfaces to the
        /// snapshot dimensions. Mode 1 selects the portrait fuse and larger ignite frames.
        /// </summary>
        private void provisionHaggar()
        {
            // Run first, so KnifeStoryboard is ready along with the knife image.
            provisionKnifeAnimation();

            igniteImage = BigBlue.ImageLoading.loadImage("ignite" + portraitModeIndex + ".png",integerMultiplier);
            IgniteImage.ImageSource = igniteImage;

            knifeImage = BigBlue.ImageLoading.loadImage("knife" + portraitModeIndex + ".png",integerMultiplier);
            KnifeImage.ImageSource = knifeImage;

            HaggarForegroundImage.ImageSource = BigBlue.ImageLoading.loadImage( "haggarforeground" + portraitModeIndex + ".png" ,integerMultiplier );

            // Rectangle Positions

            Video.Width = snapShotWidth;
            Video.Height = snapShotHeight;

            // VideoElement gets the same size as Video, so both match the snapshot area.
            VideoElement.Width = snapShotWidth;
            VideoElement.Height = snapShotHeight;

            // Portrait ignite frames are 118 by 151 and landscape ones 87 by 113. In both cases
            // the second frame starts 4 units past the first frame's width.
            if ( portraitModeIndex == 1 ) {
                BitmapImage haggar = BigBlue.ImageLoading.loadImage( "haggar" + portraitModeIndex + ".png" , integerMultiplier );
                provisionPortraitFuse();
                igniteRects.Add( new Rect( 0, 0, 118, 151 ) );
                igniteRects.Add( new Rect( 122, 0, 118, 151 ) );
            } else {
                provisionFuse();
                igniteRects.Add( new Rect( 0, 0, 87, 113 ) );
                igniteRects.Add( new Rect( 91, 0, 87, 113 ) );
            }

            // Appends seven frames in the order a, b, c, b, c, b, d. The b and c images are loaded
            // again for each repeat, so each list entry is its own brush.
            haggarAnimationFrames.Add( BigBlue.ImageLoading.loadImageBrush( "haggar" + portraitModeIndex + "a.png" ,
                TileMode.None,AlignmentX.Left , AlignmentY.Top , nullRect , BrushMappingMode.Absolute ,
                nullRect , BrushMappingMode.Absolute, true ,
                integerMultiplier ) );

            haggarAnimationFrames.Add( BigBlue.ImageLoading.loadImageBrush( "haggar" + portraitModeIndex + "b.png" ,
                TileMode.None,AlignmentX.Left,AlignmentY.Top , nullRect , BrushMappingMode.Absolute ,
                nullRect , BrushMappingMode.Absolute, true  ,integerMultiplier ) );

            haggarAnimationFrames.Add( BigBlue.ImageLoading.loadImageBrush( "haggar" + portraitModeIndex + "c.png" ,
                TileMode.None,AlignmentX.Left , AlignmentY.Top , nullRect , BrushMappingMode.Absolute ,
                nullRect , BrushMappingMode.Absolute, true ,
                integerMultiplier ) );

            haggarAnimationFrames.Add( BigBlue.ImageLoading.loadImageBrush( "haggar" + portraitModeIndex + "b.png" ,
                TileMode.None,AlignmentX.Left,AlignmentY.Top , nullRect , BrushMappingMode.Absolute ,
                nullRect , BrushMappingMode.Absolute, true ,
                integerMultiplier ) );

            haggarAnimationFrames.Add( BigBlue.ImageLoading.loadImageBrush( "haggar" + portraitModeIndex + "c.png" ,
                TileMode.None,AlignmentX.Left,AlignmentY.Top , nullRect , BrushMappingMode.Absolute ,
                nullRect , BrushMappingMode.Absolute, true ,
                integerMultiplier ));

            haggarAnimationFrames.Add( BigBlue.ImageLoading.loadImageBrush( "haggar" + portraitModeIndex + "b.png" ,
                TileMode.None,AlignmentX.Left ,AlignmentY.Top , nullRect , BrushMappingMode.Absolute ,
                nullRect , BrushMappingMode.Absolute, true,
                integerMultiplier ) );

            haggarAnimationFrames.Add( BigBlue.ImageLoading.loadImageBrush( "haggar" + portraitModeIndex + "d.png" ,
                TileMode.None,AlignmentX.Left , AlignmentY.Top , nullRect , BrushMappingMode.Absolute ,
                nullRect , BrushMappingMode.Absolute, true ,
                integerMultiplier ));

            // Starts the display on the first ignite frame and the first animation frame, which
            // requires both lists to have been filled above.
            IgniteImage.Viewbox = igniteRects[ 0 ];
            HaggarRectangle.Fill = haggarAnimationFrames[ 0 ];
        }
    }
}
