/*
 * Draws rectangle outlines by stretching one white pixel texture into four bars with a sprite
 * batch; CreateSquare sets the rectangle and RenderSquarePrimitive draws it with the current
 * Thickness and Colour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    /// <summary>
    /// A square outline drawn with a sprite batch (the level transition squares)
    /// </summary>
    public class Primitives
    {
        // one white pixel, shared by every square
        private static Texture2D pixel;
        private Rectangle square;

        public float Thickness = 1;
        public Color Colour = Color.White;

        public Primitives(GraphicsDevice graphicsDevice)
        {
            // The pixel is made once, on the first instance's device, and reused by every later
            // instance.
            if (pixel == null)
            {
                pixel = new Texture2D(graphicsDevice, 1, 1);
                pixel.SetData(new Color[] { Color.White });
            }
        }

        public void CreateSquare(Vector2 topLeft, Vector2 bottomRight)
        {
            // Corners are truncated to whole pixels; a bottomRight to the left of or above topLeft
            // gives a negative size.
            square = new Rectangle((int)topLeft.X, (int)topLeft.Y,
                (int)(bottomRight.X - topLeft.X), (int)(bottomRight.Y - topLeft.Y));
        }

        public void RenderSquarePrimitive(SpriteBatch spriteBatch)
        {
            // The bars lie inside the square and overlap at the corners: a 100 by 100 square with
            // thickness 4 gets two 100 by 4 bars and two 4 by 100 bars. A fractional thickness is
            // truncated, so 1.9 draws as 1.
            int thickness = (int)Thickness;

            spriteBatch.Draw(pixel, new Rectangle(square.Left, square.Top, square.Width, thickness), Colour);
            spriteBatch.Draw(pixel, new Rectangle(square.Left, square.Bottom - thickness, square.Width, thickness), Colour);
            spriteBatch.Draw(pixel, new Rectangle(square.Left, square.Top, thickness, square.Height), Colour);
            spriteBatch.Draw(pixel, new Rectangle(square.Right - thickness, square.Top, thickness, square.Height), Colour);
        }
    }
}
