/*
 * Runs a teleporting enemy as a state machine that advances once per update. It chases for about
 * four seconds, teleports out, jumps to a random spot and teleports back in. At random moments it
 * breaks off to fire a ring of shrapnel, one shot per call, with the ring size set by game
 * difficulty in the constructor. Animations 1 and 2 gate the teleport states through their
 * completion flags, which this class clears after reading.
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
    public class Chaosmonger : Enemy
    {
        /// <summary>
        /// Supplies the level's shrapnel list and the enemy shot texture when firing, and random
        /// placement when teleporting.
        /// </summary>
        private GameEngine gameReference;
        /// <summary>
        /// Seconds since the last arrival. It grows in every state, including SHOOTING, so time
        /// spent firing counts toward the four-second chase limit.
        /// </summary>
        private float timer;
        /// <summary>
        /// Current firing direction in radians. It is stepped by interval once per shot and reset
        /// to 0 after a full circle.
        /// </summary>
        private float angle = 0;
        private const double fullCircle = Math.PI*2;
        /// <summary>
        /// Angle between successive shots. For example, NORMAL gives 32 shots, about 0.196 radians
        /// apart.
        /// </summary>
        private float interval;
        /// <summary>
        /// Speed of each shot, used as the length of its velocity vector.
        /// </summary>
        private int length;
        private int bulletCount;
     
        public Chaosmonger(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos,
            Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth,
            Color? colour, SpriteEffects? spriteFlip, float? collisionRadius,
            int? hitPoints, bool materializeRandom, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour,
            spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            if (hitPoints != null)
            {
                HitPoints = hitPoints;
            }
            else
            {
                HitPoints = 1;
            }

            BaseHitPoints = HitPoints;            
            PointValue = 850;

            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
            {
                bulletCount = 16;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
            {
                bulletCount = 32;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
            {
                bulletCount = 64;
            }

            interval = (MathHelper.TwoPi / bulletCount);
            length = 350;

            Type = "Chaosmonger";
            this.gameReference = gameReference;

            // Runs after type, hit points and the engine reference are set.
            Materialize();
        }

        public override void Reset()
        {
            // Returns to animation 0 before the base reset runs.
            CurrentAnimation = 0;
            base.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            timer = timer + (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Each update has a 1-in-30 chance to start a burst, but not while materializing,
            // idle, teleporting or already shooting, so a running burst is never restarted.
            if (GameEngine.random.Next(30) == 1 && currentState != State.MATERIALIZING && currentState != State.IDLE
                && currentState != State.SHOOTING && currentState != State.TELEPORTING_IN && currentState != State.TELEPORTING
                && currentState != State.TELEPORTING_OUT)
            {
                // Set before the switch, so the first shot fires on this same update.
                currentState = State.SHOOTING;
            }
            switch (currentState)
            {
                case State.CHASING:
                    Immune = false;

                    if (timer > 4)
                    {
                        currentState = State.TELEPORTING_OUT;
                        // Both teleport animations are rewound so each cycle plays them from frame
                        // 0 before their completion flags are checked.
                        currentAnimation = 1;
                        GameEngine.soundBank.PlayCue("Electric");
                        Animations[1].currentFrame = 0;
                        Animations[2].currentFrame = 0;
                        timer = 0;
                    }

                    break;

                case State.SHOOTING:
                    Immune = false;
                    // The angle advances before the shot, so the first bullet leaves at interval
                    // rather than 0.
                    angle += interval;
                    // The bullet starts 5 units below pos and flies outward along the current
                    // angle at speed length.
                    gameReference.level.shrapnel.Add(new Shrapnel(gameReference.enemyShot, GameEngine.gameBounds, "RGB",
                                                         new Rectangle(0, 0, gameReference.enemyShot.Width, gameReference.enemyShot.Height),
                                                         new Vector2(pos.X, pos.Y+5),
                                                         new Vector2(length * (float)Math.Cos(angle),
                                                                    length * (float)Math.Sin(angle)),
                                                         new Vector2(1, 1), null, null, 0.0f, 6.0f));
                    GameEngine.soundBank.PlayCue("Shot");  

                    // With NORMAL's 32 shots, the angle passes 2π after about 32 updates. The
                    // enemy then resets its angle and returns to chasing.
                    if (angle > fullCircle)
                    {
                        angle = 0;
                        currentState = State.CHASING;
                    }

                    break;

                case State.TELEPORTING_IN:
                    Immune = true;

                    if (Animations[2].AnimationComplete == true)
                    {
                        // Clearing the flag makes the next teleport wait for the animation to play
                        // again.
                        Animations[2].AnimationComplete = false;
                        currentState = State.CHASING;
                        timer = 0;
                        currentAnimation = 0;
                    }

                    break;

                case State.TELEPORTING_OUT:
                    Immune = true;
                    if (Animations[1].AnimationComplete == true)
                    {
                        Animations[1].AnimationComplete = false;
                        currentState = State.TELEPORTING;                       
                    }
                    break;

                case State.TELEPORTING:
                    Immune = true;
                    // TELEPORTING lasts a single update: it moves the enemy while hidden and
                    // immediately starts the arrival animation.
                    pos = gameReference.level.RandomPlacement(42, 44);
                    currentState = State.TELEPORTING_IN;
                    currentAnimation = 2;
                    GameEngine.soundBank.PlayCue("Electric");
                    break;
            }

            base.Update(gameTime);
        }
    }
}
