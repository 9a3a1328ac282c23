#region File Description
//-----------------------------------------------------------------------------
// HomingMine.cs
// 
// 
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// HomingMine is a one-hit enemy that flies straight at Target and detonates once it is within
    /// 150 units. It starts directly in CHASING and starts its own drone cue during construction.
    /// ShutUp pauses that cue, the next Update resumes it, and Dispose stops and releases it. On
    /// detonation it marks itself for deletion and spawns an explosion sprite, shrapnel, a sound,
    /// screen shake and gamepad rumble through the game engine and its level.
    /// </summary>
    public class HomingMine : Enemy
    {
        #region Fields and Properties

        GameEngine gameReference;
        /// <summary>
        /// One cue per mine, fetched in the constructor and stopped and disposed in Dispose.
        /// </summary>
        public Cue droneSound;
        #endregion
        #region Constructors

        public HomingMine(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, false, true)
        {
            // A null hitPoints gives the mine a single hit point.
            if (hitPoints.HasValue)
                HitPoints = hitPoints;
            else
                HitPoints = 1;

            BaseHitPoints = HitPoints;

            // Copies the current MaxSpeed into BaseSpeed as the mine's baseline speed.
            BaseSpeed = MaxSpeed;
            Type = "Homing Pod";
            Immune = false;
            // Set directly, so the mine begins in the homing state.
            currentState = State.CHASING;
            this.gameReference = gameReference;
            droneSound = GameEngine.soundBank.GetCue("HomingPulse");
            if (!droneSound.IsPlaying)
            {
                droneSound.Play();
            }
        }

        #endregion
        
        #region Update and Draw

        public override void Dispose()
        {
            if (droneSound != null)
            {
                // An immediate stop ends the drone as soon as the mine is disposed, instead of
                // letting the cue play out as authored.
                droneSound.Stop(AudioStopOptions.Immediate);
                droneSound.Dispose();
            }
        }

        public override void ShutUp()
        {
            // Lasts only until the next Update call, which resumes any paused cue.
            droneSound.Pause();
        }

        public override void Update(GameTime gameTime)
        {
            if(droneSound.IsPaused) droneSound.Resume();
            switch (currentState)
            {
                case State.CHASING:
                    {
                        Vector2 toTarget = Target - pos;
                        toTarget.Normalize();
                        vel = toTarget * MaxSpeed;

                        // This is the same distance as before normalising. For example, a mine at
                        // (0,0) with its target at (90,120) has a length of exactly 150, which is
                        // not less, so it keeps flying for another update.
                        Vector2 distanceFromTarget = pos - Target;
                        float length = distanceFromTarget.Length();
                        
                        if (length < 150f)
                        {
                            // When the mine is updated through EnemyList, it is disposed and
                            // removed right after this Update returns, so the detonation block
                            // runs once per mine.
                            markedForDeletion = true;

                            // The 64x64 frame with its pivot at (32,32) centres the explosion on
                            // the mine's position.
                            Sprite explosion = new Sprite(gameReference.explosionSheet, new Rectangle(0, 0, 64, 64),
                                new Vector2(32f, 32f), pos, null, null, null, null, 0f, Color.White, SpriteEffects.None, null);
                            Animation explosionAnim = new Animation(gameReference.explosionSheet.Width, gameReference.explosionSheet.Height, 46, 0, 0);
                            explosionAnim.FramesPerSecond = 92;
                            // Plays forward and back once and is flagged KillOnComplete.
                            explosionAnim.AnimationType = Animation.animationType.PING_PONG_ONCE;
                            explosionAnim.KillOnComplete = true;
                            explosion.Animations.Add(0, explosionAnim);
                            explosion.CurrentAnimation = 0;
                            gameReference.level.explosions.Add(explosion);
                            gameReference.level.ShrapnelBath(gameReference.enemyShot, new Vector2(pos.X, pos.Y), 8, "WILLIAMS_ULTRA");

                            GameEngine.soundBank.PlayCue("MineExplosion");

                            // Starts the level's quake timer at 20 and rumbles the player's
                            // gamepad.
                            gameReference.level.screenQuakeTimer = 20;
                            gameReference.level.player.GamepadRumble(0.55f, 0.35f);
                        }
                        
                        break;
                    }
            }

            base.Update(gameTime);
        }
        #endregion
    }
}
