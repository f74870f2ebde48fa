using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Physics;


namespace XNALibrary
{
    /// <summary>
    /// Adds the same Force and Torque to one JigLibX body on every controller update until they are
    /// changed.
    /// </summary>
    public class PhysicsController : Controller
    {
        Body body;

        Vector3 force;
        /// <summary>
        /// Gets and Sets added Body Force
        /// </summary>
        public Vector3 Force
        {
            get { return force; }
            set { force = value; }
        }

        Vector3 torque;
        /// <summary>
        /// Gets and Sets added Body Torque
        /// </summary>
        public Vector3 Torque
        {
            get { return torque; }
            set { torque = value; }
        }

        /// <summary>
        /// Creates a new physics controller
        /// </summary>
        public PhysicsController()
        {
            
        }

        /// <summary>
        /// Initializes the PhysicsController
        /// </summary>
        public void Initialize(Body body)
        {
            // UpdateController returns early while body is null, so updates that run before a body
            // is given do nothing.
            EnableController();
            this.body = body;
        }

        /// <summary>
        /// Updates the PhysicsController, giving it velocity and torque
        /// </summary>
        public override void UpdateController(float dt)
        {
            if (body == null)
                return;

            // Zero vectors are skipped, so a controller with no Force or Torque set adds nothing
            // to the body.
            if(force != Vector3.Zero)
                body.AddBodyForce(force);

            if(torque != Vector3.Zero)
                body.AddBodyTorque(torque);
        }
    }
}
