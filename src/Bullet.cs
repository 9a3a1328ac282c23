/*
 * Player bullet sprite that can draw an additive glow halo before its normal sprite pass.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Bullet : Sprite
    {
        public Player.Direction direction;

        private Texture2D glowTexture;
        private Color color;

        public Bullet(Texture2D texture, Texture2D glowTexture, Color? color, Rectangle? srcRect, Rectangle frameRect, Vector2? pos, Vector2? vel, float? rot, Player.Direction direction)
            : base(texture, frameRect, null, pos, vel, null, rot, null, null, color, null, null)
        {
            if (glowTexture != null)
                this.glowTexture = glowTexture;

            // Reading Value throws when color is null, so callers must pass a color.
            this.color = color.Value;

            // A zero pivot makes pos the bullet's top-left corner.
            pivot = Vector2.Zero;
            this.direction = direction;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (glowTexture != null && GameEngine.enableGlow)
            {
                // The glow needs additive blending, so the caller's batch is ended and later
                // restarted with default Begin settings.
                spriteBatch.End();
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
                // The origin centers the glow over the frame: a 64x64 glow over a 16x8 frame gives
                // origin (24, 28).
                spriteBatch.Draw(glowTexture, pos, null, Color.White, rot, new Vector2((glowTexture.Width / 2) - frameRect.Width / 2, (glowTexture.Height / 2) - (frameRect.Height / 2)), 1, SpriteEffects.None, 1);
                spriteBatch.End();
                spriteBatch.Begin();
            }

            base.Draw(spriteBatch);
        }
    }
}
