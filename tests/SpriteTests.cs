/*
 * Checks Sprite collision, movement and animation, and ChunkEmitterList cleanup, against worked
 * numbers. The collision checks need a live graphics device, so they are an iterator scenario that
 * GameRun.Start runs inside the game. The other facts use null textures and call Update directly
 * with hand-made GameTime values.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Every_Other_Shooter;
using Xunit;

namespace EveryOtherShooter.Tests
{
    public class SpriteTests
    {
        /// <summary>
        /// Builds a texture that is opaque white where the predicate holds and transparent
        /// elsewhere; pixel (x, y) sits at x + y * width because SetData takes rows one after
        /// another.
        /// </summary>
        static Texture2D Image(GraphicsDevice device, int width, int height, Func<int, int, bool> opaque)
        {
            Color[] pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    pixels[x + y * width] = opaque(x, y) ? Color.White : Color.Transparent;
            Texture2D image = new Texture2D(device, width, height);
            image.SetData(pixels);
            return image;
        }

        /// <summary>
        /// Places the whole texture at (x, y), with an optional rotation in radians.
        /// </summary>
        static Sprite At(Texture2D image, float x, float y, float rot = 0)
        {
            return new Sprite(image, image.Bounds, null, new Vector2(x, y), null, null, rot);
        }

        /// <summary>
        /// All checks run in one pass without yielding a frame; yield break keeps the method an
        /// iterator so GameRun can take it as a scenario.
        /// </summary>
        public static IEnumerable<bool> Collisions(GameRun run)
        {
            GraphicsDevice device = run.Game.GraphicsDevice;
            Texture2D square = Image(device, 10, 10, (x, y) => true);
            Texture2D leftHalf = Image(device, 10, 10, (x, y) => x < 5);
            Texture2D bar = Image(device, 40, 4, (x, y) => true);
            Texture2D dot = Image(device, 4, 4, (x, y) => true);

            // opaque pixels on opaque pixels
            Assert.True(At(square, 100, 100).TransformedPixelCollision(At(square, 105, 103)));
            Assert.True(At(square, 100, 100).PixelCollision(At(square, 105, 103)));

            // the boxes overlap only where one of them is transparent
            Assert.False(At(leftHalf, 100, 100).TransformedPixelCollision(At(leftHalf, 108, 100)));
            Assert.False(At(leftHalf, 100, 100).PixelCollision(At(leftHalf, 108, 100)));

            // a bar turned upright reaches the dot below it
            Assert.False(At(bar, 100, 100).TransformedPixelCollision(At(dot, 100, 115)));
            Assert.True(At(bar, 100, 100, MathHelper.PiOver2).TransformedPixelCollision(At(dot, 100, 115)));
            Assert.True(At(dot, 100, 115).TransformedPixelCollision(At(bar, 100, 100, MathHelper.PiOver2)));

            Assert.False(At(square, 100, 100).TransformedPixelCollision(null));
            Assert.False(At(square, 100, 100).PixelCollision(null));
            yield break;
        }

        [Fact]
        public void CollisionsFollowTheOpaquePixels()
        {
            GameRun.Start(GameRun.NewSaveFolder(), Collisions, withPad: false);
        }

        [Fact]
        public void UpdateMovesByVelocityAndCentresTheBoundingBox()
        {
            // The box is centred on pos, so a 20 by 10 frame at (100, 100) starts at (90, 95). The
            // test expects velocity per sixtieth of a second: 0.05 s is three steps, so (2, -3)
            // carries the sprite to (106, 91).
            Sprite sprite = new Sprite(null, new Rectangle(0, 0, 20, 10), null, new Vector2(100, 100), new Vector2(2, -3));
            Assert.Equal(new Rectangle(90, 95, 20, 10), sprite.boundingBox);

            // three frames' worth of game time
            sprite.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.05)));

            Assert.Equal(new Vector2(106, 91), sprite.pos);
            Assert.Equal(new Rectangle(96, 86, 20, 10), sprite.boundingBox);
        }

        [Fact]
        public void AssigningTheCurrentAnimationAgainKeepsItsFrame()
        {
            Sprite sprite = new Sprite(null, new Rectangle(0, 0, 30, 10), null, new Vector2(100, 100));
            Animation frames = new Animation(30, 10, 3, 0, 0);
            frames.FramesPerSecond = 10;
            sprite.Animations.Add(0, frames);
            sprite.CurrentAnimation = 0;

            // At 10 frames per second, 0.15 s crosses one 0.1 s boundary, leaving frame 1.
            // Assigning the same animation again must not restart it.
            sprite.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.15)));
            Assert.Equal(1, frames.currentFrame);
            sprite.CurrentAnimation = 0;
            Assert.Equal(1, frames.currentFrame);
        }

        [Fact]
        public void ChunkEmitterFinishesAndLeavesItsList()
        {
            ChunkEmitterList list = new ChunkEmitterList();
            list.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM, GameEngine.gameBounds, null,
                new Rectangle(0, 0, 20, 20), new Vector2(300, 300), 0.5f, 4, true, false, false, true, false));

            // The emitter survives 0.3 s and is marked after 0.6 s, but the list drops marked
            // emitters only on a later Update, so the third call empties it.
            list.Update(0.3f);
            Assert.False(list[0].markedForDeletion);
            list.Update(0.3f);
            Assert.True(list[0].markedForDeletion);
            list.Update(0.3f);
            Assert.Empty(list);
        }
    }
}
