/*
 * Draws the level-select screen each frame: a stretched backdrop, a wavy title, a border around
 * the center slot, and up to three preview panels for the previous, current and next entries of
 * levelData, chosen from the 1-based selectedLevel field. Each panel picks one of three looks:
 * locked (padlock over a grey preview with red pulsing text), unlocked (the stage's preview
 * texture with its level number and name), or, for the entry at index 30, a survival-mode panel
 * with fixed text. GetStagePreviewTexture turns a level number into one of six stage preview
 * textures, five levels to a stage, and writes the shared stageNumber field each time it is
 * called. Nearly every string is drawn twice, first a black copy 2 pixels right and 2 pixels down,
 * then the colored copy on top, which gives a drop shadow. The method calls Begin and End on the
 * batch itself, so the batch must not already be begun when it is called.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion


namespace Every_Other_Shooter
{
    public partial class GameEngine : Game
    {
        /// <summary>
        /// Renders one frame of the selector from selectedLevel and levelData. The left panel is
        /// skipped when selectedLevel is 1 and the right panel when it is 31. So when selectedLevel
        /// stays within 1 to 31, the indexes modifier - 1 and modifier + 1 stay within 0 to 30. The
        /// center panel is always drawn and reads levelData[modifier] directly.
        /// </summary>
        private void DrawLevelSelectScreen(SpriteBatch batch)
        {
            // Turns the 1-based level into the index of the center entry. For example,
            // selectedLevel 7 gives modifier 6, so the panels show levelData[5], levelData[6] and
            // levelData[7].
            int modifier = selectedLevel - 1;
            batch.Begin();
            // The backdrop is stretched to the full back buffer and drawn first. With the default
            // deferred batch, later draws land on top of it.
            batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);

            ApplySineWave(selectLevel, batch, (int)center.X - selectLevel.Width / 2, 85, false, "VERTICAL", ColorCycler.RGB, 6);

            // The selection border is centered on the screen center and queued before the center
            // preview, so the preview and its own border cover its middle.
            batch.Draw(selectionBorder, new Vector2((int)center.X - selectionBorder.Width / 2,
                (int)center.Y - selectionBorder.Height / 2), ColorCycler.WilliamsUltra);

            // The left panel is drawn only when a previous entry exists. Its preview sits at (29,
            // 260), and its border at (27, 258), 2 pixels up and to the left.
            if (selectedLevel != 1)
            {
                if (levelData[modifier - 1].IsLocked)
                {
                    batch.Draw(lockedStagePreview, new Vector2(29, 260), Color.White);
                    batch.Draw(previewBorder, new Vector2(27, 258), Color.White);
                    // Centers the padlock over the locked preview: half the preview's size plus
                    // the panel origin, minus half the padlock's size, on each axis.
                    batch.Draw(padlock, new Vector2(29 + lockedStagePreview.Width / 2 - padlock.Width / 2, 260 + lockedStagePreview.Height / 2 - padlock.Height / 2), Color.White);

                    message = "LEVEL " + levelData[modifier - 1].LevelNumber;
                    // Shadow pattern: the black copy goes at y 339 with x shifted +2, then the
                    // colored copy at y 337. The pair is offset by (2, 2), and the same pattern
                    // repeats for the second text line at 364 and 362.
                    batch.DrawString(williamsFont, message,
                    new Vector2(29 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(29 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.RedPulse);

                    // A locked level shows placeholder marks in place of its name. The level
                    // number above it stays visible.
                    message = "??????????????";
                    batch.DrawString(williamsFont, message,
                    new Vector2(29 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(29 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.RedPulse);
                    
                }
                else
                {
                    // Passes the previous level's number, so the texture matches that level's
                    // stage. For example, selectedLevel 6 passes 5, which maps to stage 1.
                    batch.Draw(GetStagePreviewTexture(selectedLevel - 1), new Vector2(29, 260), Color.White);
                
                    // Unlocked panels tint the border with WilliamsStandard[0]. Locked panels draw
                    // it in plain white.
                    batch.Draw(previewBorder, new Vector2(27, 258), ColorCycler.WilliamsStandard[0]);

                    message = "LEVEL " + levelData[modifier - 1].LevelNumber;
                    // The unlocked branches center text on stage1Preview's width, while the locked
                    // branches use lockedStagePreview's width.
                    batch.DrawString(williamsFont, message,
                    new Vector2(29 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(29 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.WilliamsUltra);

                    message = levelData[modifier - 1].LevelName;
                    batch.DrawString(williamsFont, message,
                    new Vector2(29 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                    // Boss level names flash in ShieldFlash. All other names use
                    // WilliamsStandard[3]. The black shadow copy is drawn before the branch in
                    // both cases.
                    if (levelData[modifier - 1].IsBossLevel)
                    {
                        batch.DrawString(williamsFont, message,
                            new Vector2(29 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.ShieldFlash);
                    }
                    else
                    {
                        batch.DrawString(williamsFont, message,
                            new Vector2(29 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.WilliamsStandard[3]);
                    }
                }
            }
            

            // The center panel is placed so the preview's middle sits on the screen center. The
            // position is computed from stage1Preview's size whichever texture is drawn.
            if (levelData[modifier].IsLocked)
            {
                // Index 30 is the last entry and gets special handling. When it is locked, both
                // text lines show placeholder marks in ShieldFlash and no level number is shown.
                if (modifier == 30)
                {
                    batch.Draw(lockedStagePreview, new Vector2((int)center.X - stage1Preview.Width / 2, (int)center.Y - stage1Preview.Height / 2), Color.White);
                    batch.Draw(previewBorder, new Vector2((int)center.X - previewBorder.Width / 2, (int)center.Y - previewBorder.Height / 2), Color.White);
                    batch.Draw(padlock, new Vector2((int)center.X - padlock.Width / 2, (int)center.Y - padlock.Height / 2), Color.White);

                    
                    message = "??????????????";
                    batch.DrawString(williamsFont, message,
                    new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.ShieldFlash);

                    message = "??????????????";
                    batch.DrawString(williamsFont, message,
                    new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.ShieldFlash);
                }
                else
                {
                    batch.Draw(lockedStagePreview, new Vector2((int)center.X - stage1Preview.Width / 2, (int)center.Y - stage1Preview.Height / 2), Color.White);
                    batch.Draw(previewBorder, new Vector2((int)center.X - previewBorder.Width / 2, (int)center.Y - previewBorder.Height / 2), Color.White);
                    batch.Draw(padlock, new Vector2((int)center.X - padlock.Width / 2, (int)center.Y - padlock.Height / 2), Color.White);

                    message = "LEVEL " + levelData[modifier].LevelNumber;
                    batch.DrawString(williamsFont, message,
                    new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.RedPulse);

                    message = "??????????????";
                    batch.DrawString(williamsFont, message,
                    new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.RedPulse);
                }
            }
            else
            {
                // When index 30 is unlocked, the panel shows survivalPreview tinted with
                // WilliamsStandard[5] and fixed captions. It does not read LevelNumber or
                // LevelName from levelData, and it never calls GetStagePreviewTexture for this
                // entry.
                if (modifier == 30)
                {
                    batch.Draw(survivalPreview, new Vector2((int)center.X - stage1Preview.Width / 2, (int)center.Y - stage1Preview.Height / 2), ColorCycler.WilliamsStandard[5]);
                    batch.Draw(previewBorder, new Vector2((int)center.X - previewBorder.Width / 2, (int)center.Y - previewBorder.Height / 2), ColorCycler.WilliamsStandard[0]);

                    message = "SURVIVAL MODE";
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.WilliamsUltra);

                    message = "ENDLESS APPROACH";
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.WilliamsStandard[0]);
                }
                else
                {
                    // Uses the current level's number. For example, selectedLevel 12 gives
                    // modifier 11, and 11 / 5 + 1 gives stage 3. Index 30 never reaches this call
                    // because the branch above catches it.
                    batch.Draw(GetStagePreviewTexture(selectedLevel), new Vector2((int)center.X - stage1Preview.Width / 2, (int)center.Y - stage1Preview.Height / 2), Color.White);

                    batch.Draw(previewBorder, new Vector2((int)center.X - previewBorder.Width / 2, (int)center.Y - previewBorder.Height / 2), ColorCycler.WilliamsStandard[0]);

                    message = "LEVEL " + levelData[modifier].LevelNumber;
                    batch.DrawString(williamsFont, message,
                    new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.WilliamsUltra);


                    message = levelData[modifier].LevelName;
                    batch.DrawString(williamsFont, message,
                    new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                    // Same boss coloring rule as the left panel, applied to the center entry's
                    // name.
                    if (levelData[modifier].IsBossLevel)
                    {
                        batch.DrawString(williamsFont, message,
                            new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.ShieldFlash);
                    }
                    else
                    {
                        batch.DrawString(williamsFont, message,
                            new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.WilliamsStandard[3]);
                    }
                }
            }


            // The right panel is drawn only when a next entry exists. It is placed at (877, 260),
            // with its border at (875, 258) and the same 2-pixel offset.
            if (selectedLevel != 31)
            {
                if (levelData[modifier + 1].IsLocked)
                {
                    // When modifier is 29, the next entry is index 30. It gets the survival look:
                    // placeholder marks when locked, survival captions when unlocked.
                    if (modifier == 29)
                    {
                        batch.Draw(lockedStagePreview, new Vector2(877, 260), Color.White);
                        batch.Draw(previewBorder, new Vector2(875, 258), Color.White);
                        batch.Draw(padlock, new Vector2(877 + lockedStagePreview.Width / 2 - padlock.Width / 2, 260 + lockedStagePreview.Height / 2 - padlock.Height / 2), Color.White);

                        message = "??????????????";
                        batch.DrawString(williamsFont, message,
                        new Vector2(877 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                        batch.DrawString(williamsFont, message,
                            new Vector2(877 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.ShieldFlash);

                        message = "??????????????";
                        batch.DrawString(williamsFont, message,
                        new Vector2(877 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                        batch.DrawString(williamsFont, message,
                            new Vector2(877 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.ShieldFlash);
                    }
                    else
                    {
                        batch.Draw(lockedStagePreview, new Vector2(877, 260), Color.White);
                        batch.Draw(previewBorder, new Vector2(875, 258), Color.White);
                        batch.Draw(padlock, new Vector2(877 + lockedStagePreview.Width / 2 - padlock.Width / 2, 260 + lockedStagePreview.Height / 2 - padlock.Height / 2), Color.White);

                        message = "LEVEL " + levelData[modifier + 1].LevelNumber;
                        batch.DrawString(williamsFont, message,
                        new Vector2(877 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                        batch.DrawString(williamsFont, message,
                            new Vector2(877 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.RedPulse);

                        message = "??????????????";
                        batch.DrawString(williamsFont, message,
                        new Vector2(877 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                        batch.DrawString(williamsFont, message,
                            new Vector2(877 + lockedStagePreview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.RedPulse);
                    }
                    
                }
                else
                {
                    if (modifier == 29)
                    {
                        // The survival preview on the right uses the same tint as in the center
                        // panel, WilliamsStandard[5].
                        batch.Draw(survivalPreview, new Vector2(877, 260), ColorCycler.WilliamsStandard[5]);

                        batch.Draw(previewBorder, new Vector2(875, 258), ColorCycler.WilliamsStandard[0]);

                        message = "SURVIVAL MODE";
                        batch.DrawString(williamsFont, message,
                            new Vector2(877 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                        batch.DrawString(williamsFont, message,
                            new Vector2(877 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.WilliamsUltra);

                        message = "ENDLESS APPROACH";
                        batch.DrawString(williamsFont, message,
                            new Vector2(877 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                        // The right panel's second survival caption uses WilliamsStandard[3],
                        // while the center panel's uses WilliamsStandard[0].
                        batch.DrawString(williamsFont, message,
                            new Vector2(877 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.WilliamsStandard[3]);
                    }
                    else
                    {
                        // Passes the next level's number. Because index 30 goes to the survival
                        // branch, this argument is at most 30. For example, selectedLevel 29
                        // passes 30, which maps to stage 6.
                        batch.Draw(GetStagePreviewTexture(selectedLevel + 1), new Vector2(877, 260), Color.White);

                        batch.Draw(previewBorder, new Vector2(875, 258), ColorCycler.WilliamsStandard[0]);

                        message = "LEVEL " + levelData[modifier + 1].LevelNumber;
                        batch.DrawString(williamsFont, message,
                        new Vector2(877 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 339), Color.Black);
                        batch.DrawString(williamsFont, message,
                            new Vector2(877 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 337), ColorCycler.WilliamsUltra);


                        message = levelData[modifier + 1].LevelName;
                        batch.DrawString(williamsFont, message,
                        new Vector2(877 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2 + 2, 364), Color.Black);
                        // Boss coloring for the next entry's name, using the same two colors as
                        // the other panels.
                        if (levelData[modifier + 1].IsBossLevel)
                        {
                            batch.DrawString(williamsFont, message,
                                new Vector2(877 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.ShieldFlash);
                        }
                        else
                        {
                            batch.DrawString(williamsFont, message,
                                new Vector2(877 + stage1Preview.Width / 2 - williamsFont.MeasureString(message).Length() / 2, 362), ColorCycler.WilliamsStandard[3]);
                        }
                    }
                    
                }

               
            }
            
                // The instruction lines are placed relative to hudLocation plus titleSafeArea.Y,
                // not the fixed panel coordinates. This keeps them inside the title-safe region.
                message = "USE MOVE LEFT OR MOVE RIGHT TO SELECT";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 581), ColorCycler.BluePulse);

                // "MOVE LEFT" and "MOVE RIGHT" are drawn again at the instruction line's height,
                // at fixed offsets of -210 and -23 from center, in WilliamsUltra. They line up
                // with the words in the centered sentence only for the font and text as they are,
                // so changing either means retuning these offsets.
                message = "MOVE LEFT";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 210, titleSafeArea.Y + 581), ColorCycler.WilliamsUltra);

                message = "MOVE RIGHT";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 23, titleSafeArea.Y + 581), ColorCycler.WilliamsUltra);

                // The blank spaces in the string leave room for the button icon. The icon is drawn
                // at fixed x 597 and one pixel lower than the text, so it must be moved if the
                // message or font changes.
                message = "PRESS    TO CONFIRM";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 610), ColorCycler.BluePulse);
                batch.Draw(buttonA, hudLocation + new Vector2(597, titleSafeArea.Y + 611), Color.White);

                // Same layout as the confirm line, 30 pixels lower, with buttonB in the gap.
                message = "PRESS    TO GO BACK";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 640), ColorCycler.BluePulse);
                batch.Draw(buttonB, hudLocation + new Vector2(597, titleSafeArea.Y + 641), Color.White);
                
                
            
            // Ends the batch, which submits every queued draw of this frame.
            batch.End();
            
        }

        /// <summary>
        /// Maps a 1-based level number to its stage's preview texture, five consecutive levels per
        /// stage: 1 to 5 give stage 1, 6 to 10 stage 2, and so on up to 26 to 30 for stage 6.
        /// </summary>
        private Texture2D GetStagePreviewTexture(int selectedLevel)
        {
            // Stays null if no case below matches.
            Texture2D stagePreview = null;
            int modifier = selectedLevel - 1;

            // Clamps input of 0 or below to the first level, so it maps to stage 1.
            if (modifier < 0)
            {
                modifier = 0;
            }

            // Writes the shared stageNumber field, not a local, so every call while drawing
            // previews overwrites it. For example, 17 gives modifier 16, and 16 / 5 + 1 gives
            // stage 4. Level 31 would give stage 7, which matches no case.
            stageNumber = (modifier / 5) + 1;

            // Only stages 1 to 6 have cases. Any other stageNumber returns null, which the draw
            // code avoids by routing index 30 to survivalPreview.
            switch (stageNumber)
            {
                case 1:
                    {
                        stagePreview = stage1Preview;
                        break;
                    }
                case 2:
                    {
                        stagePreview = stage2Preview;
                        break;
                    }
                case 3:
                    {
                        stagePreview = stage3Preview;
                        break;
                    }
                case 4:
                    {
                        stagePreview = stage4Preview;
                        break;
                    }
                case 5:
                    {
                        stagePreview = stage5Preview;
                        break;
                    }
                case 6:
                    {
                        stagePreview = stage6Preview;
                        break;
                    }
            }

            return stagePreview;
        }
    }
}
