#region File Description
//-----------------------------------------------------------------------------
// Shot with an additive glow
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// A shot drawn with an additive glow texture behind it that removes itself with sparks and a
    /// sound on reaching the play area's edge.
    /// </summary>
    public class GlowShot : Sprite
    {
        private Texture2D glowTexture;
        private Color glowColor;
		private Level levelReference;

        /// <summary>
        /// srcRect is accepted but not passed on; frameRect sets the sprite's frame.
        /// </summary>
        public GlowShot(Texture2D texture, Texture2D glowTexture, Color glowColor, Color? color, Rectangle? srcRect, Rectangle frameRect,
                    Vector2? pos, Vector2? vel, float? rot, Level levelReference)
            : base(texture, frameRect, null, pos, vel, null, rot, null, null, color, null, null)
        {
			this.levelReference = levelReference;
            this.texture = texture;
            this.glowTexture = glowTexture;
            // The glow texture and tint are kept separate from the shot sprite and used only in
            // Draw.
            this.glowColor = glowColor;
        }

        public override void Update(GameTime gameTime)
        {
            // Uses half the frame size on each side, so touching any edge of gameBounds triggers
            // the spark, the wall cue and deletion. The base update still runs that frame.
            if (pos.X - frameRect.Width / 2 < GameEngine.gameBounds.Left ||
                pos.Y - frameRect.Height / 2 < GameEngine.gameBounds.Top ||
                pos.X + frameRect.Width / 2 > GameEngine.gameBounds.Right ||
                pos.Y + frameRect.Height / 2 > GameEngine.gameBounds.Bottom)
            {
                // A spark burst at the shot's position, using the engine's particle and small glow
                // textures.
                levelReference.particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.ELECTRIC_SPARK,
                                            GameEngine.gameBounds, levelReference.gameEngine.particle,
                                            levelReference.gameEngine.smallGlow,
                                            pos, 1, 5, null, true));

                GameEngine.soundBank.PlayCue("WallHit");
                markedForDeletion = true;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Ends the caller's batch and draws the glow in its own immediate additive batch, centred
        /// by subtracting half the glow size. It then begins a default batch for the shot and
        /// leaves that open for the caller to end.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.End();

            //draw glow
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            spriteBatch.Draw(glowTexture, new Vector2(pos.X - glowTexture.Width / 2,
                                                        pos.Y - glowTexture.Height / 2), glowColor);
            spriteBatch.End();

            //draw shot
            spriteBatch.Begin();
            base.Draw(spriteBatch);
        }
    }
}
