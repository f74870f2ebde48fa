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
    /// A box-shaped actor whose JigLibX body owns the position and orientation, while this class
    /// keeps the scale and model used for drawing.
    /// </summary>
    public class BoxActor
    {
        // Properties
        private Vector3 position;
        private Vector3 scale;

        public Vector3 Position
        {
            get { return position; }
            set
            {
                position = value;
                // Moving the body keeps the rotation the physics has built up.
                body.MoveTo( value, body.Orientation );
            }
        }

        public Vector3 Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        

        // Models
        private XNAModel model;

        public XNAModel Model
        {
            get { return model; }
            set { model = value; }
        }

        // Physics pieces
        // Get the actors physics info
        private Body body;

        public Body Body
        {
            get { return body; }
        }

        private CollisionSkin skin;

        public CollisionSkin Skin
        {
            get { return skin; }
        }

        private Primitive primitive;

        public Primitive Primitive
        {
            get { return primitive; }
        }

        // Results
        private Matrix GetWorldMatrix()
        {
            // Scale in the box's own axes, then rotate and translate it
            // as the body does
            return Matrix.CreateScale( scale ) *
                skin.GetPrimitiveLocal( 0 ).Transform.Orientation * body.Orientation *
                Matrix.CreateTranslation( body.Position );
        }

        // Constructor
        public BoxActor( Vector3 position, Vector3 scale )
        {
            this.position = position;
            this.scale = scale;

            // Create the body, skin, and primitives
            model = new XNAModel( "box", "lambert" );
            body = new Body();
            skin = new CollisionSkin( body );
            body.CollisionSkin = skin;
            // The box primitive is built at the starting position with the given scale, so the
            // collision size follows the scale as first passed in. Setting Scale later changes
            // only the drawn size.
            Primitive p = new Box(this.position, Matrix.Identity, scale );
            primitive = p;
            skin.AddPrimitive( p, (int)MaterialTable.MaterialID.NormalRough );
            // This must come after AddPrimitive, because the mass properties are read from the
            // primitives already on the skin.
            Vector3 com = SetMass( 1.0f );

            // Move the body into position, and set the skin appropriately
            body.MoveTo( this.position, Matrix.Identity );
            // Shifting the skin by the negative centre of mass puts the body origin at the box's
            // centre of mass, so rotation happens about that point.
            skin.ApplyLocalTransform( new Transform( -com, Matrix.Identity ) );

            // Enable the body
            body.EnableBody();
        }

        public void LoadContent( ContentManager content )
        {
            // Load mesh
            model.LoadContent( content );
        }

        /// <summary>
        /// Treats the mass as the total for the skin, not a density, so a box of any scale weighs 1
        /// when called with 1.0. Returns the centre of mass for the caller to offset the skin.
        /// </summary>
        private Vector3 SetMass( float mass )
        {
            // Mass analysis - assume the object has a constant density
            PrimitiveProperties primitiveProperties =
                new PrimitiveProperties( PrimitiveProperties.MassDistributionEnum.Solid,
                PrimitiveProperties.MassTypeEnum.Mass, mass );

            // Get box-derived properties
            float computedMass; Vector3 com; Matrix it; Matrix itcom;
            Skin.GetMassProperties( primitiveProperties, out computedMass, out com, out it, out itcom );

            // Set the box to the active properties
            Body.BodyInertia = itcom;
            Body.Mass = computedMass;

            return com;
        }

        // Physics info
        public void SetStatic()
        {
            // Disable the body, and change the collision skin info
            body.DisableBody();

            // Slightly modify the collision skin pieces for a static object
            Box newPrimitive = new Box( Vector3.Zero, Matrix.Identity, scale );
            // The new skin is created with no owner body.
            CollisionSkin newSkin = new CollisionSkin( null );
            newSkin.AddPrimitive( newPrimitive, (int)MaterialTable.MaterialID.NormalRough );
            skin = newSkin;
            Vector3 com = SetMass( 1.0f );
            newSkin.ApplyLocalTransform( new Transform( -com, Matrix.Identity ) );

            // Now, apply the updated skin to the physics engine
            PhysicsSystem.CurrentPhysicsSystem.CollisionSystem.AddCollisionSkin( skin );
        }


        #region Drawing

        // Drawing
        public void Draw( Matrix view, Matrix projection )
        {
            // Calculate the base transformation by combining
            // translation, rotation, and scaling
            Matrix baseWorld = GetWorldMatrix();

            // Draw the model
            model.Draw( baseWorld, view, projection );
        }

        // Override. Draws at a specific position in the world
        public void Draw( Matrix world, Matrix view, Matrix projection )
        {
            model.Draw( world, view, projection );
        }

        // Overload. Draws using the given bone transforms
        public void Draw( Matrix view, Matrix projection, Matrix[] bones )
        {
            // Calculate the base transformation by combining
            // translation, rotation, and scaling
            Matrix baseWorld = GetWorldMatrix();

            // Draw the model
            model.Draw( baseWorld, view, projection, bones );
        }

        #endregion
    }
}
