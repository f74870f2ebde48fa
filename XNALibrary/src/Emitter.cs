/*
 * Keeps a fixed pool of particles that share one sprite. LoadContent loads the texture and fills
 * the pool. Update restarts one pooled particle at a time in round-robin order and fades every
 * particle by its age. Draw passes the living particles to the caller's SpriteBatch. LoadContent
 * must run before the first Update, because an emit indexes into the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    public class Emitter
    {
        private Sprite particleTexture;
        public Vector2 position;
        private float emitRate;
        private double timeSinceEmit;
        private Random rand;
        
        private List<Particle> particles = new List<Particle>();
      

        private float minLife;
        private float maxLife;

        private float minVelocity;
        private float maxVelocity;

        private float minAcceleration;
        private float  maxAcceleration;

        private float minScale;
        private float maxScale;

        int nextParticle = 0;
      

        public Emitter()
        {
            //Additional Changes to an emiter
             particleTexture = new Sprite(1,4,200,200, 4, 10.0f);
             // Particles per second. The emit test compares the timer with 1 / emitRate, which is
             // 0.001 s here.
             emitRate = 1000.0f;
             position = new Vector2(640.0f, 360.0f);
            rand = new Random();
      
        }

        #region Loading

        public virtual void LoadContent(ContentManager content)
        {
            particleTexture.LoadContent(content, "ball");
            Initialize();
           
        }
        #endregion

        #region Initializing

        public virtual void Initialize()
        {
            
              // Builds 1000 particles up front, each at the current position with a whole-degree
              // angle from 0 to 359. Calling Initialize again appends another 1000.
              for (int i = 0; i < 1000; i++)
              {
                  float angle = rand.Next(360);
                  particles.Add(new Particle(position, 5.5f, 0.0f, angle, 1.0f));
              }          
        }
        #endregion

        #region Updating

        public virtual void Update(GameTime gameTime)
        {
            
            
            timeSinceEmit +=  gameTime.ElapsedGameTime.TotalSeconds;

            // At most one particle starts per call. A frame of about 0.0167 s passes the 0.001 s
            // gap every time, and the timer is reset to zero rather than reduced.
            if (timeSinceEmit > TimeSpan.FromSeconds(1).TotalSeconds / emitRate)
            {
                particles[nextParticle].isAlive = true;
                particles[nextParticle].position = position;
                particles[nextParticle].age = 0;
                timeSinceEmit = 0;
                nextParticle++;
                // Wraps the index, so the oldest slot is reused even if its particle is still
                // alive.
                if (nextParticle >= particles.Count)
                    nextParticle = 0;
            }
            for (int i = 0; i < particles.Count(); i++)
            {
                particles[i].Update(gameTime.ElapsedGameTime.TotalSeconds);
                // Lerp gives life * (1 - age). With life 1 and age 0.25 that is 0.75, so alpha
                // becomes 191 and scaling 0.75.
                float ageLife = MathHelper.Lerp(particles[i].life, 0.0f, particles[i].age);

                particles[i].color.A = (byte)(ageLife * 255);
                particles[i].scaling = MathHelper.Lerp(0.0f, 1.0f, ageLife);
                if(particles[i].age > 1.0f)
                {
                    particles[i].isAlive = false;
                }
            }

            particleTexture.Update(gameTime);
        }
        #endregion

        #region Drawing

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            for(int i = 0; i < particles.Count(); i++)
            {
                if (particles[i].isAlive == true)
                {
                    // FromNonPremultiplied multiplies the RGB by alpha, so a fading particle
                    // darkens as well as turns transparent.
                    spriteBatch.Draw(particleTexture.texture, particles[i].position, particleTexture.FrameRect,
                        Color.FromNonPremultiplied(particles[i].color.ToVector4()), particles[i].rotation, particleTexture.Origin, particles[i].scaling, SpriteEffects.None, 0);
                    }
            }
        }
        #endregion
    }
}
