/*
 * Lets the player set sound-effect and music volume from 0 to 100 percent in steps of 10. Two menu
 * entries have their left and right option events wired in the constructor to handlers that clamp
 * the value, play a menu cue and pass the new level to SoundManager as a fraction. Each handler
 * also copies its value into a static field, so a later OptionsScreen starts from the last chosen
 * levels. HandleInput forwards D-pad presses for the selected entry and returns to a new main menu
 * on B; Draw prints each percentage beside its entry.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Red_Ring_Of_Death
{
    class OptionsScreen : MenuScreen // inherits from the MenuScreen, to have binding with the entries
    {
        private Texture2D background;
        private Texture2D buttonsB;
        private int soundFxVolume = 100;
        private int musicVolume = 100;

        /// <summary>
        /// Static, so the last chosen levels outlive this screen and seed the next instance's
        /// volumes in the constructor.
        /// </summary>
        static int soundFxtemp = 100;
        static int musicFxtemp = 100;
       
        public OptionsScreen() : base("Options")
        {   // setting default screen transition time
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            // create entries to asssign Volume
            MenuEntry soundFxVolumeMenuEntry = new MenuEntry("Sound Effects Volume:       ");
            MenuEntry musicVolumeMenuEntry = new MenuEntry("Music Volume:       ");

            // set Entries OptionLeft & OptionRight
            soundFxVolumeMenuEntry.OptionLeft += new EventHandler<EventArgs>(SoundFxOptionLeft);
            soundFxVolumeMenuEntry.OptionRight += new EventHandler<EventArgs>(SoundFxOptionRight);
            musicVolumeMenuEntry.OptionLeft += new EventHandler<EventArgs>(MusicOptionLeft);
            musicVolumeMenuEntry.OptionRight += new EventHandler<EventArgs>(MusicOptionRight);
            
            // this applies changes
            MenuEntries.Add(soundFxVolumeMenuEntry);
            MenuEntries.Add(musicVolumeMenuEntry);
            // A stored value of 100 equals the field default, so skipping the copy in that case
            // gives the same result.
            if (soundFxtemp != 100)
                soundFxVolume = soundFxtemp;
            if (musicFxtemp != 100)
                musicVolume = musicFxtemp;
        }
        public override void LoadContent()
        {
            // The content manager is created only when none exists yet, so a later load reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            background = content.Load<Texture2D>(@"Textures\RedPulse");
            buttonsB = content.Load<Texture2D>(@"Textures\Buttons\xboxControllerButtonB");
            base.LoadContent();  // refer to the base class, MenuScreen to include those content files
        }
        public override void HandleInput()
        {
            // when B is pressed, have to exit screen, do this to always return back to the mainmenu
            if (InputManager.IsNewButtonPress(Buttons.B))
            {
                // Music is stopped and this screen exits before a fresh MainMenuScreen is pushed,
                // so B always leads to the main menu whichever screen opened the options.
                SoundManager.StopMusic();
                ExitScreen();
                ScreenManager.AddScreen(new MainMenuScreen());
            }
            if (InputManager.IsNewButtonPress(Buttons.DPadLeft))
            {
                PerformOptionLeft(selectedEntry);  // set the current entry to set those values
            }
            if (InputManager.IsNewButtonPress(Buttons.DPadRight))
            {
                PerformOptionRight(selectedEntry);  // set the current entry to set those values
            }
            base.HandleInput();
        }
        void SoundFxOptionLeft(object sender, EventArgs e)
        {
            // The cue plays only while the value can still move: from 10 it plays and drops to 0,
            // while at 0 the press is silent and Math.Max keeps it at 0.
            if (soundFxVolume != 0)
                SoundManager.PlayCue("MenuLeftRight");
            soundFxVolume = Math.Max(soundFxVolume - 10, 0);
            soundFxtemp = soundFxVolume;
            // Dividing by 100.0f gives a float fraction, so 70 becomes 0.7f.
            SoundManager.SetSoundFXVolume(soundFxVolume / 100.0f);
        }
        void SoundFxOptionRight(object sender, EventArgs e)
        {
            if (soundFxVolume != 100)
                SoundManager.PlayCue("MenuLeftRight");
            // Clamped at 100: from 90 it rises to 100, and a further press stays at 100 with no
            // cue.
            soundFxVolume = Math.Min(soundFxVolume + 10, 100);
            soundFxtemp = soundFxVolume;
            SoundManager.SetSoundFXVolume(soundFxVolume / 100.0f);
        }
        /// <summary>
        /// Mirrors the sound-effect handlers, updating its own static copy and SoundManager's music
        /// volume.
        /// </summary>
        void MusicOptionLeft(object sender, EventArgs e)
        {
            if (musicVolume != 0)
                SoundManager.PlayCue("MenuLeftRight");
            musicVolume = Math.Max(musicVolume - 10, 0);
            musicFxtemp = musicVolume;
            SoundManager.SetMusicVolume(musicVolume / 100.0f);
        }
        void MusicOptionRight(object sender, EventArgs e)
        {
            if (musicVolume != 100)
                SoundManager.PlayCue("MenuLeftRight");
            musicVolume = Math.Min(musicVolume + 10, 100);
            musicFxtemp = musicVolume;
            SoundManager.SetMusicVolume(musicVolume / 100.0f);
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont spriteFont1 = ScreenManager.Font;
            SpriteFont spriteFont2 = ScreenManager.FontOverlay;
            spriteBatch.Begin();
            // Every colour is multiplied by TransitionAlpha so the background, button hint and
            // values fade with the screen's transition.
            spriteBatch.Draw(background, new Rectangle(0, 0, background.Width, background.Height), Color.White * TransitionAlpha);
            spriteBatch.Draw(buttonsB, new Vector2(840.0f, 600.0f), null, Color.White * TransitionAlpha, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1.0f);
            spriteBatch.DrawString(spriteFont1, "Back", new Vector2(920, 600), Color.White * TransitionAlpha);
            
            // Only the digits are measured, without the percent sign; used as the draw origin,
            // this makes the digits end at the anchor point with the '%' extending past it, so 0,
            // 50 and 100 line up on the right.
            Vector2 soundFxVolumeValue = spriteFont1.MeasureString(soundFxVolume.ToString());
            Vector2 musicVolumeValue = spriteFont1.MeasureString(musicVolume.ToString());

            // soundFx player entry
            spriteBatch.DrawString(spriteFont1, soundFxVolume.ToString()+"%",new Vector2(MenuEntries[0].Position.X + 510.0f, MenuEntries[0].Position.Y), Color.White * TransitionAlpha, 0, new Vector2(soundFxVolumeValue.X, soundFxVolumeValue.Y / 3), 1.0f, SpriteEffects.None, 1.0f);
            // The same text is drawn again in the overlay font, with its colour further scaled by
            // Alpha, on top of the first pass.
            spriteBatch.DrawString(spriteFont2, soundFxVolume.ToString() + "%", new Vector2(MenuEntries[0].Position.X + 510.0f, MenuEntries[0].Position.Y), Color.White * TransitionAlpha * Alpha, 0, new Vector2(soundFxVolumeValue.X, soundFxVolumeValue.Y / 3), 1.0f, SpriteEffects.None, 1.0f);
            // music player entry 
            spriteBatch.DrawString(spriteFont1, musicVolume.ToString() + "%", new Vector2(MenuEntries[1].Position.X + 350.0f, MenuEntries[1].Position.Y), Color.White * TransitionAlpha, 0, new Vector2(musicVolumeValue.X, musicVolumeValue.Y / 3), 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.DrawString(spriteFont2, musicVolume.ToString()+"%",new Vector2(MenuEntries[1].Position.X + 350.0f, MenuEntries[1].Position.Y), Color.White * TransitionAlpha * Alpha, 0, new Vector2(musicVolumeValue.X, musicVolumeValue.Y / 3), 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.End();
            // base.Draw runs after spriteBatch.End, outside this batch.
            base.Draw(gameTime);
        }

    }
}
