#region File Description
//-----------------------------------------------------------------------------
// Dingbot.cs
// 
// 
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// Dingbot is an enemy that chases its target while bouncing. In the CHASING state, each update
    /// points its velocity at Target at MaxSpeed and then adds a vertical jump term that climbs by
    /// one per update. When that term reaches 14, the bounce cue plays and animation 1 is shown for
    /// one update. The next update restarts the arc at -14. Movement, drawing and every other state
    /// are left to Enemy.
    /// </summary>
    public class Dingbot : Enemy
    {
        #region Fields and Properties
        public bool IsJumping = true;
        private GameEngine gameReference;
        /// <summary>
        /// Added to vel.Y while IsJumping is true. It starts at 0, so the first arc adds 0..13.
        /// Every later arc adds -14..13 over 28 updates, which sums to -14.
        /// </summary>
        private float jumpSpeed;

        #endregion

        #region Constructors

        public Dingbot(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Texture2D hitMask, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            // A null hitPoints falls back to 8, the same value Reset restores.
            if (hitPoints.HasValue)
                HitPoints = hitPoints;
            else
                HitPoints = 8;

            BaseHitPoints = HitPoints;
            PointValue = 375;

            hitMaskImage = hitMask;

            Type = "Dingbot";

            this.gameReference = gameReference;
            // Called last, once hit points, hit mask, type and the game reference are in place.
            Materialize();
        }

        #endregion

        #region Utility

        public override void Reset()
        {
            // Restores 8 hit points and a MaxSpeed of 2 before handing off to base.Reset, whatever
            // hitPoints the constructor was given.
            HitPoints = 8;
            MaxSpeed = 2f;

            base.Reset();
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            switch (currentState)
            {
                case State.CHASING:
                    {
                        Vector2 toTarget = Target - pos;
                        toTarget.Normalize();
                        vel = toTarget * MaxSpeed;

                        // Trace: with jumpSpeed at -14 the update adds -14 to vel.Y, then -13, and
                        // so on. After the update that adds 13, jumpSpeed reaches 14 and the arc
                        // ends.
                        if (IsJumping)
                        {
                            currentAnimation = 0;
                            vel.Y += jumpSpeed;
                            jumpSpeed++;
                            if (jumpSpeed >= 14f)
                            {
                                IsJumping = false;
                                currentAnimation = 1;

                                GameEngine.soundBank.PlayCue("AngryBounce");
                            }
                        }
                        else
                        {
                            // One update passes with no jump term added, and then the arc restarts
                            // from -14.
                            IsJumping = true;
                            jumpSpeed = -14f;
                        }
                        break;
                    }
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
        #endregion
    }
}
