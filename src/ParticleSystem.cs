/*
 * Runs a single burst of particles from a fixed-size pool. The constructor stores the ranges and
 * calls AddParticles. That call fixes acceleration and spin, builds the pool, loads the texture
 * and starts a random number of particles at one point, each with random direction, speed,
 * lifetime, scale and spin. Update moves only active particles and queues expired ones as free.
 * Draw fades each particle in and out over its life and grows it slightly.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Red_Ring_Of_Death
{
    public class ParticleSystem
    {
        #region Fields
        public ContentManager Content;

        Texture2D texture;
        Vector2 origin;
        int howManyEffects;

        Particle[] particles;
        Queue<Particle> freeParticles;

        public int minNumParticles;
        public int maxNumParticles;
        public float minInitialSpeed;
        public float maxInitialSpeed;
        public float minAcceleration;
        public float maxAcceleration;
        public float minRotationSpeed;
        public float maxRotationSpeed;
        public float minLifetime;
        public float maxLifetime;
        public float minScale;
        public float maxScale;
        public string textureName;
        public Vector2 worldLocation;
        /// <summary>
        /// Added to every particle's starting velocity, so the whole burst drifts with it.
        /// </summary>
        public Vector2 momentum;
        #endregion

        #region Properties
        public int FreeParticleCount
        {
            get { return freeParticles.Count; }
        }

        public Rectangle WorldRectangle
        {
            get
            {
                // Sized from the texture, which AddParticles loads during construction.
                return new Rectangle((int)worldLocation.X, (int)worldLocation.Y,
                    texture.Width, texture.Height);
            }
        }
        #endregion

        #region Constructors

        public ParticleSystem(ContentManager Content, int howManyEffects, Vector2 location, Vector2 momentum,
            float minInitialSpeed, float maxInitialSpeed, float minLifetime, float maxLifetime,
            float minScale, float maxScale, int minNumParticles, int maxNumParticles, string textureName)
        {
            this.Content = Content;
            this.howManyEffects = howManyEffects;
            this.minInitialSpeed = minInitialSpeed;
            this.maxInitialSpeed = maxInitialSpeed;
            this.minLifetime = minLifetime;
            this.maxLifetime = maxLifetime;
            this.minScale = minScale;
            this.maxScale = maxScale;
            this.minNumParticles = minNumParticles;
            this.maxNumParticles = maxNumParticles;
            this.textureName = textureName;
            worldLocation = location;
            this.momentum = momentum;

            AddParticles(location);
        }
        #endregion

        #region Add Particles
        public void AddParticles(Vector2 where)
        {
            // Must run first: the constructor never sets the acceleration and rotation ranges, and
            // InitializeParticle reads them.
            InitializeConstants();
            // Each call replaces the pool, so particles from an earlier call are no longer updated
            // or drawn. With howManyEffects 3 and maxNumParticles 20 the pool holds 60.
            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(howManyEffects * maxNumParticles);

            for (int i = 0; i < particles.Length; i++)
            {
                // A new Particle has lifetime and elapsed time both 0, so it stays inactive until
                // it is initialized.
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }

            texture = Content.Load<Texture2D>("Textures\\Particles\\" + textureName);

            // A centred origin makes particles rotate and scale about their middle; integer
            // division drops half a pixel on odd sizes.
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;

            int numParticles = LevelManager.rand.Next(minNumParticles, maxNumParticles);

            // The free-count check ends the loop if the pool runs out before numParticles have
            // started.
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                Particle p = freeParticles.Dequeue();

                InitializeParticle(p, where);
            }
        }

        public void InitializeParticle(Particle p, Vector2 where)
        {
            Vector2 direction = PickRandomDirection();

            float velocity =  LevelManager.RandomBetween(minInitialSpeed, maxInitialSpeed);
            float acceleration =  LevelManager.RandomBetween(minAcceleration, maxAcceleration);
            float lifetime =  LevelManager.RandomBetween(minLifetime, maxLifetime);
            float scale =  LevelManager.RandomBetween(minScale, maxScale);
            float rotationSpeed =  LevelManager.RandomBetween(minRotationSpeed, maxRotationSpeed);

            // Velocity is the random speed along the direction plus momentum. Acceleration uses
            // the same direction and is zero under the ranges set in InitializeConstants.
            p.Initialize(where, velocity * direction + momentum, acceleration * direction,
                lifetime, scale, rotationSpeed);
        }

        public void InitializeConstants()
        {
            minAcceleration = 0;
            maxAcceleration = 0;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;
        }

       
        // PickRandomDirection - pick a random, normalized vector
        public virtual Vector2 PickRandomDirection()
        {
            float angle =  LevelManager.RandomBetween(0, MathHelper.TwoPi);
            // The cosine and sine of one angle form a unit vector, so the speed alone sets the
            // magnitude.
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
        #endregion

        #region Update and Draw
        public void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach (Particle p in particles)
            {
                if (!p.Active)
                    continue;

                p.Update(elapsedTime);

                // if that update finished the particle's life, add it to the
                // free list
                if (!p.Active)
                {
                    // Only a particle that expires during this update is queued, so each particle
                    // is added once per life.
                    freeParticles.Enqueue(p);
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            foreach (Particle p in particles)
            {
                if (!p.Active)
                    continue;

                float normalizedLifetime = p.TimeSinceStart / p.LifeTime;

                // 4t(1 − t) is 0 at birth and death and 1 at mid-life; at t = 0.25 the alpha is
                // 0.75.
                float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);
                Color color = Color.White * alpha;

                // Size grows from 75% to 100% of the particle's scale; at t = 0.25 it is 81.25%.
                float scale = p.Scale * (.75f + .25f * normalizedLifetime);

                spriteBatch.Draw(texture, p.Position, null, color, p.Rotation,
                    origin, scale, SpriteEffects.None, .85f);
            }
        }
        #endregion
    }
}
