/*
 * Controls the player tank, which always drives right at a fixed speed and can jump, aim and fire
 * a turret, raise a heat-limited shield, and trigger smart and freeze bombs. Update reads input
 * while enabled, applies gravity, shifts the camera vertically to keep the tank in a screen band,
 * runs the base update, then updates shield heat and pans the camera horizontally by the tank's
 * movement. Damage, healing and shield hits come in through checkHealthStatus, increaseHealth and
 * checkShieldDamage; DrawBars draws the HUD apart from Draw.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TileEngine;
#endregion

namespace Red_Ring_Of_Death
{
    public class Player : GameObject
    {
        #region Fields and Properties
        public Shield shield;
        public HealthBar healthBar;
        private ShieldBar shieldBar;

        private Texture2D smartTexture;
        private Vector2 smartPosition;

        private Texture2D freezeTexture;
        private Vector2 freezePosition;

        /// <summary>
        /// True while the shield is raised; Draw only draws the shield, and checkShieldStatus only
        /// drains heat, while it is set.
        /// </summary>
        public bool ShieldSwitch
        {
            get { return shieldSwitch; }
            set { shieldSwitch = value; }
        }

        /// <summary>
        /// Activated means a bomb has been triggered and its effect is running; Active means one is
        /// held and ready, shown as an icon by DrawBars. Pressing the bomb button turns Active into
        /// Activated.
        /// </summary>
        public bool SmartBombActivated
        {
            get { return smartBombActivated; }
            set { smartBombActivated = value; }
        }

        public bool FreezeBombActivated
        {
            get { return freezeBombActivated; }
            set { freezeBombActivated = value; }
        }

        public bool SmartBombActive
        {
            get { return smartBombActive; }
            set { smartBombActive = value; }
        }

        public bool FreezeBombActive
        {
            get { return freezeBombActive; }
            set { freezeBombActive = value; }
        }

        public bool Win
        {
            get { return win; }
            set { win = value; }
        }

        /// <summary>
        /// Static, so it holds the movement of the last player updated and is shared by every
        /// instance.
        /// </summary>
        public static Vector2 CameraMove;

        /// <summary>
        /// Assigned to velocity.X on every enabled update, so the tank keeps driving right at this
        /// speed.
        /// </summary>
        public float moveScale = 280.0f;

        /// <summary>
        /// Added to velocity every update as gravity; the vertical result is then clamped to
        /// -800..1200.
        /// </summary>
        Vector2 fallSpeed = new Vector2(0, 20);

        private bool shieldSwitch = false;
        public bool recentlyHit = false;
        private bool smartBombActive = false;
        private bool freezeBombActive = false;

        private bool smartBombActivated = false;
        private bool freezeBombActivated = false;
        /// <summary>
        /// Counts seconds since the freeze bomb was triggered; checkFreezeBombStatus ends the
        /// effect once it reaches freezeDuration.
        /// </summary>
        public float freezeTimer = 0.0f;
        public float freezeDuration = 3.0f;

        
        AnimationStrip turretSprite;
        Vector2 turretAngle = Vector2.Zero;

        private bool win = false;
        /// <summary>
        /// Vertical camera shift made by repositionCamera on the latest update; zero when the tank
        /// stayed inside the band.
        /// </summary>
        public float repositionEnemy = 0f;
        #endregion

        /// <summary>
        /// Run and jump use the same sprite sheet; jump plays once at 0.06 seconds per frame and
        /// then hands back to run.
        /// </summary>
        public Player(ContentManager content)
        {
            animations.Add("run", new AnimationStrip(content.Load<Texture2D>("Textures\\Player\\tank"), 96, "run"));
            animations.Add("jump", new AnimationStrip(content.Load<Texture2D>("Textures\\Player\\tank"), 96, "jump"));
            animations["jump"].LoopAnimation = false;
            animations["jump"].FrameLength = 0.06f;
            animations["jump"].NextAnimation = "run";

            WeaponManager.BulletTexture = content.Load<Texture2D>("Textures\\Bullet");

            frameWidth = 96;
            frameHeight = 96;

            CollisionRectangle = new Rectangle(8, 40, 80, 56);
            drawDepth = 0.825f;
            enabled = true;
            alpha = 1.0f;

            PlayAnimation("run");
            codeBasedBlocks = false;
            shield = new Shield(content, worldLocation);

            healthBar = new HealthBar(content.Load<Texture2D>("Textures\\HUD\\Health"));
            shieldBar = new ShieldBar(content.Load<Texture2D>("Textures\\HUD\\Shield"));

            smartTexture = content.Load<Texture2D>("Textures\\SmartBomb");
            freezeTexture = content.Load<Texture2D>("Textures\\FreezeBomb");

            smartPosition = new Vector2(940, 120);
            freezePosition = new Vector2(1000, 120);
            turretSprite = new AnimationStrip(content.Load<Texture2D>("Textures\\Gun"), 96, "turret");
            verticalMomentumOffset = 0f;
        }

        /// <summary>
        /// Update the player and checks player input / shield state
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (enabled)
            {
                string animation = "run";

                // Horizontal speed is reset each frame, while vertical velocity carries over for
                // jumps and falling.
                velocity = new Vector2(moveScale, velocity.Y);

                handleTurretInput(gameTime);
                handleKeyboardShots(InputManager.KeyboardState);
                
                //JUMP
                if (InputManager.IsNewKeyPress(Keys.Space) ||
                    InputManager.IsNewButtonPress(Buttons.A))
                {
                    // Jumping needs a fresh press and ground contact, so holding the button cannot
                    // chain jumps.
                    if (onGround)
                    {
                        Jump();
                        animation = "jump";
                        
                        SoundManager.PlayCue("Tank Jump");
                    }
                }
                if (InputManager.IsKeyDown(Keys.Y) ||
                    InputManager.IsButtonDown(Buttons.Y))
                {
                    // The button is polled as held, but clearing smartBombActive makes each bomb
                    // fire only once.
                    if (smartBombActive)
                    {
                        SmartBombActivated = true;
                        smartBombActive = false;

                        SoundManager.PlayCue("EMP Shorter");
                    }
                }
                if (InputManager.IsKeyDown(Keys.B) ||
                    InputManager.IsButtonDown(Buttons.B))
                {
                    if (freezeBombActive)
                    {
                        FreezeBombActivated = true;
                        freezeBombActive = false;
                        freezeTimer = 0.0f;

                        SoundManager.PlayCue("Crystallize");
                    }
                }
                // While overheating the shield can neither be raised nor recharge; otherwise, with
                // the button up, heat refills by 0.1 per frame, e.g. from 40 to 100 in 600 frames.
                if (!shield.IsOverheating)
                {
                    if (InputManager.IsKeyDown(Keys.A) ||
                        InputManager.IsButtonDown(Buttons.RightTrigger))
                    {
                        ShieldSwitch = true;
                    }
                    else
                    {
                        ShieldSwitch = false;

                        if (shieldBar.lifeRemaining < 100)
                        {
                            shieldBar.lifeRemaining += 0.1f;

                            shieldBar.lifeRemaining = MathHelper.Clamp
                                (shieldBar.lifeRemaining, 0, 100);
                        }
                    }
                }

                // Keeps the jump animation until it ends and switches itself to run, instead of
                // cutting it off on the next frame.
                if (currentAnimation == "jump")
                    animation = "jump";

                if (animation != currentAnimation)
                    PlayAnimation(animation);
            }

            // Gravity and the clamp run even when disabled, so a killed tank still falls.
            velocity += fallSpeed;
            velocity.Y = MathHelper.Clamp(velocity.Y, -800, 1200);

            repositionEnemy = repositionCamera();
            
            base.Update(gameTime);

            //IDLE BEAHVIOUR START
            if (moveAmount.X < 0.01f && moveAmount.Y < 0.01f)
            {
                // When the tank moved less than 0.01 on both axes while on the ground, onGround is
                // cleared and it is nudged 5 pixels down, so it counts as airborne until it lands
                // again.
                if (onGround == true)
                {
                    onGround = false;
                    worldLocation.Y += 5;
                }
            }
            //IDLE BEAHVIOUR END

            checkShieldStatus(gameTime);
            // Runs after checkShieldStatus, so a shield that empties this frame starts its
            // cooldown in the same update.
            checkShieldOverheating(elapsed);

            // Moves the camera horizontally only, by the tank's movement of this frame. Vertical
            // camera motion is handled in repositionCamera.
            CameraMove = moveAmount;
            TileEngine.Camera.Move(new Vector2(CameraMove.X, 0));
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            if(enabled)
            { 
                // The turret is drawn at the tank centre in screen space, rotated to its aim with
                // RelativeCenter as origin at the tank's depth, and only while the tank is alive.
                spriteBatch.Draw(turretSprite.Texture, Camera.WorldToScreen(Center), turretSprite.FrameRectangle,
                    Color.White * Alpha, turretSprite.Rotation, RelativeCenter, 1.0f, SpriteEffects.None, drawDepth);
            }

            if (shieldSwitch)
                shield.Draw(spriteBatch);
        }

        /// <summary>
        /// Responsible for drawing the player's health bar
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void DrawBars(SpriteBatch spriteBatch)
        {
            healthBar.Draw(spriteBatch);
            shieldBar.Draw(spriteBatch);

            if (smartBombActive)
                spriteBatch.Draw(smartTexture, smartPosition, Color.White);

            if (freezeBombActive)
                spriteBatch.Draw(freezeTexture, freezePosition, Color.White);

        }

        /// <summary>
        /// Make the player jump
        /// </summary>
        public void Jump()
        {
            // -800 matches the upward limit of the clamp in Update, so a jump starts at the
            // fastest rise allowed.
            velocity.Y = -800;
        }

        /// <summary>
        /// Turn off the player's enabled value, effectively killing them
        /// </summary>
        public void Kill()
        {
            // Once disabled, Update skips input and the forced forward speed, so velocity.X stays
            // at zero.
            velocity.X = 0;
            enabled = false;
            SoundManager.PlayCue("Tank Death");
        }

        /// <summary>
        /// Applies damage, clamps health to 0..100 and kills the tank at zero: health 15 and damage
        /// 20 give -5, clamped to 0, so Kill runs.
        /// </summary>
        public void checkHealthStatus(int damage)
        {
            recentlyHit = true;
            healthBar.currentHealth -= damage;
            healthBar.currentHealth = MathHelper.Clamp (healthBar.currentHealth, 0, 100);

            SoundManager.PlayCue("Collision");

            if (healthBar.currentHealth == 0)
            {
                Kill();
            }
        }

        public void increaseHealth(int amount)
        {
            healthBar.currentHealth += amount;
            healthBar.currentHealth = MathHelper.Clamp(healthBar.currentHealth, 0, 100);
        }

        /// <summary>
        /// Advances by the elapsed seconds passed in and does nothing until a freeze bomb is
        /// triggered.
        /// </summary>
        public void checkFreezeBombStatus(float elapsed)
        {
            if (FreezeBombActivated)
            {
                freezeTimer += elapsed;

                if(freezeTimer >= freezeDuration)
                {
                    FreezeBombActivated = false;
                    freezeTimer = 0.0f;         //Reset the timer
                }
            }
        }

        /// <summary>
        /// Keeps the tank's screen Y between ViewPort.Height - 480 and ViewPort.Height - 408 by
        /// moving the camera by the overshoot; with a 720-pixel viewport the band is 240..312, so
        /// at screenY 200 the camera moves by -40. The return value is measured from
        /// Camera.Position before and after, giving the shift that actually happened.
        /// </summary>
        private float repositionCamera()
        {
            int screenY = (int)TileEngine.Camera.WorldToScreen(worldLocation).Y;

            float oldCameraY = TileEngine.Camera.Position.Y;
            float cameraShift = 0f;
            
            if (screenY < TileEngine.Camera.ViewPort.Height - 480)
            {
                TileEngine.Camera.Move(new Vector2(0, screenY - (TileEngine.Camera.ViewPort.Height - 480)));
                float newCameraY = TileEngine.Camera.Position.Y;
                cameraShift = newCameraY - oldCameraY;
            }
            if (screenY > TileEngine.Camera.ViewPort.Height - 408)
            {
                TileEngine.Camera.Move(new Vector2(0, screenY - (TileEngine.Camera.ViewPort.Height - 408)));
                float newCameraY = TileEngine.Camera.Position.Y;
                cameraShift = newCameraY - oldCameraY;
            }
            return cameraShift;
        }

        /// <summary>
        /// Reads the shot direction from the gamepad's left thumbstick
        /// </summary>
        /// <param name="gamePadState"></param>
        private Vector2 handleGamePadShots(GamePadState gamePadState)
        {
            // Y is negated because the thumbstick reports up as positive while screen Y grows
            // downward.
            return new Vector2(
                gamePadState.ThumbSticks.Left.X,
                -gamePadState.ThumbSticks.Left.Y);
        }

        /// <summary>
        /// Numpad keys map to eight directions laid out like the keypad; when several are held the
        /// last matching check wins, and diagonals are not normalised here.
        /// </summary>
        private static Vector2 handleKeyboardShots(KeyboardState keyState)
        {
            Vector2 direction = Vector2.Zero;
            if (InputManager.IsKeyDown(Keys.NumPad1))
                direction = new Vector2(-1, 1);
            if (InputManager.IsKeyDown(Keys.NumPad2))
                direction = new Vector2(0, 1);
            if (InputManager.IsKeyDown(Keys.NumPad3))
                direction = new Vector2(1, 1);
            if (InputManager.IsKeyDown(Keys.NumPad4))
                direction = new Vector2(-1, 0);
            if (InputManager.IsKeyDown(Keys.NumPad6))
                direction = new Vector2(1, 0);
            if (InputManager.IsKeyDown(Keys.NumPad7))
                direction = new Vector2(-1, -1);
            if (InputManager.IsKeyDown(Keys.NumPad8))
                direction = new Vector2(0, -1);
            if (InputManager.IsKeyDown(Keys.NumPad9))
                direction = new Vector2(1, -1);

            return direction;
        }

        /// <summary>
        /// Keyboard and thumbstick directions are summed, then normalised: NumPad6 (1, 0) plus
        /// stick up (0, -1) gives about (0.71, -0.71). With no input the turret keeps its last
        /// angle. Firing is skipped on level 10, and shots spawn 16 pixels up and left of the
        /// centre.
        /// </summary>
        private void handleTurretInput(GameTime gameTime)
        {
            Vector2 direction = Vector2.Zero;
            direction += handleKeyboardShots(InputManager.KeyboardState);
            direction += handleGamePadShots(InputManager.GamePadState);

            if (direction != Vector2.Zero)
            {
                direction.Normalize();
                turretAngle = direction;

                if (WeaponManager.CanFireWeapon && LevelManager.CurrentLevel != 10)
                    WeaponManager.FireWeapon(new Vector2(Center.X - 16, Center.Y - 16),
                        direction * WeaponManager.WeaponSpeed);
            }
            turretSprite.RotateTo(turretAngle);
        }

        /// <summary>
        /// While raised the shield loses 0.2 heat per frame, so a full bar lasts 500 frames. The
        /// overheat cue plays only if the bar empties while raised, but any empty bar starts
        /// overheating and lowers the shield.
        /// </summary>
        private void checkShieldStatus(GameTime gameTime)
        {
            if (shieldSwitch)
            {
                shieldBar.lifeRemaining -= 0.2f;
                
                shieldBar.lifeRemaining = MathHelper.Clamp
                    (shieldBar.lifeRemaining, 0, 100);
                
                shield.Update(gameTime, worldLocation);

                if (shieldBar.lifeRemaining == 0)
                    SoundManager.PlayCue("Overheat");
            }

            if (shieldBar.lifeRemaining == 0)
            {
                shield.IsOverheating = true;
                ShieldSwitch = false;
            }
        }

        private void checkShieldOverheating(float elapsed)
        {
            if (shield.IsOverheating == true)
            {
                shield.overheatTimer += elapsed;

                // After the cooldown the bar restarts at 40, not full.
                if (shield.overheatTimer >= shield.overheatDuration)
                {
                    shield.IsOverheating = false;
                    shield.overheatTimer = 0.0f;
                    shieldBar.lifeRemaining = 40;
                }
            }
        }
        /// <summary>
        /// Shield hits drain the same bar as holding the shield; reaching zero starts overheating
        /// on the next checkShieldStatus.
        /// </summary>
        public void checkShieldDamage(int damage)
        {
            shieldBar.lifeRemaining -= damage;
            shieldBar.lifeRemaining = MathHelper.Clamp(
                shieldBar.lifeRemaining, 0, 100);
        }
    }
}
