#region File Description
//-----------------------------------------------------------------------------
// Every_Other_Shooter: Enemy That can Shoot From 2 Locations.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Boss enemy driven by currentState: it waits in IDLE, then wanders side to side. From any
    /// state not excluded below, it fires its laser after more than 2 s. Outside IDLE and EXPLODING
    /// it may also launch rocket and mortar volleys at random. In EXPLODING it shakes and bursts
    /// until its final blast deletes it. Draw also ends each laser phase and paints the boss health
    /// bar.
    /// </summary>
    public class Vlad : Enemy
    {
        /// <summary>
        /// Radians in one turn, used to space explosion sprites evenly: with 8 sprites each step is
        /// 2π/8, i.e. 45°.
        /// </summary>
        private const double fullCircle = Math.PI * 2;

        /// <summary>
        /// Projectile textures are loaded once in the constructor and shared by every mortar and
        /// rocket this boss spawns.
        /// </summary>
        private Texture2D mortarShot;
        private Texture2D rocketShot;
        private Texture2D laserBeam;

        /// <summary>
        /// Only moved and updated during SHOOTING, and only drawn from Draw while that state holds.
        /// </summary>
        public Laser laser;
        /// <summary>
        /// Holds the last aimed rocket velocity; a difficulty matching none of the three branches
        /// in Update reuses the previous value.
        /// </summary>
        private Vector2 rocketVel;
        /// <summary>
        /// Flipped by Update whenever the bounding box crosses any edge of gameBounds; picks the
        /// sign of the horizontal speed in WANDERING.
        /// </summary>
        private bool switchDirection;
        /// <summary>
        /// Counts Draw calls, not seconds; the laser phase ends once it passes 30, i.e. on the 31st
        /// draw.
        /// </summary>
        private float shotDuration;
        /// <summary>
        /// Seconds since the last laser phase, counted only outside IDLE, MATERIALIZING, EXPLODING
        /// and SHOOTING; cleared by Draw when the phase ends.
        /// </summary>
        private float shotTimer;
        /// <summary>
        /// Position within the current FireMortars loop; 0 selects the left-going mortar.
        /// </summary>
        private int mortarNum;
        private GameEngine gameReference;
        /// <summary>
        /// Seconds spent in IDLE; at more than 2 the boss starts wandering.
        /// </summary>
        private float idleCounter;
        /// <summary>
        /// Seconds spent exploding; over 8 triggers the final blast.
        /// </summary>
        private float explodeCounter;
        /// <summary>
        /// Milliseconds since the last mid-explosion burst, so bursts are at least 50 ms apart.
        /// </summary>
        private float explosionTimer;
        /// <summary>
        /// Shake offset currently added to pos; it must be taken off again before pos is read as
        /// the real position, which Update and Draw both do.
        /// </summary>
        private int randX;
        private int randY;
        private string message;
        /// <summary>
        /// Launch points relative to pos, one per mortar fired in a volley.
        /// </summary>
        private List<Vector2> mortarOffsets = new List<Vector2>();
        private Vector2 mortarVel = new Vector2();
        /// <summary>
        /// Launch points relative to pos, one rocket per entry, so a volley has ten rockets.
        /// </summary>
        private List<Vector2> rocketOffsets = new List<Vector2>();
        private float wanderDuration;

        public float WanderDuration
        {
            get { return wanderDuration; }
            set { wanderDuration = value; }
        }

        /// <summary>
        /// Loads the laser and projectile textures through gameReference.Content, builds the fixed
        /// launch offsets and starts in IDLE.
        /// </summary>
        public Vlad(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel,
                     float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom,
                     Texture2D hitMask, GameEngine gameReference)
            :
            base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints,
                 materializeRandom, true)
        {
            this.gameReference = gameReference;
            this.HitPoints = hitPoints;
            this.hitMaskImage = hitMask;
            // Records the starting hit points after they are assigned here.
            this.BaseHitPoints = HitPoints;

            laserBeam = gameReference.Content.Load<Texture2D>("Graphics/VladLaser");
            // The laser frame is 16 px wide and 369 px tall; Update uses that height to hang the
            // beam below the boss.
            laser = new Laser(laserBeam,
                                new Rectangle(0, 0, 16, 369));

            mortarShot = gameReference.Content.Load<Texture2D>("Graphics/MortarShot");
            rocketShot = gameReference.Content.Load<Texture2D>("Graphics/RocketShot");

            // One mortar mouth 140 px to each side of the centre, 40 px above it.
            mortarOffsets.Add(new Vector2(-140, -40));
            mortarOffsets.Add(new Vector2(140, -40));

            //2 rows, 5 columns
            rocketOffsets.Add(new Vector2(-40, -70));
            rocketOffsets.Add(new Vector2(-20, -70));
            rocketOffsets.Add(new Vector2(0, -70));
            rocketOffsets.Add(new Vector2(20, -70));
            rocketOffsets.Add(new Vector2(40, -70));

            // Second row, 20 px below the first, with the same five x positions.
            rocketOffsets.Add(new Vector2(-40, -50));
            rocketOffsets.Add(new Vector2(-20, -50));
            rocketOffsets.Add(new Vector2(0, -50));
            rocketOffsets.Add(new Vector2(20, -50));
            rocketOffsets.Add(new Vector2(40, -50));

            this.Type = "Vlad";

            // Starting in IDLE gives the player 2 s before the boss moves or fires.
            currentState = State.IDLE;
        }

        /// <summary>
        /// Returns the boss to its opening pose: counters and velocity cleared, IDLE state, placed
        /// 150 px above screen centre. Controller rumble is reset before the base reset runs.
        /// </summary>
        public override void Reset()
        {
            idleCounter = 0;
            explodeCounter = 0;
            explosionTimer = 0;

            vel = Vector2.Zero;

            currentState = State.IDLE;

            pos = new Vector2(GameEngine.center.X, GameEngine.center.Y - 150);

            gameReference.level.player.GamepadRumbleReset();

            base.Reset();
        }

        //fires a mortar from each side, up-left and up-right
        public void FireMortars()
        {
            // Reset on every volley so the first offset always gets the left-going velocity.
            mortarNum = 0;

            foreach (Vector2 offset in mortarOffsets)
            {
                // The first mortar goes up-left and the second up-right, matching the left and
                // right offsets.
                if (mortarNum == 0)
                {
                    mortarVel = new Vector2(-4, -4);
                }
                else
                {
                    mortarVel = new Vector2(4, -4);
                }

                // Normalizing (-4,-4) gives about (-0.707,-0.707), so the multiplier alone sets
                // the speed. For example, NORMAL makes it about (-5.66,-5.66), length 8. A
                // difficulty outside the three branches leaves speed 1.
                mortarVel.Normalize();

                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {
                    mortarVel *= 6f;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    mortarVel *= 8f;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {
                    mortarVel *= 10f;
                }

                // Spawned at pos plus the offset with a 12×12 frame pivoted at its centre (6,6).
                Mortar mortar = new Mortar(mortarShot,
                                    new Rectangle(0, 0, 12, 12),
                                    new Vector2(6, 6),
                                    this.pos + offset,
                                    mortarVel,
                                    null,
                                    null,
                                    null,
                                    1,
                                    null,
                                    SpriteEffects.None,
                                    null,
                                    1,
                                    gameReference.level);


                // A single 12×12 frame, so the mortar shows a still image.
                Animation mortarAnimation = new Animation(12, 12, 1, 0, 0);
                mortar.Animations.Add(0, mortarAnimation);
                mortar.CurrentAnimation = 0;
                mortarAnimation.FramesPerSecond = 1;
                // Next's upper bound is exclusive, so Duration is a whole number from 2 to 5.
                mortar.Duration = GameEngine.random.Next(2, 6);

                // Projectiles join the level's enemies list, not a separate shot list.
                gameReference.level.enemies.Add(mortar);

                // Played once per mortar, so each volley triggers the cue twice.
                GameEngine.soundBank.PlayCue("MortarLaunch");

                mortarNum++;
            }
        }

        //fires rockets in a 2 by 5 formation
        public void FireRockets(Vector2 vel)
        {
            // All ten rockets share one velocity, so the 2×5 block keeps its shape in flight; the
            // launch cue plays once per rocket.
            foreach (Vector2 offset in rocketOffsets)
            {
                Rocket rocket = new Rocket(rocketShot,
                                    new Rectangle(0, 0, 16, 16),
                                    new Vector2(8, 8),
                                    this.pos + offset,
                                    vel,
                                    null,
                                    null,
                                    null,
                                    1,
                                    null,
                                    SpriteEffects.None,
                                    null,
                                    1,
                                    gameReference.level);

                // One 16×16 frame matching the rocket's frame rectangle and centre pivot (8,8).
                Animation rocketAnimation = new Animation(16, 16, 1, 0, 0);
                rocket.Animations.Add(0, rocketAnimation);
                rocket.CurrentAnimation = 0;
                rocketAnimation.FramesPerSecond = 1;

                gameReference.level.enemies.Add(rocket);

                GameEngine.soundBank.PlayCue("MissileLaunch");
            }
        }

        /// <summary>
        /// Each component is drawn separately from minValue up to maxValue minus one.
        /// </summary>
        Vector2 RandomVector(int minValue, int maxValue)
        {
            return new Vector2(GameEngine.random.Next(minValue, maxValue), GameEngine.random.Next(minValue, maxValue));
        }

        /// <summary>
        /// Order per call: laser timer, random rocket volley, random mortar volley, state
        /// behaviour, edge check, then the base update. The base update runs last so it sees the
        /// velocity and state chosen here.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // In practice this timer runs while the boss is in WANDERING or another active state
            // not listed.
            if ((currentState != State.IDLE) && (currentState != State.MATERIALIZING) && (currentState != State.EXPLODING) && (currentState != State.SHOOTING))
            {
                shotTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // After more than 2 s the laser cue plays and SHOOTING begins; shotTimer is not
                // cleared until Draw ends the phase.
                if (shotTimer > 2)
                {
                    GameEngine.soundBank.PlayCue("LaserBlast");
                    currentState = State.SHOOTING;
                }
            }

            //choose to shoot rocket or not
            if (GameEngine.random.Next(100) == 1 && currentState != State.EXPLODING && currentState != State.IDLE)
            {
                // A 1-in-100 chance per Update call outside EXPLODING and IDLE.
                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {
                    // EASY aims at a point 20–39 px right of and below Target on each axis, so
                    // rockets drift off the player; speed 10.
                    Vector2 randomVec = new Vector2(GameEngine.random.Next(20, 40), GameEngine.random.Next(20, 40));
                    rocketVel = Target + randomVec - pos;
                    rocketVel.Normalize();
                    rocketVel *= 10f;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    // NORMAL aims straight at Target with speed 12; HARD below does the same with
                    // speed 14.
                    rocketVel = Target - pos;
                    rocketVel.Normalize();
                    rocketVel *= 12f;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {
                    rocketVel = Target - pos;
                    rocketVel.Normalize();
                    rocketVel *= 14f;
                }

                this.FireRockets(rocketVel);
            }

            //choose to fire mortar or not
            if (GameEngine.random.Next(100) == 1 && currentState != State.EXPLODING && currentState != State.IDLE)
            {
                // Rolled separately from the rocket chance, so both volleys can launch in the same
                // call.
                FireMortars();
            }

            switch (currentState)
            {
                case State.IDLE:
                    {
                        // Accumulates seconds; after more than 2 the counter is cleared and
                        // wandering starts.
                        idleCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (idleCounter > 2)
                        {
                            idleCounter = 0;
                            currentState = State.WANDERING;
                        }

                        break;
                    }


                case State.SHOOTING:
                    {
                        // The beam follows pos.X shifted by this frame's horizontal velocity.
                        // Vertically it sits lower than pos.Y by half the boss frame height, plus
                        // half the laser's 369 px height (184), minus 4.
                        laser.pos = new Vector2(pos.X + vel.X,
                                                pos.Y + (frameRect.Height >> 1) + (laser.frameRect.Height >> 1) - 4);
                        laser.Update(gameTime);


                        break;
                    }
                case State.WANDERING:
                    {
                        // Only vel.X is set; the sign comes from switchDirection and the size from
                        // MaxSpeed.
                        if (switchDirection)
                        {
                            vel.X = -1 * MaxSpeed;
                        }
                        else
                        {
                            vel.X = 1 * MaxSpeed;
                        }

                        break;
                    }
                case State.EXPLODING:
                    {
                        // Velocity is held at zero while exploding, so the shake offsets are the
                        // only movement.
                        vel = Vector2.Zero;

                        explodeCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        explosionTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                        // After more than 8 s: screen quake, rumble and the boss explosion cue.
                        // Eight shockwaves are spread around a circle, and then the boss is marked
                        // for deletion.
                        if (explodeCounter > 8)
                        {
                            gameReference.level.screenQuakeTimer = 30;
                            gameReference.level.player.GamepadRumble(0.35f, 0.15f);

                            GameEngine.soundBank.PlayCue("BossExplosion");

                            int size = 8;
                            // A random starting angle turns the whole ring differently each time.
                            float rotation = (float)(GameEngine.random.NextDouble() * fullCircle);
                            for (int i = 0; i < size; i++)
                            {

                                Matrix rotMatrix = Matrix.CreateRotationZ(rotation);
                                // Rotating the unit Y vector gives a direction on the ring;
                                // shockwaves move outward at 3 px per update. vel is zero here, so
                                // its added half contributes nothing.
                                Vector2 vector = Vector2.Transform(Vector2.UnitY, rotMatrix);
                                Vector2 velocity = vector * 3f;
                                velocity += vel * .5f;

                                // Each shockwave starts 1 px out from the boss centre in its own
                                // direction.
                                Vector2 explosionPos = pos + vector;
                                Sprite explosion = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120), new Vector2(60, 60),
                                                           explosionPos, velocity, null, null, null, 0, Color.White, SpriteEffects.None, null);
                                // Seven frames taken across the full shockwave sheet, played
                                // forward once at 15 fps with KillOnComplete set.
                                Animation explosionAnimation = new Animation(gameReference.shockWaveSheet.Width,
                                                                             gameReference.shockWaveSheet.Height, 7, 0, 0);
                                explosionAnimation.FramesPerSecond = 15;
                                explosionAnimation.AnimationType = Animation.animationType.FORWARD_ONCE;
                                explosionAnimation.KillOnComplete = true;
                                explosion.Animations.Add(0, explosionAnimation);
                                explosion.CurrentAnimation = 0;

                                gameReference.level.explosions.Add(explosion);

                                // Advances by 2π/8 so the eight shockwaves are evenly spaced.
                                rotation += (float)(fullCircle / size);
                            }

                            // Set only after the final blast has been queued.
                            markedForDeletion = true;
                        }
                        //Particles exploding effects
                        else
                        {
                            // undo a shake that no draw has undone yet
                            pos.X -= randX; pos.Y -= randY;

                            // Next(-14, 43) gives -14 to 42 on each axis, so the shake leans right
                            // and down.
                            randX = GameEngine.random.Next(-14, 43);

                            randY = GameEngine.random.Next(-14, 43);

                            pos.X += randX; pos.Y += randY;

                            // Bursts happen only while the whole-second count is even: 0–1 s, 2–3
                            // s, 4–5 s and 6–7 s.
                            if ((int)explodeCounter % 2 == 0)
                            {
                                int chunkSize = 4;
                                float rotation = (float)(GameEngine.random.NextDouble() * fullCircle);
                                // explosionTimer keeps growing through odd seconds, so the first
                                // update of an even second bursts at once. After that, bursts are
                                // at least 50 ms apart.
                                if (explosionTimer > 50)
                                {
                                    for (int i = 0; i < chunkSize; i++)
                                    {

                                        Matrix rotMatrix = Matrix.CreateRotationZ(rotation);
                                        Vector2 vector = Vector2.Transform(Vector2.UnitY, rotMatrix);
                                        Vector2 velocity = vector * 3f;
                                        velocity += vel * .5f;

                                        Vector2 explosionPos = pos + vector;
                                        Sprite explosion = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120), new Vector2(60, 60),
                                                                   explosionPos, velocity, null, null, null, 0, Color.White, SpriteEffects.None, null);
                                        Animation explosionAnimation = new Animation(gameReference.shockWaveSheet.Width,
                                                                                     gameReference.shockWaveSheet.Height, 7, 0, 0);
                                        explosionAnimation.FramesPerSecond = 15;
                                        explosionAnimation.AnimationType = Animation.animationType.FORWARD_ONCE;
                                        explosionAnimation.KillOnComplete = true;
                                        explosion.Animations.Add(0, explosionAnimation);
                                        explosion.CurrentAnimation = 0;
                                        gameReference.level.explosions.Add(explosion);

                                        rotation += (float)(fullCircle / chunkSize);
                                    }

                                    GameEngine.soundBank.PlayCue("BossExplosion");

                                    gameReference.level.screenQuakeTimer = 30;
                                    gameReference.level.player.GamepadRumble(0.35f, 0.15f);
                                    // Breaks the boss's own texture and frame into chunks at its
                                    // current, shaken position.
                                    gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_RANDOM,
                                                                                          GameEngine.gameBounds, texture, frameRect,
                                                                                          pos, 2, 64, false, false,
                                                                                          false, true, false));

                                    // Restarts the 50 ms gap after each burst.
                                    explosionTimer = 0;
                                }
                            }
                        }

                        break;
                    }
            }

            // Uses half the bounding box on each side, so any overlap with an edge, including top
            // or bottom, toggles the direction. This happens on every Update call in which the box
            // is outside.
            if (pos.X - boundingBox.Width / 2 < GameEngine.gameBounds.Left ||
                pos.X + boundingBox.Width / 2 > GameEngine.gameBounds.Right ||
                pos.Y - boundingBox.Height / 2 < GameEngine.gameBounds.Top ||
                pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom)
            {
                switchDirection = !switchDirection;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Besides drawing, this ends the laser phase, so its length depends on how often Draw is
        /// called.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (currentState == State.SHOOTING)
            {
                laser.Draw(spriteBatch);

                // After 31 draws the boss returns to defaultState and both laser counters clear,
                // so the next beam waits another 2 s.
                shotDuration++;

                if (shotDuration > 30)
                {
                    currentState = defaultState;
                    shotDuration = 0;
                    shotTimer = 0;
                }
            }

            // The boss is drawn before the health bar so the bar stays on top.
            base.Draw(spriteBatch);

			//define boss health bar positions and health text string

			//GameEngine.center.X - gameReference.bossBarBorder.Width / 2 = center of screen minus half the width of the bossbarBorder texture
            spriteBatch.Draw(gameReference.bossBarBorder, new Vector2((int)GameEngine.center.X - gameReference.bossBarBorder.Width / 2, 676), ColorCycler.WilliamsUltra);

            // Below 50 hit points the bar pulses red, otherwise blue.
            if (HitPoints < 50 && HitPoints != null)
            {
                // The destination width is bossBar.Width × HitPoints / 200 while the source covers
                // the full texture, so the bar is squeezed rather than cropped. For example, 100
                // hit points draws it at half width.
                spriteBatch.Draw(gameReference.bossBar, new Rectangle(
					(int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678, 
					(int)(gameReference.bossBar.Width * (HitPoints.Value / 200d)), 24), 
					new Rectangle(0, 0, gameReference.bossBar.Width, 
					24), ColorCycler.RedPulse);
            }
            else
            {
                spriteBatch.Draw(gameReference.bossBar, new Rectangle(
					(int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678, 
					(int)(gameReference.bossBar.Width * (HitPoints.Value / 200d)), 24), 
					new Rectangle(0, 0, gameReference.bossBar.Width, 24), ColorCycler.BluePulse);
            }

			// The label is drawn twice: black 2 px right and down as a shadow, then in cycling
			// colour on top, centred by half its measured width.
			message = "BOSS";
			spriteBatch.DrawString(gameReference.williamsFont, message,
									new Vector2(GameEngine.center.X - ((gameReference.williamsFont.MeasureString(message)).X / 2) + 2,
									678 + 2), Color.Black);
			spriteBatch.DrawString(gameReference.williamsFont, message,
									new Vector2(GameEngine.center.X - ((gameReference.williamsFont.MeasureString(message)).X / 2),
									678), ColorCycler.RGB);

            //update position for exploding state
            if (currentState == State.EXPLODING && GameEngine.currentGameState != GameEngine.GameState.GAME_PAUSED && GameEngine.currentGameState != GameEngine.GameState.EXIT_LEVEL_PROMPT)
            {
                // Removes the shake after the boss is drawn so pos holds the true position between
                // frames. While paused or at the exit prompt the offset stays and the next shake
                // in Update takes it off.
                pos.X -= randX; pos.Y -= randY;
                // Zeroing makes the subtraction at the start of the next shake in Update remove
                // nothing.
                randX = 0; randY = 0;
            }
        }
    }
}
