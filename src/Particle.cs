using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Red_Ring_Of_Death
{
	public class Particle
	{
        // The position, velocity (speed), acceleration (change in speed), 
        // and rotation of the particle
		public Vector2 Position;
		public Vector2 Velocity;
		public Vector2 Acceleration;
		private float lifeTime;
		private float timeSinceStart;
		private float scale;
		private float rotation;
		private float rotationSpeed;

        // These values all have public accessors:

        // lifeTime - the number of seconds that the particle should exist for
        public float LifeTime
		{
			get { return lifeTime; }
			set { lifeTime = value; }
		}

        // timeSinceStart - the time that the particle has been alive for, out
        //                  of the total lifeTime above
        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        // scale - how large to draw the particle
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        // rotation - the angle (in radians) to rotate the particle counter
        //            clockwise around the center
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        // rotationSpeed - the speed (in radians per sec) of the rotation.
        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }		

        // Active is set to false when the particle should be added to our
        // list of available particles to use
        public bool Active
        {
            // A particle is live while its age is below its lifetime; a fresh Particle has both at
            // 0 and so starts inactive.
            get { return TimeSinceStart < LifeTime; }
        }

        public Random rand = new Random();

		public void Initialize(Vector2 position, Vector2 velocity,
			Vector2 acceleration, float lifeTime, float scale, float rotationSpeed)
		{
			Position = position;
			Velocity = velocity;
			Acceleration = acceleration;
			LifeTime = lifeTime;
			Scale = scale;
			RotationSpeed = rotationSpeed;
			TimeSinceStart = 0.0f;
            // Each particle starts at a random angle, so identical bursts don't look the same.
            Rotation = LevelManager.RandomBetween(0f, MathHelper.TwoPi);
		}

		/// <summary>
		/// Semi-implicit Euler: velocity is updated before position, so this step's acceleration
		/// already affects the move. dt is in seconds.
		/// </summary>
		public void Update(float dt)
		{
            // update the particles velocity, position, rotation, and 
            // time since initialization
			Velocity += Acceleration * dt;
			Position += Velocity * dt;
			Rotation += rotationSpeed * dt;
			TimeSinceStart += dt;
		}

	}
}
