/*
 * A short-lived debris sprite that moves at a fixed velocity and spins by a fixed step on each
 * update. It marks itself for deletion once its age passes its lifetime or any edge of its texture
 * reaches the game bounds. Drawing chooses a ColorCycler tint from the color scheme string and
 * multiplies it by opacity.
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
    class Shrapnel : Sprite
    {
        float age;
        float lifeTime;
        string colorScheme;

        float opacity = 1;

        Rectangle bounds;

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

        public string ColorScheme
        {
            get { return colorScheme; }
            set { colorScheme = value; }
        }
        public Shrapnel(Texture2D texture, Rectangle gameBounds, string colorScheme, Rectangle frameRect, Vector2? position, Vector2? velocity, Vector2? scale, float? rot,
                        float? rotVel, float? depth, float duration)
            : base(texture, frameRect, null, position, null, scale, rot, rotVel, depth, Color.White, SpriteEffects.None, null)
        {
            lifeTime = duration;
            // velocity.Value throws when velocity is null, so callers must always supply one.
            // Rotation and rotation speed instead fall back to 0.
            this.vel = velocity.Value;

            if (rot == null)
                this.rot = 0;
            else
                this.rot = rot.Value;

            if (rotVel == null)
                this.rotVel = 0;
            else
                this.rotVel = rotVel.Value;

            bounds = gameBounds;

            // Centring the origin makes the sprite spin about its middle and makes pos the centre
            // point, which the half-size bounds test in Update assumes.
            origin = new Vector2(this.texture.Width * 0.5f, this.texture.Height * 0.5f);

            this.colorScheme = colorScheme;
        }

        public override void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Half sizes use integer division, so a 5-pixel-wide texture counts as 2 pixels on
            // each side. Scale is ignored, and touching a bound counts as leaving.
            if (pos.X - texture.Width / 2 > bounds.Left
            && pos.Y - texture.Height / 2 > bounds.Top
            && pos.X + texture.Width / 2 < bounds.Right
            && pos.Y + texture.Height / 2 < bounds.Bottom
            && age <= lifeTime)
            {
                pos += (vel * elapsedTime);
                age += elapsedTime;
                // rotVel is added once per update without elapsedTime, so spin depends on update
                // rate while movement is per second.
                rot += rotVel;
            }
            else
                markedForDeletion = true;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // A scheme string matching no case draws nothing.
            switch (colorScheme)
            {
                case "RED_PULSE":
                    {
                        spriteBatch.Draw(texture, pos, null, ColorCycler.RedPulse * opacity, rot, origin, scale, SpriteEffects.None, 0);

                        break;
                    }
                case "WILLIAMS_ULTRA":
                    {
                        spriteBatch.Draw(texture, pos, null, ColorCycler.WilliamsUltra * opacity, rot, origin, scale, SpriteEffects.None, 0);

                        break;
                    }
                case "WILLIAMS_STANDARD":
                    {
                        // Only the first entry of WilliamsStandard is used.
                        spriteBatch.Draw(texture, pos, null, ColorCycler.WilliamsStandard[0] * opacity, rot, origin, scale, SpriteEffects.None, 0);

                        break;
                    }
                case "RGB":
                    {
                        spriteBatch.Draw(texture, pos, null, ColorCycler.RGB * opacity, rot, origin, scale, SpriteEffects.None, 0);

                        break;
                    }
            }
        }
    }
}
