using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// A single line of menu text with a pulsing overlay and events for select, left and right.
    /// </summary>
    class MenuEntry
    {
        #region Fields

        string text;
        float selectionFade;
        private float fadeIncrement = 0.1f;
        private float alpha;
        Vector2 position;
        int padding;


        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets or sets the position at which to draw this menu entry.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public float Alpha
        {
            get { return alpha; }
            // Clamp returns the bound itself, so Update can test for exactly 0.5f or 0.85f.
            set { alpha = MathHelper.Clamp(value, 0.5f, 0.85f); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<EventArgs> Selected;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry()
        {
            // With no subscribers, raising the event does nothing.
            if (Selected != null)
                Selected(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event raised when the option of the menu entry is moved left.
        /// </summary>
        public event EventHandler<EventArgs> OptionLeft;

        /// <summary>
        /// Method for raising the OptionLeft event.
        /// </summary>
        protected internal virtual void PerformOptionLeft()
        {
            if (OptionLeft != null)
                OptionLeft(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when the option of the menu entry is moved right.
        /// </summary>
        public event EventHandler<EventArgs> OptionRight;

        /// <summary>
        /// Method for raising the OptionRight event.
        /// </summary>
        protected internal virtual void PerformOptionRight()
        {
            if (OptionRight != null)
                OptionRight(this, EventArgs.Empty);
        }

        #endregion

        #region Initialization


        public MenuEntry(string text)
        {
            this.text = text;
            // Starts at the top of the pulse range, so the first Update dims the overlay.
            alpha = 0.85f;
            padding = 8;
        }

        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            float fadeTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The overlay alpha drifts by 0.1 per second between 0.5 and 0.85. That is 3.5 seconds
            // each way, and the direction flips when a bound is reached.
            Alpha -= fadeTime * fadeIncrement;
            if (Alpha == 0.5f || Alpha == 0.85f)
                fadeIncrement *= -1.0f;

            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // At 4 per second, selectionFade goes from 0 to 1 in a quarter second and is held
            // within 0..1.
            if (isSelected)
                selectionFade = System.Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = System.Math.Max(selectionFade - fadeSpeed, 0);

        }

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, bool isSelected,GameTime gameTime)
        {
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;           
            SpriteFont font = screenManager.Font;
            SpriteFont overlay = screenManager.FontOverlay;
            SpriteFont outerOverlay = screenManager.FontBlue;

            // The origin is half the line spacing, so Position marks the vertical middle and the
            // left edge of the text.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            // Draw text, centered on the middle of each line.            

            //lower level of text
            spriteBatch.DrawString(font, text, position, Color.White * screen.TransitionAlpha,
              0, origin, 1, SpriteEffects.None, 0);

            //upper level of text
            spriteBatch.DrawString(overlay, text, position,
              Color.White * Alpha * screen.TransitionAlpha, 0, origin, 1, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // Adds 8 pixels of padding between entries.
            return screen.ScreenManager.Font.LineSpacing + padding; ;
        }

        /// <summary>
        /// Queries how wide the entry is, used for centering on the screen.
        /// </summary>
        public virtual int GetWidth(MenuScreen screen)
        {
            // The measured width is truncated to whole pixels.
            return (int)screen.ScreenManager.Font.MeasureString(Text).X;
        }


        #endregion
    }
}
