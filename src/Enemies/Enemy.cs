/*
 * Base enemy built on Sprite. It holds a state value, hit points with a saved starting count,
 * score, speed and a Target position that subclasses steer toward. Materialize swaps the sprite
 * for a chunk emitter and makes the enemy immune. Update and Draw then go to the emitter instead
 * of the sprite until the emitter finishes. After that the enemy takes its defaultState and can be
 * hit again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    /// <summary>
    /// The base of every enemy: its state, hit points, score, speed and materialization
    /// </summary>
    public class Enemy : Sprite
    {
        public enum State
        {
            IDLE, CHASING, EVADING, WANDERING, SHOOTING, CHARGING, STOMPING, PATROLLING, EXPLODING,
            MATERIALIZING, DEMATERIALIZING, TELEPORTING, TELEPORTING_IN, TELEPORTING_OUT
        }

        /// <summary>
        /// currentState drives Update, Draw and the steering switches in subclasses. defaultState
        /// is where materializing ends, so if nothing sets it the enemy lands in IDLE, the enum's
        /// first value.
        /// </summary>
        public State currentState;
        public State defaultState;

        protected ChunkEmitter materializer;
        private bool materializeRandom;

        /// <summary>
        /// Nullable so subclasses can tell whether a count was passed. BaseHitPoints keeps the
        /// starting value that Reset restores.
        /// </summary>
        public int? HitPoints { get; set; }
        protected int? BaseHitPoints { get; set; }
        public int PointValue { get; set; }
        public string Type { get; set; }
        public float MaxSpeed { get; set; }
        public float BaseSpeed { get; set; }
        public Vector2 Target { get; set; }
        public bool Immune { get; set; }
        public bool IsBoss { get; set; }

        public SpriteList BulletList = new SpriteList();

        public Enemy(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot,
                     float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints,
                     bool materializeRandom, bool spawnImmediately)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius)
        {
            HitPoints = hitPoints;
            BaseHitPoints = hitPoints;
            this.materializeRandom = materializeRandom;
        }

        /// <summary>
        /// Assembles the enemy from chunks; it is immune until they are in place
        /// </summary>
        public void Materialize()
        {
            // Built from the current texture frame at the current pos, so position must be set
            // before calling. materializeRandom chooses EXPLODE_RANDOM over EXPLODE_UNIFORM.
            materializer = new ChunkEmitter(materializeRandom ? ChunkEmitter.ChunkEffect.EXPLODE_RANDOM : ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM,
                GameEngine.gameBounds, texture, frameRect, pos, 0.45f, 4, false, false, true, true, false);
            currentState = State.MATERIALIZING;
            Immune = true;
        }

        /// <summary>
        /// Brings the enemy back to life when the level restarts
        /// </summary>
        public virtual void Reset()
        {
            // Only hit points are restored here; state, position and velocity stay as they are
            // unless an override handles them.
            HitPoints = BaseHitPoints;
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Silences the enemy's sounds while the game is paused
        /// </summary>
        public virtual void ShutUp()
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (currentState == State.MATERIALIZING && materializer != null)
            {
                // While materializing, only the emitter advances, by elapsed seconds. The return
                // below skips base.Update for all of these frames.
                materializer.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                if (materializer.markedForDeletion)
                {
                    // The emitter flagging itself for deletion means assembly is done. Immunity
                    // ends and defaultState takes over, so base.Update runs from the next frame.
                    Immune = false;
                    currentState = defaultState;
                }
                return;
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The chunks are drawn instead of the sprite while the enemy assembles.
            if (currentState == State.MATERIALIZING && materializer != null)
                materializer.Draw(spriteBatch);
            else
                base.Draw(spriteBatch);
        }
    }
}
