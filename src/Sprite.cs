/*
 * Holds the position, motion, frame and animations of one drawn object, moves it on each Update at
 * a rate scaled to 60 frames a second, and draws it with a sprite batch. Movement refreshes a
 * bounding box centred on pos, while drawing and the transformed collision test place the frame by
 * pivot, scale and rotation. Two tests compare opaque pixels of two sprites: one ignores rotation
 * and scale, and the other maps each pixel of this sprite into the other's frame. Texture pixels
 * for these tests are read once per texture into a shared cache.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    /// <summary>
    /// The base of every drawn object: a frame of a texture that moves, turns and animates
    /// </summary>
    public class Sprite
    {
        /// <summary>
        /// Animations keyed by id; when the current id has an entry, that animation supplies the
        /// drawn and tested frame instead of frameRect.
        /// </summary>
        public Dictionary<uint, Animation> Animations = new Dictionary<uint, Animation>();
        protected uint currentAnimation;
        protected bool updateAnimation = true;
        public Texture2D texture;
        protected Texture2D hitMaskImage;
        public Rectangle frameRect;
        protected Vector2 pivot;
        protected Vector2 origin;
        public Vector2 pos = new Vector2(0, 0);
        public Vector2 vel;
        protected Vector2 scale = new Vector2(1, 1);
        protected float rot;
        protected float rotVel;
        protected float depth;
        protected Color colour = Color.White;
        protected SpriteEffects spriteFlip;
        public bool markedForDeletion = false;
        public Rectangle boundingBox;

        // the pixels of each texture, read once for the pixel collisions
        private static Dictionary<Texture2D, Color[]> pixelCache = new Dictionary<Texture2D, Color[]>();

        public Sprite(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos,
            Vector2? vel = null, Vector2? scale = null, float? rot = null, float? rotVel = null,
            float? depth = null, Color? colour = null, SpriteEffects? spriteFlip = null, float? collisionRadius = null)
            : this(frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius)
        {
            this.texture = texture;
        }

        /// <summary>
        /// Without a pivot the frame's centre is used; any other null leaves its field at the
        /// default (pos zero, scale 1, colour white). This overload sets no texture, which Draw
        /// needs.
        /// </summary>
        public Sprite(Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale,
            float? rot, float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius)
        {
            this.frameRect = frameRect;
            if (pivot != null)
                this.pivot = pivot.Value;
            else
                this.pivot = new Vector2(this.frameRect.Width * 0.5f, this.frameRect.Height * 0.5f);
            if (pos != null)
                this.pos = pos.Value;
            if (vel != null)
                this.vel = vel.Value;
            if (scale != null)
                this.scale = scale.Value;
            if (rot != null)
                this.rot = (float)rot;
            if (rotVel != null)
                this.rotVel = (float)rotVel;
            if (depth != null)
                this.depth = (float)depth;
            if (colour != null)
                this.colour = colour.Value;
            if (spriteFlip != null)
                this.spriteFlip = spriteFlip.Value;

            UpdateBoundingBox();
        }

        public uint CurrentAnimation
        {
            get { return currentAnimation; }
            set
            {
                // An unknown id throws. Setting the id that is already current doesn't restart it,
                // and since currentAnimation starts at 0, neither does a first set to 0.
                if (!this.Animations.ContainsKey(value))
                {
                    throw (new Exception("Invalid animation specified."));
                }
                if (!currentAnimation.Equals(value))
                {
                    currentAnimation = value;
                    this.Animations[currentAnimation].Reset();
                }
            }
        }

        protected void StartAnimation()
        {
            this.updateAnimation = true;
        }

        protected void StopAnimation()
        {
            this.updateAnimation = false;
        }

        // the frame being shown: the current animation frame, else the whole frameRect
        private Rectangle CurrentFrame
        {
            get
            {
                if (Animations.ContainsKey(currentAnimation))
                    return Animations[currentAnimation].CurrentFrame;
                return frameRect;
            }
        }

        private void UpdateBoundingBox()
        {
            // Centred on pos regardless of pivot or rotation, with the scaled size truncated: a 64
            // by 64 frame at scale 1 and pos (100, 100) gives (68, 68, 64, 64).
            int width = (int)(frameRect.Width * scale.X);
            int height = (int)(frameRect.Height * scale.Y);
            boundingBox = new Rectangle((int)pos.X - width / 2, (int)pos.Y - height / 2, width, height);
        }

        public virtual void Update(GameTime gameTime)
        {
            // velocities are in pixels a frame at 60 frames a second, so a slowed game time slows the sprite
            float frames = (float)gameTime.ElapsedGameTime.TotalSeconds * 60;

            // At 1/60 second frames is 1, so vel (3, 0) moves 3 pixels; a 1/30 second update moves
            // 6. The box is refreshed after the move, so collisions see the new place.
            pos += vel * frames;
            rot += rotVel * frames;
            UpdateBoundingBox();

            // Animations advance only while StartAnimation is in effect and the current id exists.
            if (updateAnimation && Animations.ContainsKey(currentAnimation))
                Animations[currentAnimation].Update(gameTime);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // Position is truncated to whole pixels for drawing, though pos keeps its fraction.
            spriteBatch.Draw(texture, new Vector2((int)pos.X, (int)pos.Y), CurrentFrame,
                colour, rot, pivot, scale, spriteFlip, depth);
        }

        #region Collision

        // the image tested for collisions: the hit mask where one is set, else the current frame
        private Texture2D CollisionImage(out Rectangle source)
        {
            // A hit mask is used whole, from its own top-left, in place of the frame; otherwise
            // the current frame, clipped to the texture, is used.
            if (hitMaskImage != null)
            {
                source = hitMaskImage.Bounds;
                return hitMaskImage;
            }
            source = Rectangle.Intersect(CurrentFrame, texture.Bounds);
            return texture;
        }

        private static Color[] Pixels(Texture2D image)
        {
            Color[] pixels;
            // The lock guards the shared cache. Each texture is read once, so later changes to its
            // pixels are not seen by the collision tests.
            lock (pixelCache)
            {
                if (!pixelCache.TryGetValue(image, out pixels))
                {
                    pixels = new Color[image.Width * image.Height];
                    image.GetData(pixels);
                    pixelCache[image] = pixels;
                }
            }
            return pixels;
        }

        private Matrix Transform
        {
            get
            {
                // Maps frame coordinates to the screen: move the pivot to the origin, scale,
                // rotate, then move to pos, the same order SpriteBatch.Draw uses for origin, scale
                // and rotation.
                return Matrix.CreateTranslation(-pivot.X, -pivot.Y, 0) *
                    Matrix.CreateScale(scale.X, scale.Y, 1) *
                    Matrix.CreateRotationZ(rot) *
                    Matrix.CreateTranslation(pos.X, pos.Y, 0);
            }
        }

        // the screen rectangle that holds the transformed frame
        private static Rectangle Bounds(Rectangle source, Matrix transform)
        {
            // Transforms the four corners and takes their extremes, rounding outward; a 10 by 10
            // frame turned 45 degrees spans about 14.14 pixels and gets a box 15 pixels wide.
            Vector2 a = Vector2.Transform(Vector2.Zero, transform);
            Vector2 b = Vector2.Transform(new Vector2(source.Width, 0), transform);
            Vector2 c = Vector2.Transform(new Vector2(0, source.Height), transform);
            Vector2 d = Vector2.Transform(new Vector2(source.Width, source.Height), transform);
            Vector2 min = Vector2.Min(Vector2.Min(a, b), Vector2.Min(c, d));
            Vector2 max = Vector2.Max(Vector2.Max(a, b), Vector2.Max(c, d));
            return new Rectangle((int)Math.Floor(min.X), (int)Math.Floor(min.Y),
                (int)Math.Ceiling(max.X - min.X), (int)Math.Ceiling(max.Y - min.Y));
        }

        /// <summary>
        /// True when an opaque pixel of this sprite lies on an opaque pixel of the other,
        /// both drawn unturned and unscaled at pos less pivot
        /// </summary>
        public bool PixelCollision(Sprite other)
        {
            if (other == null)
                return false;

            Rectangle sourceA, sourceB;
            Texture2D imageA = CollisionImage(out sourceA);
            Texture2D imageB = other.CollisionImage(out sourceB);
            // Each image is placed at pos less pivot at its own size, and only the overlap is
            // scanned.
            Rectangle rectA = new Rectangle((int)(pos.X - pivot.X), (int)(pos.Y - pivot.Y), sourceA.Width, sourceA.Height);
            Rectangle rectB = new Rectangle((int)(other.pos.X - other.pivot.X), (int)(other.pos.Y - other.pivot.Y), sourceB.Width, sourceB.Height);
            Rectangle overlap = Rectangle.Intersect(rectA, rectB);
            if (overlap.IsEmpty)
                return false;

            Color[] pixelsA = Pixels(imageA);
            Color[] pixelsB = Pixels(imageB);
            for (int y = overlap.Top; y < overlap.Bottom; y++)
            {
                for (int x = overlap.Left; x < overlap.Right; x++)
                {
                    // Screen x maps to source column sourceA.X + (x - rectA.Left): with rectA.Left
                    // 100 and sourceA.X 64, screen x 105 reads column 69. Rows work the same way,
                    // with the image width as the stride.
                    Color a = pixelsA[(sourceA.X + x - rectA.Left) + (sourceA.Y + y - rectA.Top) * imageA.Width];
                    Color b = pixelsB[(sourceB.X + x - rectB.Left) + (sourceB.Y + y - rectB.Top) * imageB.Width];
                    // Any pixel pair with nonzero alpha in both counts as a hit.
                    if (a.A != 0 && b.A != 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when an opaque pixel of this sprite lies on an opaque pixel of the other,
        /// each placed by its position, rotation, scale and pivot
        /// </summary>
        public bool TransformedPixelCollision(Sprite other)
        {
            if (other == null)
                return false;

            Rectangle sourceA, sourceB;
            Texture2D imageA = CollisionImage(out sourceA);
            Texture2D imageB = other.CollisionImage(out sourceB);
            Matrix transformA = Transform;
            Matrix transformB = other.Transform;
            // A cheap check on the screen boxes comes first; if they don't overlap, no pixels can
            // touch.
            if (!Bounds(sourceA, transformA).Intersects(Bounds(sourceB, transformB)))
                return false;

            Color[] pixelsA = Pixels(imageA);
            Color[] pixelsB = Pixels(imageB);

            // walk this sprite's pixels and find each one in the other sprite's frame
            Matrix aToB = transformA * Matrix.Invert(transformB);
            // The map is affine, so one step along a row or down a column of A always moves by the
            // same vector in B; the loop adds these steps instead of transforming every pixel.
            Vector2 stepX = Vector2.TransformNormal(Vector2.UnitX, aToB);
            Vector2 stepY = Vector2.TransformNormal(Vector2.UnitY, aToB);
            // Starts at the centre of A's first pixel, so samples are taken at pixel centres and
            // Floor picks the B pixel that holds each one.
            Vector2 rowStart = Vector2.Transform(new Vector2(0.5f, 0.5f), aToB);

            for (int y = 0; y < sourceA.Height; y++)
            {
                Vector2 posInB = rowStart;
                for (int x = 0; x < sourceA.Width; x++)
                {
                    int xB = (int)Math.Floor(posInB.X);
                    int yB = (int)Math.Floor(posInB.Y);
                    // Samples that fall outside B's source are skipped, not clamped.
                    if (xB >= 0 && xB < sourceB.Width && yB >= 0 && yB < sourceB.Height)
                    {
                        Color a = pixelsA[(sourceA.X + x) + (sourceA.Y + y) * imageA.Width];
                        Color b = pixelsB[(sourceB.X + xB) + (sourceB.Y + yB) * imageB.Width];
                        if (a.A != 0 && b.A != 0)
                            return true;
                    }
                    posInB += stepX;
                }
                rowStart += stepY;
            }
            return false;
        }

        #endregion
    }
}
