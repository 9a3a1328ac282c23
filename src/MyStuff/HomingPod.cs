/*
 * Drives an enemy that starts chasing at once and, on every update, steers straight at Target at
 * full MaxSpeed while holding its own droning sound cue. The constructor sets the state to CHASING
 * without calling Materialize and starts the cue. ShutUp pauses the cue, Update resumes it, and
 * Dispose stops and releases it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Every_Other_Shooter
{
    public class HomingPod : Enemy
    {
        GameEngine gameReference;
        public Cue droneSound;

        public HomingPod(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot,
                      float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, false, true)
        {
            if (hitPoints != null) { this.HitPoints = hitPoints; }
            else { this.HitPoints = 1; }
            this.BaseHitPoints = this.HitPoints;

            // BaseSpeed records MaxSpeed as the base constructor left it.
            this.BaseSpeed = this.MaxSpeed;
            this.Type = "Homing Pod";
            this.Immune = false;

            this.currentState = Enemy.State.CHASING;

            this.gameReference = gameReference;

            // SoundBank.GetCue returns a new cue instance, so each pod can stop or pause its own
            // sound.
            this.droneSound = GameEngine.soundBank.GetCue("HomingPulse");
            if (!droneSound.IsPlaying)
            {
                droneSound.Play();
            }
        }
        public override void Dispose()
        {
            if (droneSound != null)
            {
                droneSound.Stop(AudioStopOptions.Immediate);
                droneSound.Dispose();
            }
        }
        public override void ShutUp()
        {
            // The pause lasts only until the next Update, which resumes any paused cue.
            droneSound.Pause();
        }
        public override void Update(GameTime gameTime)
        {
            if (droneSound.IsPaused)
            {
                droneSound.Resume();
            }
            
            switch (currentState)
            {
                case State.CHASING:
                    // Velocity is recomputed on every update, so the pod turns instantly to follow
                    // a moving Target.
                    Vector2 direction = Target - pos;
                    direction.Normalize();
                    vel = direction * this.MaxSpeed;
                    break;
            }
            base.Update(gameTime);
        }
    }
}
