/*
 * A collectible that materializes through a chunk effect and sits on the playfield until its
 * Duration runs out. Once collected, it flies toward a fixed screen point, where it pays out
 * points and bursts into a final effect. Update advances a timeout, runs the per-state behaviour
 * and finally the base Sprite update. Draw shows the materializer while materializing; otherwise
 * it draws the pickup, hiding it on alternate blink phases during the warning. currentState and
 * pickupType are public fields the constructor does not set, so they start as MATERIALIZING and
 * SMART_BOMB until assigned.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Every_Other_Shooter
{
    public class Pickup : Sprite
    {
        public enum CurrentState
        {
            MATERIALIZING, TIME_OUT_WARNING, IDLE, DEMATERIALIZING, COLLECTED
        }

        public enum PickupType 
        {
            SMART_BOMB, CRYSTAL, KEY, SLOW_DOWN
        }
        public CurrentState currentState;
        public PickupType pickupType;
        /// <summary>
        /// Seconds the pickup lasts. Left at 0, the warning starts on the first update and the
        /// first positive elapsed time flags deletion.
        /// </summary>
        private float duration;
        private int pointValue;
        /// <summary>
        /// Defaults to false; in this class it is only ever cleared, after materialization
        /// finishes.
        /// </summary>
        private bool immune;
        private ChunkEmitter materializer;
        private Level levelReference;   
        /// <summary>
        /// Seconds counted toward Duration.
        /// </summary>
        private float timer;
        private float blinkTimer;
        private bool blink;
        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        public int PointValue
        {
            get { return pointValue; }
            set { pointValue = value; }
        }

        public bool Immune
        {
            get { return immune; }
            set { immune = value; }
        }
        /// <summary>
        /// Blink half-period in milliseconds: 100 normally, 50 in the last two seconds.
        /// </summary>
        private float blinkRate = 100f;
        public Pickup(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos,
                Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth,
                Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, Level level)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius)
        {
            // Built from the texture, frame and position the pickup has at construction. Update
            // advances it only while the state is MATERIALIZING.
            this.materializer = new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM, GameEngine.gameBounds, this.texture, this.frameRect, this.pos, 0.45f, 4, false, false, true, true, false);
            this.levelReference = level;
        }

        public override void Update(GameTime gameTime)
        {
            Vector2 dir;
            Vector2 targetVector = new Vector2();
            targetVector.X = 200;
            targetVector.Y = 75;
            // Keys and crystals stop timing out once collected. Smart bombs and slow-downs keep
            // counting in every state, COLLECTED included.
            if ((this.pickupType == Pickup.PickupType.KEY && this.currentState != CurrentState.COLLECTED) ||
                this.pickupType == Pickup.PickupType.CRYSTAL && this.currentState != CurrentState.COLLECTED ||
                this.pickupType == Pickup.PickupType.SMART_BOMB || this.pickupType == Pickup.PickupType.SLOW_DOWN)
            {
                this.timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Worked example with Duration 12: past 8 s the state becomes TIME_OUT_WARNING,
                // past 10 s the blink half-period drops to 50 ms, and past 12 s the pickup is
                // flagged for deletion. The assignment replaces whatever state was current,
                // MATERIALIZING included.
                if (this.timer > this.duration - 4)
                {
                    this.currentState = Pickup.CurrentState.TIME_OUT_WARNING;
                }
                if (this.timer > this.duration - 2)
                {
                    this.blinkRate = 50;
                }
                if (this.timer > this.duration)
                {
                    this.markedForDeletion = true;
                }
            }

            // Blink toggles in every state, but only drawing in the warning state reads it.
            this.blinkTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (this.blinkTimer > this.blinkRate)
            {
                this.blinkTimer = 0;
                this.blink = !this.blink;
            };
            switch (this.currentState)
            {
                case Pickup.CurrentState.MATERIALIZING:
                    {
                        this.materializer.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                        break;
                    }
                case Pickup.CurrentState.COLLECTED:
                    {
                        // The velocity is a unit vector toward the fixed point (200, 75) scaled by
                        // 20. It is recomputed each frame, so the path bends as the position
                        // changes.
                        dir = targetVector - this.pos;
                        dir.Normalize();
                        this.vel = dir * 20;
                        // Arrival needs the truncated Y at or above 75 and the truncated X within
                        // 20 of 200, that is 180 to 220. Only then is the pickup stopped, deleted
                        // and scored.
                        if ((int)this.pos.Y <= (int)targetVector.Y)
                        {
                            if ((int)this.pos.X <= (int)targetVector.X + 20 && (int)this.pos.X >= (int)targetVector.X - 20)
                            {
                                this.vel = Vector2.Zero;
                                this.markedForDeletion = true;
                                if (this.pickupType == Pickup.PickupType.CRYSTAL)
                                {
                                    // Crystals burst into 50 glowing particles living 5 seconds,
                                    // bounded by the full 1280x720 screen rather than gameBounds.
                                    this.levelReference.particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION,
                                    new Rectangle(0, 0, 1280, 720), this.levelReference.gameEngine.particle, this.levelReference.gameEngine.smallGlow, this.pos, 5,
                                        50, null, true));
                                }
                                else
                                {
                                    // Other types split into two chunk effects that slash in
                                    // opposite directions.
                                    this.levelReference.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.LEFT_SLASH, new Rectangle(0, 0, 1280, 720), this.texture, this.frameRect,
                                        this.pos, 2, 2, true, false, false, true, true));
                                    this.levelReference.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.RIGHT_SLASH, new Rectangle(0, 0, 1280, 720), this.texture, this.frameRect,
                                        this.pos, 2, 2, true, false, false, true, true));
                                }
                                GameEngine.soundBank.PlayCue("Thumping");
                                // Points reach the engine score only on arrival at the target, not
                                // when the state first becomes COLLECTED.
                                this.levelReference.gameEngine.playerScore += this.PointValue;
                            }
                        }
                        break;
                    }
            }
            // Clears Immune once the materializer has flagged itself done. The state is not
            // advanced here, so this runs on every later update while it stays MATERIALIZING.
            if (this.materializer.markedForDeletion && this.currentState == Pickup.CurrentState.MATERIALIZING)
            {
                this.Immune = false;
            }
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // While materializing, only the chunk effect is drawn, never the pickup sprite itself.
            if (this.currentState == Pickup.CurrentState.MATERIALIZING)
            {
                this.materializer.Draw(spriteBatch);
                
            }
            else
            {
                // Smart bombs, keys and slow-downs draw the whole texture (null source rectangle)
                // at a whole-pixel position, tinted by type: WilliamsStandard[1] for keys, [4] for
                // slow-downs, [7] for smart bombs. Crystals use the base Sprite drawing instead.
                switch (this.pickupType)
                {
                    case Pickup.PickupType.SMART_BOMB:
                    case Pickup.PickupType.KEY:
                    case Pickup.PickupType.SLOW_DOWN:
                        {
                            // In the warning state the sprite is skipped whenever blink is true,
                            // which makes it flash; in other states it is drawn every frame.
                            if (this.currentState == Pickup.CurrentState.TIME_OUT_WARNING)
                            {
                                if (!this.blink)
                                {
                                    if (this.pickupType == Pickup.PickupType.KEY)
                                    {
                                        spriteBatch.Draw(this.texture, new Vector2((int)this.pos.X, (int)this.pos.Y), null,
                                            ColorCycler.WilliamsStandard[1], this.rot, this.pivot, this.scale,
                                            this.spriteFlip, this.depth);
                                    }
                                    else
                                    {
                                        if (this.pickupType == Pickup.PickupType.SLOW_DOWN)
                                        {
                                            spriteBatch.Draw(this.texture, new Vector2((int)this.pos.X, (int)this.pos.Y), null,
                                                ColorCycler.WilliamsStandard[4], this.rot, this.pivot, this.scale,
                                                this.spriteFlip, this.depth);
                                        }
                                        else
                                        {
                                            if (this.pickupType == Pickup.PickupType.SMART_BOMB)
                                            {
                                                spriteBatch.Draw(this.texture, new Vector2((int)this.pos.X, (int)this.pos.Y), null,
                                                    ColorCycler.WilliamsStandard[7], this.rot, this.pivot, this.scale,
                                                    this.spriteFlip, this.depth);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (this.pickupType == Pickup.PickupType.KEY)
                                {
                                    spriteBatch.Draw(this.texture, new Vector2((int)this.pos.X, (int)this.pos.Y), null,
                                        ColorCycler.WilliamsStandard[1], this.rot, this.pivot, this.scale,
                                        this.spriteFlip, this.depth);
                                }
                                else
                                {
                                    if (this.pickupType == Pickup.PickupType.SLOW_DOWN)
                                    {
                                        spriteBatch.Draw(this.texture, new Vector2((int)this.pos.X, (int)this.pos.Y), null,
                                            ColorCycler.WilliamsStandard[4], this.rot, this.pivot, this.scale,
                                            this.spriteFlip, this.depth);
                                    }
                                    else
                                    {
                                        if (this.pickupType == Pickup.PickupType.SMART_BOMB)
                                        {
                                            spriteBatch.Draw(this.texture, new Vector2((int)this.pos.X, (int)this.pos.Y), null,
                                                ColorCycler.WilliamsStandard[7], this.rot, this.pivot, this.scale,
                                                this.spriteFlip, this.depth);
                                        }
                                    }
                                }
                            }

                            break;
                        }

                    case Pickup.PickupType.CRYSTAL:
                        {
                            // Crystals follow the same warning-blink rule but draw through the
                            // base Sprite.
                            if (this.currentState == Pickup.CurrentState.TIME_OUT_WARNING)
                            {
                                if (!this.blink)
                                {
                                    base.Draw(spriteBatch);
                                }
                            }
                            else
                            {
                                base.Draw(spriteBatch);
                            }
                            break;
                        }
                }
            }
        }


    }
}
