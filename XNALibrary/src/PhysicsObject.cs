using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using JigLibX.Collision;
using JigLibX.Geometry;
using JigLibX.Math;
using JigLibX.Physics;

namespace XNALibrary
{
    /// <summary>
    /// A model driven by a JigLibX body, which is added to the current physics system's collision
    /// system as soon as it is built.
    /// </summary>
    public class PhysicsObject
    {
        private Vector3 position;
        private Matrix orientation = Matrix.Identity;
        private Vector3 scale;

        public Vector3 Position
        {
            get { return position; }
            set
            {
                position = value;
                body.MoveTo( value, body.Orientation );
            }
        }

        public Matrix Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        public Vector3 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        // Physics related members
        private Vector3 velocity;
        private Vector3 acceleration;

        // Model
        private XNAModel model;

        // Collisions and physics
        private CollisionSkin skin;
        private Body body;
        private PhysicsController controller;

        // Friction
        private float friction = 0.1f;

        /// <summary>
        /// Centre of mass from the last CreateSkin call, kept so the skin offset can be matched
        /// later.
        /// </summary>
        private Vector3 com;

        // Constructor
        public PhysicsObject( string modelAssetName, string effectAssetName )
        {
            // Create model
            model = new XNAModel( modelAssetName, effectAssetName );

            // Create physics information
            body = new Body();
            skin = new CollisionSkin( body );
            controller = new PhysicsController();
            // Runs before body.CollisionSkin is assigned and before the skin is added to the
            // collision system. At this point position and orientation still hold their default
            // values, so the body starts at the origin, unturned.
            CreateSkin();
            body.CollisionSkin = skin;
            body.EnableBody();

            // Add collision information
            PhysicsSystem.CurrentPhysicsSystem.CollisionSystem.AddCollisionSkin( skin );
        }

        /// <summary>
        /// Must be called before Turn has any effect through the controller.
        /// </summary>
        public void Initialize()
        {
            controller.Initialize( body );
        }

        public virtual void LoadContent( ContentManager content )
        {
            model.LoadContent( content );
        }

        #region Physics

        /// <summary>
        /// Subclasses may override this to supply their own shape. It is called from the
        /// constructor, so an override runs before the subclass constructor body.
        /// </summary>
        public virtual void CreateSkin() 
        {
            skin.AddPrimitive( new Box( Vector3.Zero, orientation, new Vector3( 10.0f, 10.0f, 10.0f ) ),
                new MaterialProperties( 0.8f, 0.8f, 0.7f ) );

            // Move the collision information into position
            com = SetMass( 1.0f );
            body.MoveTo( position, Matrix.Identity );
            skin.ApplyLocalTransform( new Transform( -com, Matrix.Identity ) );
        }

        /// <summary>
        /// Unlike BoxActor, this treats the value as a density, so the resulting mass grows with
        /// the primitive's volume.
        /// </summary>
        private Vector3 SetMass( float mass )
        {
            // Change some basic mass properties of the collision information
            PrimitiveProperties primitiveProperties =
                new PrimitiveProperties( PrimitiveProperties.MassDistributionEnum.Solid,
                 PrimitiveProperties.MassTypeEnum.Density, mass );
            float computedMass; Vector3 com; Matrix it; Matrix itcom;
            skin.GetMassProperties( primitiveProperties, out computedMass, out com, out it, out itcom );
            body.Mass = computedMass;
            return com;
        }

        /// <summary>
        /// Stores the acceleration until the next Update, which adds it once to the velocity, hands
        /// the velocity to the body and then clears the acceleration.
        /// </summary>
        public void Move( Vector3 acceleration )
        {
            this.acceleration = acceleration;
        }

        public void Turn( Vector3 torque )
        {
            controller.Torque = torque;
        }

        #endregion

        #region XNA methods

        // Update
        public void Update( GameTime gameTime )
        {
            // Apply acceleration
            velocity += acceleration;
            // Clearing here makes each Move call apply for one frame only.
            acceleration = Vector3.Zero;
            body.Velocity = velocity;

            // Determine the time change for friction
            float time = (float)gameTime.ElapsedGameTime.Ticks / (float)TimeSpan.TicksPerSecond;
            
            // Sync with the physics body
            position = body.Position;
            // The body is the source of truth, so the cached values and the model are copied from
            // it every frame.
            orientation = body.Orientation;
            model.Position = body.Position;
            model.Orientation = body.Orientation;
        }

        // Draw
        public void Draw( Matrix view, Matrix projection )
        {
            model.Draw( view, projection );
        }

        #endregion        
    }
}
