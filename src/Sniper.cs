using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using TileEngine;


namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Fires one bullet every WeaponFireDelay seconds and owns the updating and drawing of those
    /// bullets.
    /// </summary>
    public class Sniper : GameObject
    {
        public Texture2D BulletTexture;
        public List<Bullet> Shots = new List<Bullet>();
        /// <summary>
        /// Negative, so the (1, 0) direction sends bullets toward negative X.
        /// </summary>
        public float WeaponSpeed = -1000.0f;
        private Vector2 direction;
        float shotTimer = 0.0f;
        float shotMinTimer = 1.0f;
        public float WeaponFireDelay
        {
            get { return shotMinTimer; }
        }

        public bool CanFireWeapon
        {
            get { return(shotTimer >= WeaponFireDelay); }
        }

        public Sniper(ContentManager content, int cellX, int cellY)
        {
            animations.Add("idle", new AnimationStrip(content.Load<Texture2D>(@"Textures\Enemies\Sniper"), 96, "idle"));
            animations["idle"].LoopAnimation = true; // loops the animation
            animations["idle"].FrameLength = 0.25f;   //This adds a frame delay
            BulletTexture = content.Load<Texture2D>(@"Textures\EnemyBullet");
            frameHeight = 96;
            frameWidth = 96;
            CollisionRectangle = new Rectangle(20, 4, 56, 88);
            worldLocation = new Vector2(cellX * Tile.Width, cellY * Tile.Height);
            enabled = true;
            //If true, the NPCs will use code to avoid falling into holes
            //If false, you will have to place extra blocks directly below the hole to block it
            codeBasedBlocks = false;

            //Properties for flyer only
            //The Flying NPCs will ignore gravity and might "sin" when hovering
            flyer = false;
            alpha = 1.0f;
            PlayAnimation("idle");
        }
        private void AddShot(Vector2 location, Vector2 velocity)
        {
            // Launched at 1000 but capped at 900: the bullet's first update turns (-1000, 0) into
            // (-900, 0).
            Bullet shot = new Bullet(BulletTexture, 32, "fire", location, velocity, 900.0f, 0.0f);
            shot.RotateTo(velocity);
            Shots.Add(shot);
            // Resetting to zero rather than subtracting the delay drops the time past the
            // threshold, so shots are at least one second apart plus part of a frame.
            shotTimer = 0.0f;
        }

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            shotTimer += elapsed;
            //Update the Sniper's Shots
            if (CanFireWeapon)
            {
                direction = new Vector2(1, 0);
                // The bullet frame is 32 wide, so shifting by 16 puts its center on the sniper's
                // center.
                AddShot(new Vector2(Center.X-16, Center.Y-16), direction * WeaponSpeed);    // the shot starts centered on the sniper
                SoundManager.PlayCue("Enemy Shot 2");
            }

            for (int i = Shots.Count - 1; i >= 0; i--)
                Shots[i].Update(gameTime);

           

            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach (Bullet shot in Shots)
            {
                shot.Draw(spriteBatch);
            }
            base.Draw(spriteBatch);
        }


    }
}
