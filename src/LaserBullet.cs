/*
 * Draws a laser shot as a plain sprite tinted with the shared flashing ColorCycler.WilliamsUltra
 * colour, anchored at its texture's top-left corner.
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
    public class LaserBullet : Sprite
    {
        public LaserBullet(Texture2D texture, Color? color, Rectangle? srcRect, Rectangle frameRect, Vector2? pos,
            Vector2? vel, float? rot)
            : base(texture, frameRect, null, pos, vel, null, rot, null, null, color, null, null)
        {
            // A zero origin makes placement and rotation pivot on the top-left corner rather than
            // the centre.
            pivot = Vector2.Zero;
            origin = Vector2.Zero;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, pos, null, ColorCycler.WilliamsUltra, rot, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
