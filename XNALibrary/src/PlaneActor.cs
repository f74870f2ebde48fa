using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using JigLibX.Collision;
using JigLibX.Geometry;
using JigLibX.Math;
using JigLibX.Physics;

namespace XNALibrary
{
    /// <summary>
    /// A floor actor: a JigLibX plane primitive with an upward normal through the body origin for
    /// collision, drawn with an XNAModel scaled by Scale.
    /// </summary>
    public class PlaneActor
    {
        private Vector3 position;
        private Vector3 scale;
        private XNAModel model;

        private Body body;
        private CollisionSkin skin;

        public Vector3 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                // Moving the body as well keeps drawing in step, because the world matrix reads
                // body.Position rather than this field. The body keeps its orientation.
                body.MoveTo(value, body.Orientation);
            }
        }

        public Vector3 Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
            }
        }

        public XNAModel Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        public Body Body
        {
            get
            {
                return body;
            }
        }

        public CollisionSkin Skin
        {
            get
            {
                return skin;
            }
        }

        private Matrix GetWorldMatrix()
        {
            // The order is scale, then primitive local orientation, then body orientation, then
            // translation. Scaling before rotation stretches along the plane's own axes.
            return Matrix.CreateScale(scale) * skin.GetPrimitiveLocal(0).Transform.Orientation * body.Orientation * Matrix.CreateTranslation(body.Position);
        }

        public PlaneActor(Vector3 position, Vector3 scale)
        {
            this.position = position;
            this.scale = scale;
            model = new XNAModel("plane", "lambert");

            body = new Body();
            skin = new CollisionSkin(body);
            body.CollisionSkin = skin;

            JigLibX.Geometry.Plane planePrimitive = new JigLibX.Geometry.Plane(Vector3.Up, 0);
            skin.AddPrimitive(planePrimitive, (int)(MaterialTable.MaterialID.NormalRough));
            // Mass must be set before the body is moved and enabled. The returned center of mass
            // is used to offset the skin just below.
            Vector3 com = SetMass(1);
            body.MoveTo(this.position, Matrix.Identity);
            // The skin is shifted by minus the center of mass so the body origin sits at the
            // center of mass.
            skin.ApplyLocalTransform(new Transform(-com, Matrix.Identity));
            body.EnableBody();
        }

        public void LoadContent(ContentManager content)
        {
            model.LoadContent(content);
        }

        private Vector3 SetMass(float mass)
        {
            PrimitiveProperties primitiveProperties = new PrimitiveProperties(PrimitiveProperties.MassDistributionEnum.Solid, PrimitiveProperties.MassTypeEnum.Mass, mass);
            float computedMass; Vector3 com; Matrix it; Matrix itCoM;
            Skin.GetMassProperties(primitiveProperties, out computedMass, out com, out it, out itCoM);
            Body.BodyInertia = itCoM;
            Body.Mass = computedMass;
            return com;
        }

        /// <summary>
        /// Disables the body so the physics step stops moving it, then gives the actor a new skin
        /// with no owner body, a box of its scale, and registers that with the current collision
        /// system.
        /// </summary>
        public void SetStatic()
        {
            body.DisableBody();
            Box hackBox = new Box(Vector3.Zero, Matrix.Identity, scale);
            CollisionSkin skin = new CollisionSkin(null);
            skin.AddPrimitive(hackBox, (int)MaterialTable.MaterialID.NormalRough);
            this.skin = skin;
            Vector3 com = SetMass(1);
            skin.ApplyLocalTransform(new Transform(-com, Matrix.Identity));
            PhysicsSystem.CurrentPhysicsSystem.CollisionSystem.AddCollisionSkin(this.skin);
        }

        public void Draw(Matrix view, Matrix projection)
        {
            Matrix transform = GetWorldMatrix();
            model.Draw(transform, view, projection);
        }

        /// <summary>
        /// Same as the other overload, but the bone transforms go to the model.
        /// </summary>
        public void Draw(Matrix view, Matrix projection, Matrix[] bones)
        {
            Matrix transform = GetWorldMatrix();
            model.Draw(transform, view, projection, bones);
        }
    }
}
