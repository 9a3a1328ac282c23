/*
 * Sprite pivoted at its frame centre. Its Draw ignores its own rotation, scale, colour and depth,
 * and always draws the whole texture upright at scale 1 in the shield flash colour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Every_Other_Shooter
{
    public class Laser : Sprite
    {
        public Laser(Texture2D texture, Rectangle frameRect)
            : base(texture, frameRect, new Vector2(frameRect.Width / 2, frameRect.Height / 2), null,
                  null, null, null, null, 1f, Color.White, SpriteEffects.None, null)
        {
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, pos, null, ColorCycler.ShieldFlash, 0f, pivot, 1f, SpriteEffects.None, 0f);
        }
    }
}
