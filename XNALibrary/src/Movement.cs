/*
 * Static 2D steering helpers whose angles point from the target toward the object. MoveDirection
 * negates its speed, so stepping along an angle from FaceTarget moves the object toward the
 * target.
 */
using System;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
	public static class Movement
	{
		public static float dir;
		
		public static float FaceTarget(Vector2 objectPos, Vector2 targetPos)
		{
            float dx = objectPos.X - targetPos.X;
			float dy = objectPos.Y - targetPos.Y;

			// Object (0,0) and target (10,0) give dx -10 and an angle of pi, and MoveDirection(pi,
			// 2) then returns (2, 0), toward the target.
			float direction = (float)Math.Atan2(dy, dx);
			return direction;
		}
		
		public static float TurnToTarget(Vector2 objectPos, Vector2 targetPos, float objectRot, float turnSpeed)
		{
			float dx = objectPos.X - targetPos.X;
		    float dy = objectPos.Y - targetPos.Y;
			
			float targetAngle = (float)Math.Atan2(dy, dx);
			//accounts for WrapAngle
			float angleLeft = WrapAngle(targetAngle - objectRot); 
			//restricts the movement to don't be over the turn-possible angle
			angleLeft = MathHelper.Clamp(angleLeft, -turnSpeed, turnSpeed); 
			// The shortest signed turn is capped at turnSpeed per call: from -3 rad toward 3 rad
			// the difference 6 wraps to about -0.28, so it turns the short way.
			return objectRot + angleLeft;
		}

		private static float WrapAngle(float radians)
		{
			while (radians < -MathHelper.Pi)
			{
				radians += MathHelper.TwoPi;
			}
			while (radians > MathHelper.Pi)
			{
				radians -= MathHelper.TwoPi;
			}
			return radians;
		}
     
		public static Vector2 MoveDirection(float direction, float speed)
		{		
			return new Vector2((float)Math.Cos(direction) * -speed, (float)Math.Sin(direction) * -speed);
		}
		
		public static Vector2 MoveTarget(Vector2 pos, Vector2 target, float speed)
		{	
			dir = FaceTarget(pos, target);
			Vector2 move = MoveDirection(dir, speed);
			// Moves only while more than one step remains, so the object stops up to one step
			// short rather than overshooting; IsAtTarget uses the same test.
			if ((pos - target).Length() > move.Length())
				pos += move;
			
			return pos;
		}
		
		public static bool IsAtTarget(Vector2 pos, Vector2 target, float speed)
		{	
			dir = FaceTarget(pos, target);
			Vector2 move = MoveDirection(dir, speed);
			if ((pos - target).Length() > move.Length())
				return false;
			
			return true;
		}
	}
}
