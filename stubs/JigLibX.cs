// Stand-in for JigLibX, a physics engine that no registry serves. It holds the members XNALibrary calls and
// what a host needs to set a world up. Bodies keep their position, orientation, velocity, mass and the forces
// added to them; a skin computes its mass properties from its primitives. There is no collision and no integration.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Collision;
using JigLibX.Geometry;
using JigLibX.Math;

namespace JigLibX.Math
{
    public struct Transform
    {
        public Vector3 Position;
        public Matrix Orientation;

        public Transform(Vector3 position, Matrix orientation)
        {
            Position = position;
            Orientation = orientation;
        }
    }
}

namespace JigLibX.Geometry
{
    public class PrimitiveProperties
    {
        public enum MassDistributionEnum { Solid, Shell }
        public enum MassTypeEnum { Mass, Density }

        public MassDistributionEnum MassDistribution;
        public MassTypeEnum MassType;
        public float MassOrDensity;

        public PrimitiveProperties(MassDistributionEnum massDistribution, MassTypeEnum massType, float massOrDensity)
        {
            MassDistribution = massDistribution;
            MassType = massType;
            MassOrDensity = massOrDensity;
        }
    }

    public abstract class Primitive
    {
        public Transform Transform;

        protected Primitive(Transform transform)
        {
            Transform = transform;
        }

        public abstract float Volume { get; }

        /// <summary>Inertia of a unit mass about the primitive's own centre, in its own axes.</summary>
        public abstract Vector3 UnitInertia { get; }
    }

    public class Box : Primitive
    {
        public Vector3 SideLengths;

        public Box(Vector3 position, Matrix orientation, Vector3 sideLengths)
            : base(new Transform(position, orientation))
        {
            SideLengths = sideLengths;
        }

        public override float Volume
        {
            get { return SideLengths.X * SideLengths.Y * SideLengths.Z; }
        }

        public override Vector3 UnitInertia
        {
            get
            {
                Vector3 s = SideLengths * SideLengths;
                return new Vector3(s.Y + s.Z, s.X + s.Z, s.X + s.Y) / 12.0f;
            }
        }
    }

    /// <summary>An infinite plane: it has no volume, so it adds no mass.</summary>
    public class Plane : Primitive
    {
        public Vector3 Normal;
        public float D;

        public Plane(Vector3 normal, float d)
            : base(new Transform(Vector3.Zero, Matrix.Identity))
        {
            Normal = normal;
            D = d;
        }

        public override float Volume
        {
            get { return 0; }
        }

        public override Vector3 UnitInertia
        {
            get { return Vector3.Zero; }
        }
    }
}

namespace JigLibX.Collision
{
    public class MaterialTable
    {
        public enum MaterialID { Unset, NormalRough }
    }

    public struct MaterialProperties
    {
        public float Elasticity;
        public float StaticRoughness;
        public float DynamicRoughness;

        public MaterialProperties(float elasticity, float staticRoughness, float dynamicRoughness)
        {
            Elasticity = elasticity;
            StaticRoughness = staticRoughness;
            DynamicRoughness = dynamicRoughness;
        }
    }

    public class CollisionSkin
    {
        private List<Primitive> primitives = new List<Primitive>();

        /// <summary>
        /// The owner is ignored in this stub, while JigLibX's skin keeps the body as its Owner.
        /// </summary>
        public CollisionSkin(JigLibX.Physics.Body owner) { }

        /// <summary>
        /// The material ID is dropped in this stub, while JigLibX records a material for each
        /// primitive it adds.
        /// </summary>
        public void AddPrimitive(Primitive primitive, int materialID)
        {
            primitives.Add(primitive);
        }

        public void AddPrimitive(Primitive primitive, MaterialProperties properties)
        {
            primitives.Add(primitive);
        }

        public Primitive GetPrimitiveLocal(int index)
        {
            return primitives[index];
        }

        /// <summary>Moves every primitive by the transform, in the skin's own space.</summary>
        public void ApplyLocalTransform(Transform transform)
        {
            foreach (Primitive primitive in primitives)
            {
                primitive.Transform.Position = Vector3.Transform(primitive.Transform.Position, transform.Orientation) + transform.Position;
                primitive.Transform.Orientation = primitive.Transform.Orientation * transform.Orientation;
            }
        }

        /// <summary>
        /// Total mass, centre of mass, inertia about the skin origin and inertia about the centre of mass, all
        /// from the primitives. A Mass value is shared out over the primitives by volume.
        /// </summary>
        public void GetMassProperties(PrimitiveProperties properties, out float mass, out Vector3 centerOfMass,
            out Matrix inertiaTensor, out Matrix inertiaTensorCoM)
        {
            float volume = 0;
            foreach (Primitive primitive in primitives)
                volume += primitive.Volume;
            float density = properties.MassType == PrimitiveProperties.MassTypeEnum.Density || volume == 0
                ? properties.MassOrDensity : properties.MassOrDensity / volume;

            mass = 0;
            centerOfMass = Vector3.Zero;
            inertiaTensor = new Matrix();
            foreach (Primitive primitive in primitives)
            {
                float m = density * primitive.Volume;
                Vector3 c = primitive.Transform.Position;
                Matrix r = primitive.Transform.Orientation;
                Vector3 i = primitive.UnitInertia * m;
                Matrix own = Matrix.Transpose(r) * new Matrix(i.X, 0, 0, 0, 0, i.Y, 0, 0, 0, 0, i.Z, 0, 0, 0, 0, 0) * r;
                inertiaTensor += own + Shift(c, m);
                centerOfMass += c * m;
                mass += m;
            }
            if (mass > 0)
                centerOfMass /= mass;
            inertiaTensorCoM = inertiaTensor - Shift(centerOfMass, mass);
        }

        /// <summary>The parallel-axis term for a mass m at offset d.</summary>
        private static Matrix Shift(Vector3 d, float m)
        {
            return new Matrix(
                m * (d.Y * d.Y + d.Z * d.Z), -m * d.X * d.Y, -m * d.X * d.Z, 0,
                -m * d.X * d.Y, m * (d.X * d.X + d.Z * d.Z), -m * d.Y * d.Z, 0,
                -m * d.X * d.Z, -m * d.Y * d.Z, m * (d.X * d.X + d.Y * d.Y), 0,
                0, 0, 0, 0);
        }
    }

    public class CollisionSystem
    {
        private List<CollisionSkin> skins = new List<CollisionSkin>();

        public void AddCollisionSkin(CollisionSkin skin)
        {
            skins.Add(skin);
        }
    }
}

namespace JigLibX.Physics
{
    public class PhysicsSystem
    {
        public static PhysicsSystem CurrentPhysicsSystem { get; private set; }

        public CollisionSystem CollisionSystem { get; set; }

        public PhysicsSystem()
        {
            CurrentPhysicsSystem = this;
        }
    }

    public class Body
    {
        public Vector3 Position { get; set; }
        public Matrix Orientation { get; set; } = Matrix.Identity;
        public Vector3 Velocity { get; set; }
        public CollisionSkin CollisionSkin { get; set; }
        public Matrix BodyInertia { get; set; }
        public float Mass { get; set; }
        public bool IsBodyEnabled { get; private set; }
        public Vector3 Force { get; private set; }
        public Vector3 Torque { get; private set; }

        public void MoveTo(Vector3 position, Matrix orientation)
        {
            Position = position;
            Orientation = orientation;
        }

        /// <summary>
        /// This stub only sets the flag; JigLibX's EnableBody also adds the body to the current
        /// physics system, so it takes part in the simulation.
        /// </summary>
        public void EnableBody()
        {
            IsBodyEnabled = true;
        }

        public void DisableBody()
        {
            IsBodyEnabled = false;
        }

        public void AddBodyForce(Vector3 force)
        {
            // Forces only add up here and are never cleared, as this stub has no physics step;
            // JigLibX clears a body's accumulated force and torque after each step.
            Force += force;
        }

        public void AddBodyTorque(Vector3 torque)
        {
            Torque += torque;
        }
    }

    public abstract class Controller
    {
        public bool IsControllerEnabled { get; private set; }

        public void EnableController()
        {
            IsControllerEnabled = true;
        }

        public abstract void UpdateController(float dt);
    }
}
