// temporary: replaced by Frenzy.cs, Negatron.cs, Impaler.cs, Juggernaut.cs
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Every_Other_Shooter
{
    public class Negatron : Enemy { public Negatron(Texture2D t, Rectangle f, Vector2? p, Vector2? pos, Vector2? v, Vector2? s, float? r, float? rv, float? d, Color? c, SpriteEffects? sf, float? cr, int? hp, bool mr, Texture2D hm, Level l) : base(t, f, p, pos, v, s, r, rv, d, c, sf, cr, hp, mr, false) { } }
    public class Frenzy : Enemy { public Frenzy(Texture2D t, Rectangle f, Vector2? p, Vector2? pos, Vector2? v, Vector2? s, float? r, float? rv, float? d, Color? c, SpriteEffects? sf, float? cr, int? hp, bool mr, GameEngine g) : base(t, f, p, pos, v, s, r, rv, d, c, sf, cr, hp, mr, false) { } }
    public class Juggernaut : Enemy { public Juggernaut(Texture2D t, Rectangle f, Vector2? p, Vector2? pos, Vector2? v, Vector2? s, float? r, float? rv, float? d, Color? c, SpriteEffects? sf, float? cr, int? hp, bool mr, Texture2D hm, GameEngine g) : base(t, f, p, pos, v, s, r, rv, d, c, sf, cr, hp, mr, true) { } }
    public class Impaler : Enemy { public enum Orientation { HORIZONTAL_BOTTOM, HORIZONTAL_TOP, VERTICAL_LEFT, VERTICAL_RIGHT } public Laser laser; public Impaler(Texture2D t, Rectangle f, Vector2? p, Vector2? pos, Vector2? v, Vector2? s, float? r, float? rv, float? d, Color? c, SpriteEffects? sf, float? cr, int? hp, bool mr, Orientation o, Texture2D hm, Laser la, Level l) : base(t, f, p, pos, v, s, r, rv, d, c, sf, cr, hp, mr, false) { laser = la; } }
}
