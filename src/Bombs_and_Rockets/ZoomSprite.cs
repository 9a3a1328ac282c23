/*
 * A standalone sprite that moves, grows, spins and fades on each Update, and flags itself for
 * deletion once its age passes 6. Animations are optional: when the current key is 0, Update
 * switches to the first stored key, and Draw uses the current animation frame if any animation
 * exists, otherwise the whole texture. Draw switches the caller's open SpriteBatch to immediate
 * additive blending for this one sprite, then reopens it with default settings.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    //a class for sprites that expand, fade, then disappear
    public class ZoomSprite
    {
        public Dictionary<uint, Animation> Animations = new Dictionary<uint, Animation>();
        public uint currentAnimation;
        public bool updateAnimation = true;
        public Texture2D texture;
        public Vector2 pos = new Vector2(0, 0);
        public Vector2 pivot;
        public Vector2 vel;
        public Vector2 scale = new Vector2(1, 1);
        public float rot;
        public float rotVel;
        public float depth;
        public Color color = Color.White;
        public SpriteEffects spriteFlip;
        public bool markedForDeletion = false;
        /// <summary>
        /// Reduced on every Update and multiplied into the colour when drawing.
        /// </summary>
        private float opacity = 1f;
        private Rectangle frameRect;
        /// <summary>
        /// Grows at three times game time, so the limit of 6 is reached after two seconds.
        /// </summary>
        public float age = 0;

        public ZoomSprite(Texture2D texture, Rectangle frameRect,
            Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel,
            float? depth, Color? color, SpriteEffects? spriteFlip)
        {
            this.texture = texture;
            this.frameRect = frameRect;
            // The pivot is the frame centre, so scaling grows the sprite around its position.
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
            if (color != null)
                this.color = color.Value;
            if (spriteFlip != null)
                this.spriteFlip = spriteFlip.Value;
        }

        public uint CurrentAnimation
        {
            get { return currentAnimation; }
            // Throws for a key not in Animations; setting the current key again does not reset its
            // animation.
            set
            {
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

        public void StartAnimation()
        {
            this.updateAnimation = true;
        }

        public void StopAnimation()
        {
            this.updateAnimation = false;
        }

        public void Update(GameTime gameTime)
        {
            float timer = (float)gameTime.ElapsedGameTime.TotalSeconds;

            pos += vel * timer;
            // Scale, rotation and the opacity step change by a fixed amount per call and are not
            // scaled by elapsed time, so they depend on the update rate.
            scale += new Vector2(0.2f, 0.2f);
            age += timer * 3;
            rot += rotVel;
            if (age > 6)
                markedForDeletion = true;
            
            // The fade speeds up as age grows. At 60 updates a second, age rises by 0.05 per call,
            // and the summed steps, 0.0005 × n(n+1)/2, pass 1 at about n = 63. Opacity therefore
            // reaches zero after about one second, before deletion at two.
            opacity -= 0.01f * age;
            
            // Key 0 counts as unset. When animations exist, the first key the dictionary
            // enumerates is used instead; with none, Update returns here, after movement and
            // fading have already been applied.
            if (currentAnimation == 0)
            {
                if (Animations.Keys.Count == 0)
                    return;
                else
                {
                    uint[] keysCopy = new uint[Animations.Keys.Count];
                    Animations.Keys.CopyTo(keysCopy, 0);
                    currentAnimation = keysCopy[0];
                }

            }
            if (updateAnimation && Animations.Keys.Count > 0)
                Animations[currentAnimation].Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The batch must already be open when Draw is called. Afterwards a default Begin is
            // left open, so any settings the caller used are not restored.
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            spriteBatch.GraphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
            if (Animations.Keys.Count > 0)
            {
                spriteBatch.Draw(texture, new Vector2((int)pos.X, (int)pos.Y), Animations[currentAnimation].CurrentFrame,
                    color * opacity, rot, pivot, scale, spriteFlip, depth);
            }
            else
            {
                spriteBatch.Draw(texture, new Vector2((int)pos.X, (int)pos.Y), null,
                    color * opacity, rot, pivot, scale, spriteFlip, depth);
            }

            spriteBatch.End();
            spriteBatch.Begin();
        }
    }
}
