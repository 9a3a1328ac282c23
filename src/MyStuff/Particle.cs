/*
 * Holds one particle's position, velocity and colour, moves it each frame and pulses its opacity
 * along a sine wave. Update advances position by velocity times the elapsed seconds and recomputes
 * opacity from age. Draw uses that opacity for both the optional additive glow and the main
 * sprite.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Particle
    {
        /// <summary>
        /// Stays at full opacity until the first Update replaces it.
        /// </summary>
        private float opacity = 1f;
        private float age;

        private Color particleColor;
        private bool glowActive;

        private Vector2 position = Vector2.Zero;
        private Vector2 velocity = Vector2.Zero;

        float lifeTime;

        public Color ParticleColor
        {
            get { return particleColor; }
            set { particleColor = value; }
        }
        public bool GlowActive
        {
            get { return glowActive; }
            set { glowActive = value; }
        }
        public float Age
        {
            get { return age; }
            set { age = value; }
        }
        public float LifeTime
        {
            get { return lifeTime; }
            set { lifeTime = value; }
        }
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public Particle(float duration, Vector2 startPosition, Vector2 initialVelocity, bool glowActive)
        {
            this.glowActive = glowActive;

            lifeTime = duration;

            position = startPosition;
            velocity = initialVelocity;
        }

        public void Update(float elapsed)
        {
            position += velocity * elapsed;

            // Age runs three times faster than elapsed time and is not compared with lifeTime
            // here.
            age += elapsed * 3;

            // Sine gives -1 to 1, which is shifted and halved into 0 to 1; one full pulse takes
            // 2π/3 of age-scaled time, about 2.09 seconds.
            opacity = (float)Math.Sin(age);
            opacity = (opacity+1)/2;
        }

        /// <summary>
        /// Expects an open SpriteBatch. The glow path ends that batch and restarts it with default
        /// Begin settings, so any custom settings the caller's batch had are lost for later draws.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Texture2D texture, Texture2D glowTexture)
        {
            if (GlowActive && GameEngine.enableGlow)
            {
                spriteBatch.End();
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
                // Centers the glow on the particle texture: with a 4x4 texture and a 32x32 glow,
                // the glow is drawn 14 units up and left of position.
                spriteBatch.Draw(glowTexture, new Vector2(position.X + texture.Width / 2 - glowTexture.Width / 2, position.Y + texture.Height / 2 - glowTexture.Height / 2), ParticleColor * opacity);
                spriteBatch.End();
                spriteBatch.Begin();
            }
            spriteBatch.Draw(texture, position, null, ParticleColor * opacity, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }
    }
}
