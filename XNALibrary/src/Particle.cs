/*
 * Moving point for a particle effect. Update runs only while isAlive is set, which is false by
 * default because the constructor leaves it. Each call adds the elapsed time to age, grows
 * velocity by acceleration times time, and moves position one velocity-length step along
 * direction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class Particle
    {
        public float age;
        public float life;
        public bool isAlive;
        public float scaling;
        public float rotation;

        public Vector2 position;
        public Color color = Color.White;
        public float opacity;
        public float acceleration;
        public float direction;
        public float velocity;

        public Particle(Vector2 position, float velocity, float acceleration, float direction, float life)
        {
            this.position = position;
            this.velocity = velocity;
            this.acceleration = acceleration;
            this.direction = direction;
            this.life = life;
            age = 0;
        }

        public void Reset()
        {

        }

        public void Update(double time)
        {
            if (isAlive)
            {
                age += (float)time;
                velocity += (acceleration * (float)time);

                // Direction follows the Movement convention: MoveDirection negates velocity, so
                // the particle travels opposite the angle's unit vector.
                position += Movement.MoveDirection(direction, velocity);
            }
        }
    }
}
