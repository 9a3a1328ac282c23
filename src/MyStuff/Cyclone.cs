/*
 * Drives an enemy that launches cruise missiles at random and, when its timer is active, switches
 * to a new random axis-aligned velocity every few seconds while chasing. Update first sets the
 * firing odds from the difficulty, may spawn a CruiseMissile into the level's enemy list, then
 * advances the direction timer. After that it keeps the sprite inside gameBounds by clamping its
 * position and reversing vel, and finally calls base.Update. RandomDirection, the timer and every
 * bounce all reroll the same duration field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Every_Other_Shooter
{
    public class Cyclone : Enemy
    {
        /// <summary>
        /// Seconds spent on the current direction; it is compared with duration and reset to 0 when
        /// a new direction is picked.
        /// </summary>
        float timer;
        bool timerActive;
        int fireChance;
        /// <summary>
        /// Bounds used by RandomDuration; that method shows the range that results.
        /// </summary>
        int minDuration = 2;
        int maxDuration = 4;

        GameEngine gameReference;

        private float duration;
        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
           
        int direction = -1;
      
        public Cyclone(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot,
                       float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints,
                       bool materializeRandom, bool timerActive, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            if (hitPoints != null) { this.HitPoints = hitPoints; }
            else { this.HitPoints = 1; }
            this.BaseHitPoints = this.HitPoints;

            this.gameReference = gameReference;
            this.timerActive = timerActive;
            this.PointValue = 500;
            this.Materialize();
        }

        /// <summary>
        /// Returns whole seconds from 2 to 4, because the inner Next(4) gives 0 to 3 and so the
        /// exclusive upper bound is 2 to 5. Example: inner 0 gives Next(2, 2), which returns 2;
        /// inner 3 gives Next(2, 5), which returns 2, 3 or 4.
        /// </summary>
        int RandomDuration()
        {
            return GameEngine.random.Next(minDuration, minDuration + GameEngine.random.Next(maxDuration));
        }
        /// <summary>
        /// Sets vel to MaxSpeed along one axis, with each of the four directions chosen by two of
        /// the eight values (1 in 4 each). It also rerolls duration and returns the raw roll of 0
        /// to 7.
        /// </summary>
        int RandomDirection()
        {
            int rand = GameEngine.random.Next(8);

            switch (rand)
            {
                case 0:
                case 7:
                    vel.Y = 0f;
                    vel.X = MaxSpeed;
                    break;
                case 1:
                case 6:
                    vel.Y = 0f;
                    vel.X = -MaxSpeed;
                    break;
                case 2:
                case 5:
                    vel.Y = MaxSpeed;
                    vel.X = 0f;
                    break;
                case 3:
                case 4:
                    vel.Y = -MaxSpeed;
                    vel.X = 0f;
                    break;
            }

            duration = RandomDuration();

            return rand;
        }

        public override void Update(GameTime gameTime)
        {
            // A lower fireChance means more missiles, because a shot needs Next(fireChance) to
            // return 1: the odds per update are 1 in 80 on easy, 1 in 60 on normal and 1 in 40 on
            // hard.
            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY) { fireChance = 80; }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL) { fireChance = 60; }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD) { fireChance = 40; }

            // No missiles while materializing or idle; each missile starts at the cyclone's
            // position and is added to the level's enemy list.
            if (GameEngine.random.Next(fireChance) == 1 && currentState != State.MATERIALIZING && currentState != State.IDLE) 
            {
                CruiseMissile cruiseMissile = new CruiseMissile(
                gameReference.square, new Rectangle(0, 0, 8, 8), new Vector2(4f, 4f), new Vector2(pos.X, pos.Y), null, null,
                null, null, 1f, null, SpriteEffects.None, null, 1, gameReference.level);

                gameReference.level.enemies.Add(cruiseMissile);
                
                GameEngine.soundBank.PlayCue("MissileLaunch");
            }

            switch(currentState)
            {
                case State.CHASING:
                    if (timerActive)
                    {
                        timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (timer > duration)
                        {
                            // RandomDirection has already set duration, and the next line rerolls
                            // it once more.
                            direction = RandomDirection();
                            duration = RandomDuration();
                            timer = 0f;
                        }
                    }
                    break;
            }
                    
            // Each edge check moves the sprite so its edge, half the bounding box from pos, sits
            // back on the boundary, rerolls duration and reverses all of vel. The timer is not
            // reset, so if it already exceeds the new duration the direction changes on the next
            // chasing update.
            if (pos.X - boundingBox.Width / 2 < GameEngine.gameBounds.Left)
            {
                pos.X = GameEngine.gameBounds.Left + boundingBox.Width / 2;
                duration = RandomDuration();
                direction = 0;
                vel = -vel;
            }
            else if (pos.X + boundingBox.Width / 2 > GameEngine.gameBounds.Right)
            {
                pos.X = GameEngine.gameBounds.Right - boundingBox.Width / 2;
                duration = RandomDuration();
                direction = 1;
                vel = -vel;
            }
            if (pos.Y - boundingBox.Height / 2 < GameEngine.gameBounds.Top)
            {
                pos.Y = GameEngine.gameBounds.Top + boundingBox.Height / 2;
                duration = RandomDuration();
                direction = 2;
                vel = -vel;
            }
            else if (pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom)
            {
                pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height / 2;
                duration = RandomDuration();
                direction = 3;
                vel = -vel;
            }
            
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
