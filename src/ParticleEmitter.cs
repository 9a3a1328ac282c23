/*
 * Builds a whole burst of particles at once in the constructor, each starting at the emitter's
 * position with a velocity chosen by the effect type. Update then moves the particles and Draw
 * renders them. Particles are culled only in Draw: a particle goes when its texture no longer fits
 * inside the bounds rectangle or its age passes its lifetime. Update flags the emitter for
 * deletion on the first call that finds the list empty. An emitter that is updated but never drawn
 * therefore never empties and is never flagged.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class ParticleEmitter
    {
        public enum ParticleEffect
        {
            CIRCLE, RANDOM_EXPLOSION, ELECTRIC_SPARK, DIRECTED_EXPLOSION
        };

        /// <summary>
        /// 2π radians, the span the CIRCLE effect divides evenly among its particles.
        /// </summary>
        private const double fullCircle = 2 * Math.PI;
        private bool glowActive;
        private ParticleEffect effect;
        private Texture2D texture;
        private Texture2D glowTexture;
        /// <summary>
        /// Assigned only when the constructor receives a value; otherwise it keeps the default 0.
        /// </summary>
        private float direction;
        private Rectangle bounds;
        private List<Particle> particles = new List<Particle>();
        public bool markedForDeletion;
        private Vector2 position = Vector2.Zero;
        private float lifeTime = 5f;
        /// <summary>
        /// Read only by the constructor, so setting ParticleCount afterwards neither adds nor
        /// removes particles.
        /// </summary>
        private long particleCount = 100;
        private Random random = new Random();

        public bool GlowActive
        {
            get { return glowActive; }
            set { glowActive = value; }
        }

        public ParticleEffect Effect
        {
            get { return effect; }
            set { effect = value; }
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }
        public Texture2D GlowTexture
        {
            get { return glowTexture; }
            set { glowTexture = value; }
        }
        public float Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public float LifeTime
        {
            get { return lifeTime; }
            set { lifeTime = value; }
        }
        public Rectangle Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }
        public long ParticleCount
        {
            get { return particleCount; }
            set { particleCount = value; }
        }

        /// <summary>
        /// Both components are whole numbers drawn independently. Random.Next excludes maxValue, so
        /// (-350, 350) yields -350 to 349.
        /// </summary>
        private Vector2 RandomVector(int minValue, int maxValue)
        {
            return new Vector2(random.Next(minValue, maxValue), random.Next(minValue, maxValue));
        }

        /// <summary>
        /// Stores the settings and then fills the particle list according to effectType.
        /// emitterDirection is optional, and glow is off unless requested.
        /// </summary>
        public ParticleEmitter(ParticleEffect effectType, Rectangle gameBounds, Texture2D particleImage,
                Texture2D glowImage, Vector2 startPosition, float particleLifeTime, 
                long numParticles, float? emitterDirection = null, bool glowActive = false)
        {
            this.glowActive = glowActive;
            bounds = gameBounds;
            texture = particleImage;
            glowTexture = glowImage;
            position = startPosition;
            lifeTime = particleLifeTime;
            particleCount = numParticles;
            effect = effectType;
            if (emitterDirection != null) direction = (float)emitterDirection;

            switch (effect)
            {
                case ParticleEffect.CIRCLE:
                    const int speed = 350;
                    // The angle step is 2π divided by the count. For example, 4 particles give a
                    // step of π/2, launching them at 0°, 90°, 180° and 270°, each at speed 350. A
                    // count of 0 makes the float step infinite, so the loop still adds one
                    // particle at angle 0.
                    float deltaAngle = (float)fullCircle / particleCount;
                    for (float angle = 0f; angle < fullCircle; angle += deltaAngle)
                    {
                        particles.Add(new Particle(lifeTime, position, 
                            new Vector2(speed * (float)Math.Cos(angle), speed * (float)Math.Sin(angle)), glowActive));
                    }
                    break;

                case ParticleEffect.RANDOM_EXPLOSION:
                    // Each particle gets an independent random velocity inside a square of ±350
                    // per axis, so diagonal speeds reach about 495.
                    for (int i = 0; i < particleCount; i++)
                    {
                        particles.Add(new Particle(lifeTime, position, RandomVector(-350, 350), glowActive));
                    }
                    break;

                // These two effects build the same random burst as RANDOM_EXPLOSION; only the
                // colour given in Draw differs.
                case ParticleEffect.ELECTRIC_SPARK:
                case ParticleEffect.DIRECTED_EXPLOSION:
                    for (int i = 0; i < particleCount; i++)
                    {
                        particles.Add(new Particle(lifeTime, position, RandomVector(-350, 350), glowActive));
                    }
                    break;
            }
        }
        /// <summary>
        /// The empty check runs first, so deletion is flagged on the update after Draw removes the
        /// last particle. The elapsed value is passed unchanged to every particle.
        /// </summary>
        public void Update(float elapsed)
        {
            if (particles.Count == 0)
            {
                markedForDeletion = true;
                return;
            }
            for (int i = 0; i < particles.Count; i++)
            {
                particles[i].Update(elapsed);
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < particles.Count; i++)
            {
                // A particle is kept while its Position plus the texture width and height lies
                // wholly inside bounds and its age has not passed its lifetime. For example, with
                // bounds from 0 to 1280 and an 8-pixel texture, X must stay between 0 and 1272.
                if (particles[i].Position.X >= bounds.Left && particles[i].Position.Y >= bounds.Top && 
                    particles[i].Position.X + texture.Width <= bounds.Right && particles[i].Position.Y + texture.Height <= bounds.Bottom && 
                    particles[i].Age <= particles[i].LifeTime)
                {
                    // Colour is reassigned on every draw, chosen by effect type.
                    switch (effect)
                    {
                        case ParticleEffect.CIRCLE:
                        case ParticleEffect.DIRECTED_EXPLOSION:
                            particles[i].ParticleColor = ColorCycler.WilliamsStandard[3];
                            break;
                        case ParticleEffect.ELECTRIC_SPARK:
                            particles[i].ParticleColor = ColorCycler.BluePulse;
                            break;
                        case ParticleEffect.RANDOM_EXPLOSION:
                            particles[i].ParticleColor = ColorCycler.WilliamsUltra;
                            break;
                    }
                    particles[i].Draw(spriteBatch, texture, glowTexture);
                }
                else
                {
                    // Removing in place shifts later particles down one slot, so i is decremented
                    // to revisit the same index.
                    particles.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
