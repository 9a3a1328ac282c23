using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    /// <summary>
    /// Splits a sprite frame into square chunks. Each chunk moves in a straight line, at home +
    /// velocity × time, over lifeTime seconds.
    /// </summary>
    public class ChunkEmitter
    {
        public enum ChunkEffect
        {
            EXPLODE_RANDOM, EXPLODE_UNIFORM, HORIZONTAL_SLICE, VERTICAL_SLICE, LEFT_SLASH, RIGHT_SLASH, PLAYER_IMPLODE
        };

        // one square piece of the sprite's frame
        private class Chunk
        {
            public Rectangle source;    // piece of the texture
            public Vector2 home;        // top left on screen when the sprite is whole
            public Vector2 velocity;    // outward speed in pixels per second
            public float spin;          // radians per second

            public Chunk(Rectangle source, Vector2 home, Vector2 velocity, float spin)
            {
                this.source = source;
                this.home = home;
                this.velocity = velocity;
                this.spin = spin;
            }
        }

        private const int maxChunksPerSide = 32;
        private const float speed = 200f;
        private ChunkEffect effect;
        private Rectangle bounds;
        private Texture2D texture;
        private List<Chunk> chunks = new List<Chunk>();
        public bool markedForDeletion;
        private float lifeTime;
        private float age;
        private bool fadeOut;       // chunks fade away over their life
        private bool implode;       // run backwards: chunks fly in and assemble the sprite
        private bool clipToBounds;  // chunks outside bounds are not drawn
        private Random random = new Random();

        // fadeOut: true for deaths and pickup collection
        // unusedFlag: false at every call site, so it has no meaning here
        // reverse: true only for the materialize calls, chunks fly in to the sprite at position
        // clipToBounds: true at every call site, chunks that leave bounds are dropped
        // spin: true for Toby's death and pickup collection, chunks tumble as they fly
        public ChunkEmitter(ChunkEffect effect, Rectangle bounds, Texture2D texture, Rectangle frameRect,
                Vector2 position, float lifeTime, int chunkSize, bool fadeOut, bool unusedFlag,
                bool reverse, bool clipToBounds, bool spin)
        {
            this.effect = effect;
            this.bounds = bounds;
            this.texture = texture;
            this.lifeTime = lifeTime;
            this.fadeOut = fadeOut;
            // PLAYER_IMPLODE always runs backwards, whatever reverse says.
            this.implode = reverse || effect == ChunkEffect.PLAYER_IMPLODE;
            this.clipToBounds = clipToBounds;

            // keep big frames to at most 32 x 32 chunks
            int size = Math.Max(chunkSize, 1);
            // Grows the chunk size so no side has more than 32 chunks. A 100×50 frame asked for
            // size 4 stays at 4 and gives 25×13 chunks.
            size = Math.Max(size, (frameRect.Width + maxChunksPerSide - 1) / maxChunksPerSide);
            size = Math.Max(size, (frameRect.Height + maxChunksPerSide - 1) / maxChunksPerSide);

            // position is the centre of the frame
            Vector2 topLeft = position - new Vector2(frameRect.Width / 2f, frameRect.Height / 2f);
            Vector2 centre = new Vector2(frameRect.Width / 2f, frameRect.Height / 2f);

            int row = 0;
            for (int y = 0; y < frameRect.Height; y += size, row++)
            {
                int column = 0;
                for (int x = 0; x < frameRect.Width; x += size, column++)
                {
                    // Chunks on the last row and column are trimmed to what is left of the frame.
                    Rectangle source = new Rectangle(frameRect.X + x, frameRect.Y + y,
                        Math.Min(size, frameRect.Width - x), Math.Min(size, frameRect.Height - y));

                    // where this chunk sits inside the frame, relative to the centre
                    Vector2 offset = new Vector2(x + source.Width / 2f, y + source.Height / 2f) - centre;
                    // Spins from -4π to 4π radians per second, up to two turns per second either
                    // way.
                    float spinSpeed = spin ? (float)(random.NextDouble() * 4 - 2) * MathHelper.TwoPi : 0f;

                    chunks.Add(new Chunk(source, topLeft + new Vector2(x, y),
                        ChunkVelocity(offset, row, column, frameRect), spinSpeed));
                }
            }
        }

        private Vector2 RandomDirection()
        {
            double angle = random.NextDouble() * MathHelper.TwoPi;
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        // the effect decides which way each chunk flies
        private Vector2 ChunkVelocity(Vector2 offset, int row, int column, Rectangle frameRect)
        {
            // offset scaled to the frame so the slashes cut along its diagonals
            float dx = frameRect.Width > 0 ? offset.X / frameRect.Width : 0f;
            float dy = frameRect.Height > 0 ? offset.Y / frameRect.Height : 0f;
            Vector2 diagonal;

            switch (effect)
            {
                case ChunkEffect.EXPLODE_UNIFORM:
                    // The centre chunk has no direction to normalise, so it gets a random one.
                    if (offset == Vector2.Zero) return RandomDirection() * speed;
                    return Vector2.Normalize(offset) * speed;

                case ChunkEffect.HORIZONTAL_SLICE:
                    // rows slide apart, left and right alternately
                    return new Vector2(row % 2 == 0 ? -speed : speed, 0f);

                case ChunkEffect.VERTICAL_SLICE:
                    // columns slide apart, up and down alternately
                    return new Vector2(0f, column % 2 == 0 ? -speed : speed);

                case ChunkEffect.LEFT_SLASH:
                    // cut along "\": the upper half slides up-left, the lower half down-right
                    diagonal = Vector2.Normalize(new Vector2(1f, 1f)) * speed;
                    // A chunk at dx 0.4, dy -0.4 lies above the "\" line and moves up-left.
                    return dy < dx ? -diagonal : diagonal;

                case ChunkEffect.RIGHT_SLASH:
                    // cut along "/": the upper half slides up-right, the lower half down-left
                    diagonal = Vector2.Normalize(new Vector2(1f, -1f)) * speed;
                    // A chunk at dx -0.4, dy -0.4 lies above the "/" line and moves up-right.
                    return dy < -dx ? diagonal : -diagonal;

                case ChunkEffect.EXPLODE_RANDOM:
                case ChunkEffect.PLAYER_IMPLODE:
                default:
                    // Speed is 50 to 349 px per second, because Next excludes its upper bound.
                    return RandomDirection() * random.Next(50, 350);
            }
        }

        public void Update(float elapsedSeconds)
        {
            age += elapsedSeconds;
            // The emitter also ends early once Draw has dropped every chunk.
            if (age >= lifeTime || chunks.Count == 0)
            {
                // Age is held at the end, so the last draw shows the final spread, and a negative
                // lifeTime counts as 0.
                age = Math.Max(lifeTime, 0f);
                markedForDeletion = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (texture == null)
                return;

            // how far the chunks have travelled, implode runs from scattered back to home
            float time = MathHelper.Clamp(age, 0f, Math.Max(lifeTime, 0f));
            // Time runs from lifeTime down to 0, so chunks start scattered and arrive home at the
            // end.
            if (implode)
                time = Math.Max(lifeTime, 0f) - time;
            // Fades linearly; with lifeTime 2 and age 0.5, opacity is 0.75.
            float opacity = fadeOut && lifeTime > 0f ? 1f - age / lifeTime : 1f;
            opacity = MathHelper.Clamp(opacity, 0f, 1f);

            for (int i = 0; i < chunks.Count; i++)
            {
                Chunk chunk = chunks[i];
                Vector2 chunkPosition = chunk.home + chunk.velocity * time;

                // A chunk counts as inside only when its whole square is within bounds.
                if (clipToBounds && !(chunkPosition.X >= bounds.Left && chunkPosition.Y >= bounds.Top &&
                    chunkPosition.X + chunk.source.Width <= bounds.Right && chunkPosition.Y + chunk.source.Height <= bounds.Bottom))
                {
                    // exploding chunks never come back, imploding ones are still on their way in
                    if (!implode)
                    {
                        chunks.RemoveAt(i);
                        i--;
                    }
                    continue;
                }

                // draw around the chunk's centre so it can spin in place
                Vector2 half = new Vector2(chunk.source.Width / 2f, chunk.source.Height / 2f);
                // Drawing at position + half with origin half turns the chunk about its centre. An
                // imploding chunk's rotation unwinds to 0 as it reaches home.
                spriteBatch.Draw(texture, chunkPosition + half, chunk.source, Color.White * opacity,
                    chunk.spin * time, half, 1f, SpriteEffects.None, 0f);
            }
        }
    }

    public class ChunkEmitterList : List<ChunkEmitter>
    {
        /// <summary>
        /// Updates the Chunk Emitter System
        /// </summary>
        /// <param name="elapsed"></param>
        public void Update(float elapsed)
        {
            // remove finished emitters, update the rest
            for (int i = 0; i < this.Count; ++i)
            {
                // An emitter marked during one Update is drawn once more at its end state and
                // removed on the next Update.
                if (this[i].markedForDeletion == true)
                {
                    this.RemoveAt(i);
                    // Steps back so the element that slid into slot i is not skipped.
                    i--;
                }

                else
                {
                    this[i].Update(elapsed);
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < this.Count; ++i)
                this[i].Draw(spriteBatch);
        }
    }
}
