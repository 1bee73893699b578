using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TileEngine;



namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Follows one of four fixed routes, picked at random when built. It flies straight at the
    /// current waypoint at constant speed and takes the next one from the queue once within reach.
    /// </summary>
    public class Flyers : GameObject
    {
        float flySpeed = 460.0f;  // how fast it can fly
        Vector2 fallSpeed = new Vector2(0.0f, 200.0f); // how fast does it fall
        List<List<Vector2>> pathWaypoints = new List<List<Vector2>>();  // a 2D list which stores all the (x,y) points currently avaliable
        Queue<Vector2> waypoints = new Queue<Vector2>();   // stores the waypoints of the chosen path in a FIFO storage
        int path = 0;   // which one of the pathWaypoints will be chosen
        Vector2 currentWaypoint = Vector2.Zero; // where will it head to, stores vector(x,y) its world point will head to
        Vector2 previousLocation = Vector2.Zero; // stores its last known (x,y) location
        Random rand = new Random();  // generate random variables to use for randomizing paths

        public Flyers(ContentManager content, int cellX, int cellY)  // contains the content(file textures), and its position
                                                                     // cellX and cellY --> which map cell the flyer starts in
        {

            animations.Add("fly", new AnimationStrip(content.Load<Texture2D>(@"Textures\Enemies\Flyer"), 48, "fly"));  // calls a flyer animation, to have fluid motion
            animations["fly"].LoopAnimation = true; // loops the animation
            animations["fly"].FrameLength = 0.01f;   //This adds a frame delay
            frameHeight = 48;   // height of frame, has to be set to calculate collisions(hitboxes) correctly and be fluid
            frameWidth = 48;  // width of the frame has to be set to calculate collisions correctly and be fluid
            CollisionRectangle = new Rectangle(4, 4, 40, 40);  // sets a collision rectangle to determine when something has collided with(hitbox of entity) something
            worldLocation = new Vector2(cellX * Tile.Width, cellY * Tile.Height);  // the world location is set from the cell position
            
            enabled = true;   // turn the flyer on

            //If true, the NPCs will use code to avoid falling into holes
            //If false, you will have to place extra blocks directly below the hole to block it
            codeBasedBlocks = false;

            //Properties for flyer only
            //The Flying NPCs will ignore gravity and might "sin" when hovering
            flyer = true; 
            alpha = 1.0f;
            PlayAnimation("fly");

            // Keep these three calls in this order: the random pick needs the routes to exist, and
            // the queue is filled from the picked route.
            setUpWaypoints(); // sets up the available paths
            GeneratePath();  // chooses randomly which path is being generated
                   
            EnemyPath();  //enemy goes down that path
            // The first point also stays at the head of the queue, so the first dequeue returns
            // this same point again.
            currentWaypoint = pathWaypoints[path][0];
            previousLocation = pathWaypoints[path][0];

        }
        public override void Update(GameTime gameTime)
        {
        
            // Waypoints are screen coordinates, so the routes move with the camera rather than
            // staying fixed in the map.
            Vector2 direction = currentWaypoint - Camera.WorldToScreen(worldLocation);  // waypoints are in screen space, so the world location is converted

            // Normalizing a zero vector gives NaN components, so when exactly on the point the
            // velocity stays zero instead.
            if (direction != Vector2.Zero)
            {
                direction.Normalize();
            }
            direction *= flySpeed;
            velocity = direction;

            // Taken before base.Update moves the flyer, so afterwards the difference is this
            // frame's movement on screen.
            previousLocation = Camera.WorldToScreen(worldLocation); // camera is the main source of what you see, hence important to calculate that correctly
            base.Update(gameTime); // perform the base update to the object

            // The movement (dx, dy) becomes (dy, -dx), a quarter turn. Moving straight left, dx -5
            // and dy 0, gives (0, 5) and a rotation of π/2.
            Vector2 travelDirection = new Vector2(Camera.WorldYToScreen(worldLocation) - previousLocation.Y, -(Camera.WorldXToScreen(worldLocation) - previousLocation.X));

            RotateTo(travelDirection);

            if (WaypointReached()) // called when waypoint is reached to dequeue into a new one
            {
                // With the queue empty the last point stays current, so the flyer keeps homing on
                // it, e.g. (-100, 600) on the first route.
                if (waypoints.Count > 0)
                {
                    currentWaypoint = waypoints.Dequeue();
                }
             
            }

          

        }

        private void setUpWaypoints()
        {
            // Path 1
            List<Vector2> path1 = new List<Vector2>();
            path1.Add(new Vector2(1000.0f, 600.0f));
            path1.Add(new Vector2(600.0f, 400.0f));
            path1.Add(new Vector2(400.0f, 350.0f));
            path1.Add(new Vector2(240.0f, 600.0f));
            path1.Add(new Vector2(-100.0f, 600.0f));
            pathWaypoints.Add(path1);

            //Path 2
            List<Vector2> path2 = new List<Vector2>();
            path2.Add(new Vector2(1000.0f, 150.0f));
            path2.Add(new Vector2(500.0f, 200.0f));
            path2.Add(new Vector2(350.0f, 350.0f));
            path2.Add(new Vector2(150.0f, 600.0f));
            path2.Add(new Vector2(-100.0f, 550.0f));
            pathWaypoints.Add(path2);

            //Path 3 
            List<Vector2> path3 = new List<Vector2>();
            path3.Add(new Vector2(900.0f, 50.0f));
            path3.Add(new Vector2(800.0f, 150.0f));
            path3.Add(new Vector2(650.0f, 250.0f));
            path3.Add(new Vector2(250.0f, 350.0f));
            path3.Add(new Vector2(200.0f, 550.0f));
            path3.Add(new Vector2(-100.0f, 625.0f));
            pathWaypoints.Add(path3);

            //Path 4
            List<Vector2> path4 = new List<Vector2>();
            path4.Add(new Vector2(1100.0f, 500.0f));
            path4.Add(new Vector2(900.0f, 400.0f));
            path4.Add(new Vector2(650.0f, 500.0f));
            path4.Add(new Vector2(200.0f, 320.0f));
            path4.Add(new Vector2(200.0f, 580.0f));
            path4.Add(new Vector2(-100.0f, 600.0f));
            pathWaypoints.Add(path4);
        }
        private bool WaypointReached()  // function for the waypoint
        {
            // Reached within half the frame width, 24 units for the 48-wide frame.
            if (Vector2.Distance(Camera.WorldToScreen(worldLocation), currentWaypoint) < frameWidth / 2f)
            {
                return true;
            }
            return false;
        }
        private void GeneratePath() // pathWaypoints.Count is the number of available paths
        {
            // path which the enemy flyer will fly is based of a random function
            path = rand.Next(0, pathWaypoints.Count);
        }
        private void AddWaypoint(Vector2 waypoint) // adds a waypoint to the queue
        {
            waypoints.Enqueue(waypoint);
        }

        private void EnemyPath() // this has the random generated path to go to 
        {
            for (int i = 0; i < pathWaypoints[path].Count(); i++)
            {
                AddWaypoint(pathWaypoints[path][i]);
            }
        }

        /// <summary>
        /// Returns true if Flyer has waypoints remaining or is on its last flight
        /// </summary>
        public bool IsActive()
        {
            // With the queue empty this stays true until the flyer is within reach of its final
            // point.
            if (waypoints.Count > 0)
                return true;
            else if (WaypointReached())
                return false;
            else
                return true;
        }


    }
}
