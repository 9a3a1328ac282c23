/*
 * Runs one frame of a timed screen that fills in a roster of fifteen enemy types, one per second,
 * and then hands control to the instructions screen. The attractTimer field is counted down by
 * each call, and its whole-second value chooses which single branch of the else-if chain runs on
 * that frame. Each branch builds one enemy into its own field, gives it a looping animation stored
 * under key 0, and adds it to enemyScoreList. The enemies sit on a fixed grid of three rows (y =
 * 205, 350, 495) and five columns (x = 130, 385, 645, 905, 1150), filled left to right, top row
 * first. enemyScoreList.Update is called at the end of every call, whichever branch ran.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Every_Other_Shooter
{
    public partial class GameEngine : Game
    {

        private void UpdateEnemiesScreen(GameTime gameTime)
        {
            // ElapsedGameTime is the time since the previous update, so the countdown runs in real
            // seconds whatever the frame rate; at 60 frames per second each call takes off about
            // 0.0167.
            attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;
            // Checking for at most zero rather than exactly zero is needed because the timer falls
            // by fractional steps and will pass below zero rather than land on it.
            if (attractTimer <= 0)
            {
                // The countdown is set back to 20 seconds before leaving, so the field already
                // holds a fresh value the next time this screen's update runs.
                attractTimer = 20;
                // Every enemy on the list is flagged rather than removed here; the flag is set
                // before the list's Update call at the end of this method, which still runs on
                // this frame.
                foreach (Enemy e in (this.enemyScoreList))
                {
                    e.markedForDeletion = true;
                }
                // charCounter and message1Done are both put back to their starting values before
                // the state change, so whatever reads them on the next screen begins from a
                // counter of 1 and an unfinished first message.
                charCounter = 1;
                message1Done = false;
                // After this call the game state is the instructions screen, so the spawning
                // branches below are not reached on this frame.
                SetGameState(GameState.INSTRUCTIONS_SCREEN);
            }
            else if ((int)attractTimer == 29)
            {
                // The cast truncates toward zero, so any timer value from 29.0 up to just under 30
                // gives 29; that window spans many frames, and the Contains check stops a new mine
                // from being built and added on each of them. A new mine is made only while the
                // current field value is not on the list.
                if (!enemyScoreList.Contains(mine))
                {
                    // The mine goes in the top row, first column. Its origin of (18, 18) is half
                    // of the 36 by 36 source rectangle, so the sprite is placed and turned about
                    // its centre.
                    mine = new Mine(
                        mineSheet,
                        new Rectangle(0, 0, 36, 36),//Source Rectangle
                        new Vector2(18, 18),//origin
                        new Vector2(130, 205),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        this.level, //enemyList
                        false,//isHit
                        null);
                    // The Animation is given the whole sheet's width and height plus a per-enemy
                    // value and two zeros; each enemy below repeats this pattern with its own
                    // sheet and values.
                    Animation anim = new Animation(mineSheet.Width, mineSheet.Height, 36, 0, 0);
                    anim.FramesPerSecond = 30;
                    // The animation is stored under key 0 and then chosen as the current one, so
                    // the key set in CurrentAnimation matches the key just added.
                    mine.Animations.Add(0, anim);
                    mine.CurrentAnimation = 0;
                    // Once the mine is on the list, the Contains check above is false for the rest
                    // of the 29 window, so it is added only once.
                    enemyScoreList.Add(mine);
                }
            }

            else if ((int)attractTimer == 28)
            {
                if (!enemyScoreList.Contains(sparky))
                {
                    // At second 28 Sparky is placed in the top row, second column, with the same
                    // 36 by 36 frame and centred origin as the mine.
                    sparky = new Sparky(
                        sparkySheet,
                        new Rectangle(0, 0, 36, 36),//Source Rectangle
                        new Vector2(18, 18),//origin
                        new Vector2(385, 205),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        false,//is hit
                        this.level);//EnemyList
                    Animation anim = new Animation(sparkySheet.Width, sparkySheet.Height, 9, 0, 0);
                    anim.FramesPerSecond = 15;
                    sparky.Animations.Add(0, anim);
                    sparky.CurrentAnimation = 0;
                    // Sparky and Cockroach are the only enemies here that get an explicit default
                    // state, both set to IDLE.
                    sparky.defaultState = Enemy.State.IDLE;
                    enemyScoreList.Add(sparky);
                }
            }
            else if ((int)attractTimer == 27)
            {
                if (!enemyScoreList.Contains(cockroach))
                {
                    // Cockroach fills the top row's third column. Its rotation argument is
                    // MathHelper.ToRadians(360 / 4); integer division gives 90 first, so it starts
                    // turned a quarter turn, about 1.5708 radians.
                    cockroach = new Cockroach(
                        cockroachSheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(645, 205),//position
                        null,//velocity
                        null,//force
                        MathHelper.ToRadians(360 / 4),//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        this);//enemylist
                    Animation anim = new Animation(cockroachSheet.Width, cockroachSheet.Height, 4, 0, 0);
                    anim.FramesPerSecond = 15;
                    cockroach.Animations.Add(0, anim);
                    cockroach.CurrentAnimation = 0;
                    cockroach.defaultState = Enemy.State.IDLE;
                    enemyScoreList.Add(cockroach);
                }
            }

            else if ((int)attractTimer == 26)
            {
                if (!enemyScoreList.Contains(phobos))
                {
                    // Phobos fills the top row's fourth column; its 40 by 42 frame gives a centred
                    // origin of (20, 21).
                    phobos = new Phobos(
                        phobosSheet,
                        new Rectangle(0, 0, 40, 42),//Source Rectangle
                        new Vector2(20, 21),//origin
                        new Vector2(905, 205),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false);//markedfordeletion
                    Animation anim = new Animation(phobosSheet.Width, phobosSheet.Height, 6, 0, 0);
                    anim.FramesPerSecond = 15;
                    phobos.Animations.Add(0, anim);
                    phobos.CurrentAnimation = 0;
                    enemyScoreList.Add(phobos);
                }
            }
            else if ((int)attractTimer == 25)
            {
                if (!enemyScoreList.Contains(impaler))
                {
                    // Impaler ends the top row in the fifth column at second 25. It is given the
                    // HORIZONTAL_BOTTOM orientation and null for its target position, enemy list
                    // and level arguments.
                    impaler = new Impaler(
                        impalerSheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(1150, 205),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        Impaler.Orientation.HORIZONTAL_BOTTOM,//orientation
                        null,//targetPosition
                        null,//enemyList
                        null);//level
                    Animation anim = new Animation(impalerSheet.Width, impalerSheet.Height, 4, 0, 0);
                    anim.FramesPerSecond = 25;
                    impaler.Animations.Add(0, anim);
                    impaler.CurrentAnimation = 0;
                    enemyScoreList.Add(impaler);
                }
            }
            else if ((int)attractTimer == 24)
            {
                if (!enemyScoreList.Contains(demon))
                {
                    // Demon starts the second row, first column, at second 24; its frame is 40 by
                    // 28, so the centred origin is (20, 14) rather than a square one.
                    demon = new Demon(
                        demonSheet,
                        new Rectangle(0, 0, 40, 28),//Source Rectangle
                        new Vector2(20, 14),//origin
                        new Vector2(130, 350),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        this);
                    Animation anim = new Animation(demonSheet.Width, demonSheet.Height, 4, 0, 0);
                    anim.FramesPerSecond = 15;
                    demon.Animations.Add(0, anim);
                    demon.CurrentAnimation = 0;
                    enemyScoreList.Add(demon);
                }
            }
            else if ((int)attractTimer == 23)
            {
                if (!enemyScoreList.Contains(frenzy))
                {
                    // Frenzy, in the second row's second column, starts at rotation 0 with a
                    // rotational velocity of -0.2 and is the only enemy here drawn on layer 1
                    // instead of 0.
                    frenzy = new Frenzy(
                        frenzySheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(385, 350),//position
                        null,//velocity
                        null,//force
                        0,//rotation
                        -0.2f,//rotational velocity
                        1,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        this);
                    Animation anim = new Animation(frenzySheet.Width, frenzySheet.Height, 18, 0, 0);
                    anim.FramesPerSecond = 15;
                    frenzy.Animations.Add(0, anim);
                    frenzy.CurrentAnimation = 0;
                    enemyScoreList.Add(frenzy);
                }
            }
            else if ((int)attractTimer == 22)
            {
                if (!enemyScoreList.Contains(dingbot))
                {
                    // Dingbot fills the second row's third column at second 22, with a null target
                    // position and the engine itself as its last argument.
                    dingbot = new Dingbot(
                        dingbotSheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(645, 350),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        null,//target position
                        this);
                    Animation anim = new Animation(dingbotSheet.Width, dingbotSheet.Height, 5, 0, 0);
                    // At 4 frames per second Dingbot's animation is the slowest on this screen;
                    // the others run at 10 to 30.
                    anim.FramesPerSecond = 4;
                    dingbot.Animations.Add(0, anim);
                    dingbot.CurrentAnimation = 0;
                    enemyScoreList.Add(dingbot);
                }
            }
            else if ((int)attractTimer == 21)
            {
                if (!enemyScoreList.Contains(negatron))
                {
                    // Negatron, in the second row's fourth column, is the only enemy here given a
                    // z of 32; all the others use 1.
                    negatron = new Negatron(
                        negatronSheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(905, 350),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        32,//z
                        false,//markedfordeletion
                        null,//target position
                        this.level);
                    Animation anim = new Animation(negatronSheet.Width, negatronSheet.Height, 4, 0, 0);
                    anim.FramesPerSecond = 10;
                    negatron.Animations.Add(0, anim);
                    negatron.CurrentAnimation = 0;
                    enemyScoreList.Add(negatron);
                }

            }
            else if ((int)attractTimer == 20)
            {
                if (!enemyScoreList.Contains(martyr))
                {
                    // Martyr ends the second row at second 20, taking null for both its target
                    // position and its last argument.
                    martyr = new Martyr(
                        martyrSheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(1150, 350),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        null,//target position
                        null);
                    Animation anim = new Animation(martyrSheet.Width, martyrSheet.Height, 4, 0, 0);
                    anim.FramesPerSecond = 10;
                    martyr.Animations.Add(0, anim);
                    martyr.CurrentAnimation = 0;
                    enemyScoreList.Add(martyr);
                }

            }
            else if ((int)attractTimer == 19)
            {
                if (!enemyScoreList.Contains(cyclone))
                {
                    // Cyclone starts the third row at second 19, in the first column; its extra
                    // false argument comes before the engine reference.
                    cyclone = new Cyclone(
                        cycloneSheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(130, 495),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        false,
                        this);
                    Animation anim = new Animation(cycloneSheet.Width, cycloneSheet.Height, 7, 0, 0);
                    anim.FramesPerSecond = 15;
                    cyclone.Animations.Add(0, anim);
                    cyclone.CurrentAnimation = 0;
                    enemyScoreList.Add(cyclone);
                }

            }
            else if ((int)attractTimer == 18)
            {
                if (!enemyScoreList.Contains(probot))
                {
                    // Probot fills the third row's second column at second 18.
                    probot = new Probot(
                        probotSheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(385, 495),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        this);
                    Animation anim = new Animation(probotSheet.Width, probotSheet.Height, 6, 0, 0);
                    anim.FramesPerSecond = 15;
                    probot.Animations.Add(0, anim);
                    probot.CurrentAnimation = 0;
                    enemyScoreList.Add(probot);
                }

            }
            else if ((int)attractTimer == 17)
            {
                if (!enemyScoreList.Contains(hypercube))
                {
                    // Hypercube, in the third row's third column, uses the same 36 by 36 frame as
                    // the mine and spins with a rotational velocity of 0.1, the opposite sign to
                    // Frenzy's -0.2.
                    hypercube = new Hypercube(
                        hypercubeSheet,
                        new Rectangle(0, 0, 36, 36),//Source Rectangle
                        new Vector2(18, 18),//origin
                        new Vector2(645, 495),//position
                        null,//velocity
                        null,//force
                        0,//rotation
                        0.1f,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false);
                    Animation anim = new Animation(hypercubeSheet.Width, hypercubeSheet.Height, 36, 0, 0);
                    anim.FramesPerSecond = 30;
                    hypercube.Animations.Add(0, anim);
                    hypercube.CurrentAnimation = 0;
                    enemyScoreList.Add(hypercube);
                }

            }
            else if ((int)attractTimer == 16)
            {
                if (!enemyScoreList.Contains(chaosmonger))
                {
                    chaosmonger = new Chaosmonger(
                        chaosmongerSheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(905, 495),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        this);
                    // Chaosmonger fills the third row's fourth column at second 16. Its animation
                    // is given a fixed height of 42, which matches its source rectangle height,
                    // instead of the sheet's height used by every other enemy.
                    Animation anim = new Animation(chaosmongerSheet.Width, 42, 4, 0, 0);
                    anim.FramesPerSecond = 15;
                    chaosmonger.Animations.Add(0, anim);
                    chaosmonger.CurrentAnimation = 0;
                    enemyScoreList.Add(chaosmonger);
                }

            }
            else if ((int)attractTimer == 15)
            {
                if (!enemyScoreList.Contains(havoc))
                {
                    // Havoc is the last enemy, placed in the third row's fifth column at second
                    // 15. From 14.99 down to 0 no branch matches, so the full roster of fifteen
                    // stays on screen until the timer runs out.
                    havoc = new Havoc(
                        havocSheet,
                        new Rectangle(0, 0, 42, 42),//Source Rectangle
                        new Vector2(21, 21),//origin
                        new Vector2(1150, 495),//position
                        null,//velocity
                        null,//force
                        null,//rotation
                        null,//rotational velocity
                        0,//layer
                        Color.White,//tint
                        SpriteEffects.None,//effects
                        null,//scale
                        1,//z
                        false,//markedfordeletion
                        false,//hit
                        null,//targetposition
                        this.level);
                    Animation anim = new Animation(havocSheet.Width, havocSheet.Height, 5, 0, 0);
                    anim.FramesPerSecond = 15;
                    havoc.Animations.Add(0, anim);
                    havoc.CurrentAnimation = 0;
                    enemyScoreList.Add(havoc);
                }

            }

            // This runs on every call, including frames where no branch matched and the frame that
            // flags everything for deletion and switches state, so the listed enemies keep
            // animating and updating throughout.
            enemyScoreList.Update(gameTime);
        }
    }
}
